using UnityEngine;

/// <summary>
/// The in-game counter of the friends saved out of the friends of the level, drawn on its picture while visible.
/// Counts the friends who went through the portal and those who died; tells when all friends are saved.
/// </summary>
public class FriendsSavedCounter : MonoBehaviour
{
	private static FriendsSavedCounter instance;

	public Rect rect;
	public Texture2D background;
	public GUIStyle style;
	public bool visible = true;

	/// <summary>Friends saved through the portal.</summary>
	[HideInInspector]
	public int savedCount;
	/// <summary>Friends who died.</summary>
	[HideInInspector]
	public int deathCount;

	void Awake()
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
	}

	public static FriendsSavedCounter Instance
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

	/// <summary>The friends of the level: one for each building that drops a friend.</summary>
	public int maxCount
	{
		get { return FriendManager.Instance.numberOfFriendsInstantiated; }
	}

	void OnEnable()
	{
		Messenger.Listen(typeof(FriendSavedMessage), OnFriendSaved);
		Messenger.Listen(typeof(FriendDiedMessage), OnFriendDied);
	}

	void OnDisable()
	{
		Messenger.Remove(typeof(FriendSavedMessage), OnFriendSaved);
		Messenger.Remove(typeof(FriendDiedMessage), OnFriendDied);
	}

	void OnFriendSaved(Message message)
	{
		savedCount++;
		if (savedCount == maxCount)
		{
			new AllFriendsSavedMessage();
		}
	}

	void OnFriendDied(Message message)
	{
		deathCount++;
	}

	void OnGUI()
	{
		if (!visible) return;

		GUI.DrawTexture(rect, background);
		GUI.Label(rect, savedCount + "/" + maxCount, style);
	}
}
