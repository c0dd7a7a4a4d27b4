using UnityEngine;

/// <summary>The friends' hut of the tutorial: a friend added to it leaves the field and stays in the hut.</summary>
public class TutorialFriendHutManager : MonoBehaviour
{
	private static TutorialFriendHutManager instance;

	public Transform hut;

	void Awake()
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
	}

	public static TutorialFriendHutManager Instance
	{
		get
		{
			if (instance == null)
				Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
			return instance;
		}
	}

	public void OnApplicationQuit()
	{
		instance = null;
	}

	/// <summary>Puts the friend in the hut: it stops following the monster and is put away at the hut.</summary>
	public void AddFriendToHut(Friend friend)
	{
		friend.transform.parent = hut;
		friend.state = Friend.State.Inactive;
	}
}
