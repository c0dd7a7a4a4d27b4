/*
 * Published on construction when a friend drops out of following or the portal approach.
 */
using UnityEngine;

public class FriendLostMessage : Message {
	public Friend friend;
	
	public FriendLostMessage(Friend friend) {
		this.friend = friend;
		Publish();
	}
}
