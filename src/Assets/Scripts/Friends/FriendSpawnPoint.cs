/*
 * Takes a free friend of the configured type from the manager, wakes it at this spawn point and
 * publishes a spawn message. It returns null when none is available.
 */
using UnityEngine;

public class FriendSpawnPoint : MonoBehaviour {

	public Friend.Type friendType;

	void Start() {

	}

	public Friend Spawn() {
		Friend friend = FriendManager.Instance.GetFriendOfType(friendType);
		if (friend != null) {
			friend.Wake(transform.position);
			new FriendSpawnedMessage(friend);
		} else {
			Debug.Log("Cannot find available friend in the object pool.");
		}
		return friend;
	}
}
