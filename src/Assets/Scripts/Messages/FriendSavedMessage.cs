/*
 * Published on construction when a friend's teleport ends, carrying that Friend.
 */
using UnityEngine;

public class FriendSavedMessage : Message {
	public Friend friend;
	
	public FriendSavedMessage(Friend friend) {
		this.friend = friend;
		Publish();
	}
}
