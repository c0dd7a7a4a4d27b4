/*
 * Blinks by switching the renderer on and off instead of changing alpha; stopping leaves it shown
 * if endAlpha is above 0.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class LerpBlinkHard : MonoBehaviour {
	
	public float endAlpha;
	
	public float blinkSpeed = 15.0f;
	bool myBlink;
	
	float alpha {
		get { return renderer.enabled ? 1 : 0; }
		set { renderer.enabled = value > 0.0f ? true : false; }
	}
	
	TimedAction myBlinkTimer = new TimedAction(1f);
	
	// Use this for initialization
	void Start () {
		if (blinkSpeed > 0.0f)
			myBlinkTimer.delay = 1.0f/blinkSpeed;
	}
	
	void StartBlink()
	{
		myBlink = true;
	}
	
	void StopBlink()
	{
		myBlink = false;
		alpha = endAlpha;
	}
	
	// Update is called once per frame
	void Update () {
		if (myBlink)
		{
			if (myBlinkTimer.Ready(Timer.deltaTime))
				renderer.enabled = !renderer.enabled;
		}
	}
}
