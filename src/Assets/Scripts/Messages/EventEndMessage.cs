/*
 * Constructing one publishes it at once, carrying the finished event.
 */
using UnityEngine;

public class EventEndMessage : Message {
	public EventBase eventObject;
	
	public EventEndMessage(EventBase eventObject) {
		this.eventObject = eventObject;
		Publish();
	}
}
