using UnityEngine;

[RequireComponent (typeof (GUITexture))]
public class DynamicText : MonoBehaviour {
	
	public float lifespanSeconds;
	
	private float decayRate;
	private Color color;
	
	// Use this for initialization
	void Start () {
		// A zero lifespan leaves decayRate at 0, so the text never fades.
		if (lifespanSeconds != 0)
			decayRate = 1.0f / lifespanSeconds;
	}
	
	// Update is called once per frame
	void Update () {
		
		// decay text if applicable
		if (decayRate > 0)
		{
			// captue text alpha
			color = guiTexture.color;
			// A lifespan of 2 takes off 0.5 alpha per second.
			color.a -= decayRate * Timer.deltaTime;
			
			// if fade-out is over, destroy the text context
			if (color.a <= 0)
			    Object.Destroy(gameObject);

			// update changes
			guiTexture.color = color;
		}
	}
}
