using UnityEngine;

public class StormTheCow : MonoBehaviour {
	
	// objects
	public GameObject flyingCowPrefab;
	public GameObject smokePrefab;
	
	/// <summary>
	/// Check if it receives any MouseDown event.
	/// </summary>
	void OnMouseDown() {

		// Uses the prefab's own rotation so the cow keeps its set facing.
		Instantiate(flyingCowPrefab, transform.position, flyingCowPrefab.transform.rotation);
		Instantiate(smokePrefab, transform.position, Quaternion.identity);
		
		Destroy (gameObject);
	}
	
	// Use this for initialization
	void Start () {
	
	}
}
