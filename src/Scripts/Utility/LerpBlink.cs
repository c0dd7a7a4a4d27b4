/*
 * Makes the tint alpha swing between 0 and 1 while blinking is on; stopping sets it to endAlpha.
 */
using UnityEngine;

public class LerpBlink : MonoBehaviour {
	
	public float endAlpha;
	
	public float blinkSpeed = 15.0f;
	bool myBlink;
	
	Color color {
		get { return renderer.material.GetColor("_TintColor"); }
		set { renderer.material.SetColor("_TintColor", value); }
	}
	
	float alpha {
		get { return color.a; }
		set { 
			Color temp = color;
			
            temp.a = value; 
            color = temp;
		}
	}
	
	// Use this for initialization
	void Start () {
		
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
			// PingPong over 1 gives a full 0 to 1 to 0 cycle every 2/blinkSpeed seconds, about
			// 0.13 s at 15.
			alpha = Mathf.PingPong(Time.time * blinkSpeed, 1.0f);
		}
	}
}
