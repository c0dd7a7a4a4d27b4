using UnityEngine;

/// <summary>
/// Grows the object from minSize to maxSize once every 1/pulseSpeed seconds, jumping back to
/// minSize each time. Other wrap modes loop forever; WrapMode.Default stops after pulseCount
/// pulses.
/// </summary>
public class PulsingSphere : MonoBehaviour {

	public WrapMode wrapMode;
	
	public float minSize = 0.2f;
	public float maxSize = 0.5f;
	public float pulseSpeed = 1.0f;
	public int pulseCount = 2;
	
	float myTime;
	bool myUpdate;
	public bool update
	{
		get{ return myUpdate; }
		set{ myUpdate = value; }
	}
	int myPulseCount;
	
	// Use this for initialization
	void Start () {
		update = true;	
	}
	
	public void Reset()
	{
		// Clears the timer and pulse count but leaves update as it is.
		myTime = 0;
		myPulseCount = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (update)
		{
			transform.localScale = Mathf.Lerp(minSize, maxSize, myTime) * Vector3.one;
			
			myTime += Timer.deltaTime * pulseSpeed;
			if (myTime >= 1.0f)
			{
				myTime = 0.0f;
				
				if (wrapMode == WrapMode.Default)
				{
					//exit when done
					if (++myPulseCount >= pulseCount)
					{
						myPulseCount = 0;
						update = false;
						transform.localScale = Vector3.zero;
					}
				}
			}
		}
	}
}
