/*
 * Every Awake first initializes player preferences; the first instance then registers itself as
 * the shared Instance and Init destroys its GameObject, while later instances destroy theirs
 * immediately.
 */
using UnityEngine;

public class QuitHandler : MonoBehaviour {

	static QuitHandler instance;

	public static QuitHandler Instance 
	{
		get 
		{
			if (!instance) 
			{
				Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
			}
			return instance;
		}
	}
	
	void Awake () 
	{		
		PlayerPrefsManager.Init();

		// an instance already exists
		if (instance)
		{
			Destroy(this.gameObject);
		}

		// we don't have any instance
		else
		{
			instance = this;
			Init();
		}
	}

	void Init()
	{
		Destroy(gameObject);
	}
}
