using UnityEngine;

/// <summary>
/// Added by BoosterEnergyManager to the trail that leaves the full booster meter: the trail flies to the monster
/// in the half second before the booster fires, then is destroyed.
/// </summary>
public class BoosterFlyToMonster : MonoBehaviour
{
	private const float DURATION = 0.5f;

	private Vector3 myStartPosition;
	private Transform myMonster;
	private float myTime;

	void Start()
	{
		myStartPosition = transform.position;
		myMonster = GameObject.FindWithTag("Monster").transform;
	}

	void Update()
	{
		myTime += Timer.deltaTime;
		float t = Mathf.Clamp01(myTime / DURATION);
		transform.position = myStartPosition + (myMonster.position - myStartPosition) * t;
		if (t >= 1f)
		{
			Destroy(gameObject);
		}
	}
}
