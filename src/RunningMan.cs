using UnityEngine;

public class RunningMan : MonoBehaviour {
	
	// public vars
	public float moveSpeed;
	
	// special effect
	public GameObject smokePrefab;
	
	// sound
	public AudioClip sfxPropExplode;

    // walking distance
    private float distance;
	
	/// <summary>
	/// Check if it receives any MouseDown event.
	/// </summary>
	void OnMouseDown() {
		
		// create smoke
		GameObject smoke = (GameObject)Instantiate(smokePrefab, transform.position, Quaternion.identity);
		
		// destroy object
		Destroy(gameObject);
		
		// possibly play any audio here, on the smoke, which outlives this object
		if (audio.volume > 0 && smoke.audio)
			smoke.audio.PlayOneShot(sfxPropExplode, audio.volume);
	}
	
	/// <summary>
	/// Init
	/// </summary>
	void Start () {

    }
	
	/// <summary>
	/// Called by name through SendMessage from StormTheHouse; turning 180 degrees reverses the
	/// local-right run.
	/// </summary>
	void Flip() {
		transform.RotateAround(transform.position, Vector3.up, 180);
	}
	
	// Update is called once per frame
	void Update () {
		
		transform.Translate(Vector3.right * Timer.deltaTime * moveSpeed);
        // Same wobble as MoveLeftRight: it depends on distance, not time.
        transform.Translate(Vector3.forward * Timer.deltaTime * 0.5f * Mathf.Sin(distance * 50.0f));

        distance += Timer.deltaTime * moveSpeed;

		//--- Catch and destroy if outside of camera view 
		Vector3 pos = Camera.main.WorldToViewportPoint(transform.position);
		// Removed once it is half a viewport beyond either edge.
		if ( (pos.x < -0.5f) || (pos.x > 1.5f) ) {
			Destroy(gameObject);
		}
	}
}
