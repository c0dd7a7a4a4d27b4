using UnityEngine;

public class StormTheHouse : MonoBehaviour {
	
	// secret switch
	private bool mySpawnEnabled = false;
	
	// minimum time before being able to spawn again
	public float minRepeatTime;
	
	// the running man for the house
	public GameObject runningManPrefab;
	
	// house click sound
	public AudioClip sfxBuildingPoke;
	
	// check last spawn time
	private float myLastClickTime;
	
	#region Event Handler
	/// <summary>
	/// Register any events when enabled.
	/// </summary>
	void OnEnable () {
		// Listens only while enabled; OnDisable removes the same handler so that none stays
		// registered.
		Messenger.Listen(typeof(GameStartMessage), OnGameStart);
	}
	
	/// <summary>
	/// Terminate the events when disabled.
	/// </summary>
	void OnDisable () {
		Messenger.Remove(typeof(GameStartMessage), OnGameStart);
	}
	#endregion
	
	#region Message Callback
	/// <summary>
	/// When the game is started.
	/// </summary>
	void OnGameStart(Message message) {
		mySpawnEnabled = true;
	}
	#endregion

	/// <summary>
	/// Check if it receives any MouseDown event.
	/// </summary>
	void OnMouseDown() {
		
		// don't do anything unless the game has started
		if (!mySpawnEnabled) return;
		
		// don't do anything unless it has passed the minimum repeat time

		if (myLastClickTime + minRepeatTime > Time.time) return;
			
		// update my last Click Time
		myLastClickTime = Time.time;
			
		// i believe your time has come ;)
		GameObject go = (GameObject) Instantiate(runningManPrefab);
		// Puts the runner 0.1 toward -z and 0.2 below the house's position.
		go.transform.position = transform.position - Vector3.forward * 0.1f - Vector3.up * 0.2f;
		
		// The integer Random.Range excludes its maximum, so this is 0 or 1 with even odds.
		bool flip = Random.Range(0, 2) == 0;
			
		// create a sound and go boom here!
		if (audio.volume > 0)
			audio.PlayOneShot(sfxBuildingPoke);
		
		// By default SendMessage logs an error if the spawned object has no Flip receiver.
		if (flip)
			go.SendMessage("Flip");
	}
}
