using UnityEngine;

[RequireComponent (typeof (TextLabel))]
public class FlashText : MonoBehaviour {
	public float fadeTime;
  
	// private vars
	private TextLabel myText;
	private bool fading;
	private float fadeRate;
	
	private Color myTextColor {
		get { return myText.textStyle.normal.textColor; }
		set { myText.textStyle.normal.textColor = value; }
	}
	
	// Use this for initialization
	void Start () {
		myText = (TextLabel) gameObject.GetComponent(typeof(TextLabel));
	}
	
	void Flash() {
		
		// captue text alpha
		Color c = myTextColor;
		// Full alpha on each flash, so flashing again restarts the fade.
		c.a = 1.0f;
		myTextColor = c;
				
		// A fadeTime of 0.5 gives a rate of 2, fading from full to nothing in half a second.
		fadeRate = 1.0f / fadeTime;

		fading = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (fading)
		{
			// captue text alpha
			Color c = myTextColor;
			c.a -= fadeRate * Timer.deltaTime;
			
			// check if the fading is done
			if (c.a <= 0)
			{
				// Clamped so that the stored alpha never goes below zero.
				c.a = 0;
				fading = false;
			}
			myTextColor = c;
		}
	}
}
