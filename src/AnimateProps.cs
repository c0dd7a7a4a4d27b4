using UnityEngine;

public class AnimateProps : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Calls Play on this object and all children; objects without Play are skipped.
		BroadcastMessage("Play", null, SendMessageOptions.DontRequireReceiver);
	}
}
