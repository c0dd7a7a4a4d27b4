/*
 * Message that publishes itself as soon as it is constructed, carrying the new player's name.
 */
using UnityEngine;

public class PlayerCreatedMessage : Message {
	public string userName;
	
	public PlayerCreatedMessage (string userName) {
		this.userName = userName;
		Publish();	
	}
}
