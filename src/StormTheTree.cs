using UnityEngine;

public class StormTheTree : MonoBehaviour {

	public GameObject[] musicalNotes;
	
	// sounds
	public AudioClip[] sfxPropTreeSing = new AudioClip[3];
	
	// minimum repeat time
	public float minRepeatClickTime = 0.5f;
	
	// track last click time
	private float myLastClickTime;

	/// <summary>
	/// Check if it receives any MouseDown event.
	/// </summary>
	void OnMouseDown() {
		
		// don't do anything unless it has passed the minimum repeat time
		if (myLastClickTime + minRepeatClickTime > Time.time) return;
			
		// update my last Click Time
		myLastClickTime = Time.time;

		// play a random note
		int index = Random.Range(0, musicalNotes.Length);
		// The integer Random.Range excludes its maximum, so every note can be picked.
		GameObject note = musicalNotes[index];
		Instantiate(note, transform.position, note.transform.rotation);
			
		// create a sound and go boom here!
		int sfx = Random.Range(0, 3);
		
		// sfx runs from 0 to 2, so sfxPropTreeSing needs at least three clips.
		if (audio.volume > 0)
			audio.PlayOneShot(sfxPropTreeSing[sfx], 0.5f);
	}
}
