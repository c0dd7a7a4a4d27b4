/*
 * Puts the scene in its starting state. Friends are marked safe with their health bars hidden,
 * buildings are hidden, the monster's emoticon is cleared, and the current environment and level
 * are reset to 0. It then waits until MainGame reports its init finished before EndEvent.
 */
using UnityEngine;
using System.Collections;

public class EventInit : EventBase
{
	public override IEnumerator StartEvent() {

		GameObject[] friendList = GameObject.FindGameObjectsWithTag("Friend");
		for (int i = 0; i < friendList.Length; i++) {
			FriendEmoticon friendEmoticon = friendList[i].GetComponentInChildren<FriendEmoticon>();
			friendEmoticon.state = FriendEmoticon.State.Safe;

			Friend friend = friendList[i].GetComponent<Friend>();
			friend.ShowHealthBar(false);
		}

		GameObject[] buildingList = GameObject.FindGameObjectsWithTag("Building");
		for (int i = 0; i < buildingList.Length; i++) {
			// Objects with this tag that have no Building in their children are skipped.
			Building building = buildingList[i].GetComponentInChildren<Building>();
			if(building)
				building.visible = false;
		}

		FriendEmoticon monsterEmoticon = GameObject.FindWithTag("Monster").GetComponentInChildren<FriendEmoticon>();
		monsterEmoticon.state = FriendEmoticon.State.None;

		PlayerPrefsManager.CurrentEnv = 0;
		PlayerPrefsManager.CurrentLevel = 0;

		while (!MainGame.Instance.finishedInit) {
			yield return 0;
		}

		EndEvent();
	}
}
