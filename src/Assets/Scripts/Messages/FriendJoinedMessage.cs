/*
 * Published on construction when a friend starts following, carrying that Friend.
 */
using UnityEngine;

public class FriendJoinedMessage : Message {
	public Friend friend;
	public FriendJoinedMessage(Friend friend) {
		this.friend = friend;
		Publish();
	}
}
