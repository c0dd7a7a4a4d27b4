using UnityEngine;

public class FlyingCow : MonoBehaviour {
	
	#region Public Vars
	// fly speed
	public float flySpeed;
	
	// special effect
	public GameObject smokePrefab;
	
	// sound effects
	public AudioClip sfxPropCowPoo;
	public AudioClip sfxPropCowFly;
    #endregion
		
	// fly direction
	private Vector3 myDir;
	
	// temporary floating value
	private float myFloat;
	
	// Timer object
	private TimedAction myRandomChangeDirTime = new TimedAction(1.0f);
	
	/// <summary>
	/// Check if it receives any MouseDown event.
	/// </summary>
	void OnMouseDown() {
		// create a sound and go boom here! the sound plays on the smoke, which outlives this object
		GameObject smoke = (GameObject)Instantiate(smokePrefab, transform.position, Quaternion.identity);
		if (audio.volume > 0 && smoke.audio)
			smoke.audio.PlayOneShot(sfxPropCowPoo, audio.volume);

		Destroy(gameObject);
	}

	/// <summary>
	/// Play the flying sound.
	/// </summary>
	void Start () {

		if (audio.volume > 0)
			audio.PlayOneShot(sfxPropCowFly);
    }
	
	/// <summary>
	/// Flip the object.
	/// </summary>
	void Flip() {
		
		Vector3 temp = transform.localScale;
		// Negating the x scale mirrors the model, and Update reads its sign to pick a direction.
		temp.x *= -1;
		transform.localScale = temp;
	}

    /// <summary>
    /// Do the flying.
    /// </summary>
	void Update () {
		
		// set fly direction to right by default;
		// if facing left, it will fly backwards ;)
		myDir = transform.localScale.x < 0 ? -Vector3.right : Vector3.right;
		
		// get travelled distance based on fly speed & delta-time
		float distance = flySpeed * Timer.deltaTime;
		
		// move along flying direction
		transform.Translate(myDir * distance);
		
		// move forward to fake the 3d effect
		transform.Translate(-Vector3.forward * distance * 1.5f);
		
		//--- Catch and destroy if outside of camera view 
		Vector3 pos = Camera.main.WorldToViewportPoint(transform.position);
		// Removed once it is half a viewport beyond either edge.
		if ( (pos.x < -0.5f) || (pos.x > 1.5f) ) {
			Destroy(gameObject);
		}
		
		// The first flip comes after the initial 1-second delay; each flip then picks the next
		// delay, between 3 and 5 seconds.
		if (myRandomChangeDirTime.Ready(Timer.deltaTime))
		{
			Flip();
			myRandomChangeDirTime.delay = Random.Range(3.0f, 5.0f);
		}
	}
}
