using UnityEngine;

/// <summary>
/// Makes its object blink: while blink is on, the material's colour swaps between its own and blinkColor
/// every blinkInterval seconds; turning it off puts its own colour back. It takes the Blink message too.
/// </summary>
public class BlinkMaterialColor : MonoBehaviour
{
	/// <summary>The colour it swaps to.</summary>
	public Color blinkColor = Color.red;

	/// <summary>Seconds between swaps.</summary>
	public float blinkInterval = 0.1f;

	private bool myBlink;
	private Color myColor;
	private TimedAction myBlinkTimer = new TimedAction();

	/// <summary>Whether it blinks; turning it off puts the material's own colour back.</summary>
	public bool blink
	{
		get { return myBlink; }
		set
		{
			if (value == myBlink) return;
			myBlink = value;
			if (value)
			{
				myColor = renderer.material.color;
				myBlinkTimer.Reset(blinkInterval);
				myBlinkTimer.active = true;
			}
			else
			{
				myBlinkTimer.active = false;
				renderer.material.color = myColor;
			}
		}
	}

	/// <summary>The Blink message: turns the blinking on or off.</summary>
	void Blink(bool value)
	{
		blink = value;
	}

	/// <summary>Swaps the colour when the interval is up.</summary>
	void Update()
	{
		if (myBlinkTimer.Ready(Timer.deltaTime))
		{
			renderer.material.color = renderer.material.color == myColor ? blinkColor : myColor;
		}
	}
}
