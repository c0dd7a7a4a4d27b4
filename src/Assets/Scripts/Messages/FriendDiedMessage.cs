/*
 * Published on construction to report a friend's death, carrying that Friend.
 */
using UnityEngine;

public class FriendDiedMessage : Message {
	public Friend friend;
	
	public FriendDiedMessage(Friend friend) {
		this.friend = friend;
		Publish();
	}

}
