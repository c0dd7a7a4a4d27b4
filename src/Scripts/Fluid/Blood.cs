/*
 * Grows a pooled splat's X and Z scale toward maxSize after Wake, then after decayTime fades its
 * tint alpha from 0.5 to 0 and returns itself to the pool. Update runs growing, the decay check
 * and fading in that order.
 */
using UnityEngine;

[RequireComponent (typeof (Renderer))]
public class Blood : MonoBehaviour {
	
	bool myStartGrowing;
	public float minSize = 0.001f;
	public float maxSize = 0.25f;
	public float growSpeed = 1.0f;
	
	TimedAction decayTimer;
	public float decayTime = 5.0f;
	
	bool myStartFading =false;
	public float fadeSpeed = 1.0f;
	
	float myTime;
	float myAlpha;
	Color color {
		get { return renderer.material.GetColor("_TintColor"); }
		set { renderer.material.SetColor("_TintColor", value); }
	}
	Vector3 myLocalScale;
	float mySize;
	// Use this for initialization
	void Awake () {
		// Built in Awake so the timer uses the inspector's decayTime; it stays inactive until Wake
		// refreshes it.
		decayTimer = new TimedAction(decayTime);
		decayTimer.active = false;
	}
	
	void Start()
	{
		
	}
	
	public void Wake(Vector3 worldPosition)
	{
		transform.position = worldPosition;
		gameObject.active = true;
		myStartGrowing = true;
		
		myTime = 0.0f;
		
		mySize = minSize;
		
		decayTimer.Refresh();
		decayTimer.active = true;
	}
	
	public void ResetToPool()
	{
		transform.localPosition = Vector3.zero;
		transform.localScale = minSize * Vector3.one;
	
		color = Color.grey;
		
		gameObject.active = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (myStartGrowing)
		{
			myLocalScale = transform.localScale;
			// Each frame moves mySize a deltaTime fraction of the remaining gap, e.g. 0.001 +
			// (0.25 − 0.001) × 0.02 ≈ 0.006, so growth slows as it nears maxSize.
			mySize = Mathf.Lerp(mySize, maxSize, Timer.deltaTime);
			myLocalScale.x = mySize;
			myLocalScale.z = mySize;
			transform.localScale = myLocalScale;
		}
		
		if (decayTimer.Ready(Timer.deltaTime))
		{
			myStartFading = true;
			decayTimer.active = false;
			myTime = 0.0f;
		}
		
		if (myStartFading)
		{
			// Alpha is taken before myTime advances, so the first fade frame shows 0.5; Lerp
			// clamps, so alpha reaches 0 once myTime hits 1, after about 1/fadeSpeed seconds.
			myAlpha = Mathf.Lerp( 0.5f, 0.0f, myTime);
			myTime += Timer.deltaTime * fadeSpeed;
			
			Color tempColor = color;
			
            tempColor.a = myAlpha;
            color = tempColor;

			if (myAlpha <= 0.0f)
			{
				myStartFading = false;
				myStartGrowing = false;
				ResetToPool();
			}
		}
	}
}
