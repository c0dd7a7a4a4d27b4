/*
 * Publishes itself on construction to announce that every friend was saved.
 */
using UnityEngine;

public class AllFriendsSavedMessage : Message {

	public AllFriendsSavedMessage() {
		Publish();
	}
}
