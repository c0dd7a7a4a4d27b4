/*
 * Shows a GUIText message that rises at floatingSpeed. When lifespanSeconds is nonzero, its alpha
 * fades and the object destroys itself once the alpha reaches zero.
 */
using UnityEngine;

[RequireComponent(typeof(GUIText))]
public class BigNotificationText : MonoBehaviour {

	public string text;
	public float floatingSpeed;
	
	public float lifespanSeconds;
	public Color textColor;
	
	private float decayRate;
	private Color color;

	void Start() {
		// A lifespan of 2 gives a rate of 0.5 alpha per second. A zero or negative lifespan leaves
		// no positive rate, so the text never fades.
		if (lifespanSeconds != 0.0f) {
			decayRate = 1.0f / lifespanSeconds;
		}
		guiText.text = text;
		guiText.material.color = textColor;
	}

	void Update() {
		if (decayRate > 0.0f) {
			color = guiText.material.color;
			color.a -= decayRate * Timer.deltaTime;
			
			if (color.a <= 0.0f) {
				Destroy(gameObject);
			}
			guiText.material.color = color;
		}
		
		transform.position += Vector3.up * floatingSpeed * Timer.deltaTime;
	}

}
