/*
 * Keeps one persistent background-music player: the first instance to wake becomes the shared one
 * and survives scene loads, while any later copy destroys its own GameObject. Assigning state runs
 * exit handling for the old state, then entry handling for the new one. Leaving Default drops the
 * volume to 0.1, and entering Default restores the saved music volume. Play, Stop and SetVolume
 * act on the attached AudioSource.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BGM:MonoBehaviour {
	private static BGM instance;
	public AudioClip boosterAttackMusic;
	
	public enum State {
		Default,
		BoosterAttack
	};

	State myState;
	State myPrevState;
	
	void Awake() {
		if(instance != null) {
			Destroy(this.gameObject);
		} else {
			instance = this;
			Init();
		}
	}
	
	public static BGM Instance
	{
		get {
			if (instance == null) {
				// Does not find a singleton instance
			}
			return instance;
		}
	}
	
	public void OnApplicationQuit()
	{
		instance = null;
	}
	
	public State state {
		get {
			return myState;
		}
		set {
			myPrevState = myState;
			OnExitState(myPrevState); // exit current state
			myState = value;
			OnEnterState(myState); // enter new state
		}
	}	
	
	public bool isPlaying {
		get {
			return audio.isPlaying;
		}
	}

	void Init()
	{
		DontDestroyOnLoad(this); // to make this persist across scenes
	}

	void Start()
	{
	}
	
	void OnExitState(State s){
		if (s == State.Default) {
			this.SetVolume(0.1f);
		}
	}
	
	void OnEnterState(State s){
		if (s == State.Default) {
			this.SetVolume(PlayerPrefsManager.VolumeBgm);
		} else if (s == State.BoosterAttack) {
		}
	}
	
	public void SetVolume(float volume)
	{
		// Clamp01 keeps the volume within 0 to 1, so 1.4 becomes 1 and -0.2 becomes 0.
		this.audio.volume = Mathf.Clamp01(volume);
	}
	
	public void Stop()
	{
		this.audio.Stop();
	}
	
	public void Play()
	{
		this.audio.Play();
	}
		
	public void StopAndDestroy()
	{
		this.audio.Stop();
		Destroy(this.gameObject);
	}
}
