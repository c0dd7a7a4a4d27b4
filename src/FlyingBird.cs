using UnityEngine;

public class FlyingBird : MonoBehaviour {

    #region Public Vars
	// fly speed
	public float flySpeed;
	
	// timer values
	public float respawnDelay;
	
	// up and down wave amplitude
	public float waveDepth;
	
	// up and down wave speed
	public float waveSpeed;
	
	// sound
	public AudioClip sfxPropExplode;
	
	// special effect
	public GameObject smokePrefab;
    #endregion
	
	// timer object
	private TimedAction myRespawnTimer;
	
	// fly direction
	private Vector3 myDir;
	
	// start position
	private Vector3 myStartPos;
	
	/// <summary>
    /// Init the Timer objects.
    /// </summary>
    void Awake() {
        // Built in Awake from the inspector value, so later changes to respawnDelay aren't picked
        // up.
        myRespawnTimer = new TimedAction(respawnDelay);
        myRespawnTimer.active = false;
    }

	/// <summary>
	/// Check if it receives any MouseDown event.
	/// </summary>
	void OnMouseDown() {

		// if smoke set, create it
		GameObject smoke = null;
		if (smokePrefab)
			smoke = (GameObject)Instantiate(smokePrefab, transform.position, Quaternion.identity);
		
		// destroy the original object
		Destroy(gameObject);
		
		// possibly play any audio here, on the smoke, which outlives this object
		if (audio.volume > 0f && smoke && smoke.audio)
			smoke.audio.PlayOneShot(sfxPropExplode, audio.volume);
	}

	/// <summary>
	/// Capture the start position.
	/// </summary>
	void Start () {
		
		// capture start position
		myStartPos = transform.position;
		
		// send message
		SendMessage("Play", null, SendMessageOptions.DontRequireReceiver);
    }
	
    /// <summary>
    /// Do the flying.
    /// </summary>
	void Update () {
		
		// An inactive timer means flying; an active one means waiting at the start to respawn.
		if (!myRespawnTimer.active)
		{
			// set fly direction to left by default;
			// if flipped, it will fly right
			myDir = transform.localScale.x < 0 ? Vector3.right : -Vector3.right;

			// move based on x-axis
			transform.Translate(myDir * flySpeed * Timer.deltaTime);

			// wave motion based on height
			Vector3 pos = transform.position;
			// Height follows x, not time: waveSpeed 2 repeats the wave every pi units of x.
			pos.y = myStartPos.y + waveDepth * Mathf.Sin (pos.x * waveSpeed);
			transform.position = pos;
			
			// check if it has left the screen
			// and perform the actual respawn
			Vector3 vcPos = Camera.main.WorldToViewportPoint(transform.position);
			// Half a viewport of margin on each side lets the bird leave the view fully before it
			// resets.
			if (vcPos.x < -0.5f || vcPos.x > 1.5f)
			{
				transform.position = myStartPos;
				myRespawnTimer.active = true;
			}
		}
		else
		{
			// Flying resumes once the timer reports ready.
			if (myRespawnTimer.Ready(Timer.deltaTime)) myRespawnTimer.active = false;
		}
	}
}
