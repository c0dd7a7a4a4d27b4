/*
 * Moves a building along y only. FooUp lifts it by distance with Berp easing and plays a random
 * fly sound. FooDown raycasts down and drops it linearly onto whatever it hits. EndAnimation snaps
 * the building to the target and plays the landing sound only after a descent.
 */
using UnityEngine;

public class BuildingFlyAnimator : Animator
{
	public float distance;
	public EasingMode easingMode;
	public AudioClip[] sfxBuildingFly = new AudioClip[5];
	public AudioClip sfxBuildingLand;

	private Vector3 startPos;
	private Vector3 endPos;
	private bool myLanding;

	public enum EasingMode
	{
		Linear,
		Sinerp,
		Coserp,
		Berp,
	}

	private void FooUp()
	{
		easingMode = EasingMode.Berp;
		startPos = transform.position;
		endPos = startPos + Vector3.up*distance;
		StartAnimation();
		// An integer Range excludes the upper bound, so the index is 0–4, one of the five
		// sfxBuildingFly slots.
		int index = UnityEngine.Random.Range(0, 5);
		if (audio.volume > 0.0f)
		{
			audio.PlayOneShot(sfxBuildingFly[index]);
		}
	}

	private void FooDown()
	{
		easingMode = EasingMode.Linear;
		startPos = transform.position;
		RaycastHit hit;
		//find the ground
		Physics.Raycast(transform.position, -Vector3.up, out hit);
		//the target
		endPos = startPos - Vector3.up * hit.distance;
		myLanding = true;
		StartAnimation();
	}

	protected override void UpdateAnimation()
	{
		float y = 0f;
		if (easingMode == EasingMode.Linear)
		{
			y = Mathf.Lerp(startPos.y, endPos.y, progress);
		}
		else if (easingMode == EasingMode.Berp)
		{
			y = Easing.Berp(startPos.y, endPos.y, progress);
		}
		Vector3 pos = transform.position;
		pos.y = y;
		transform.position = pos;
	}

	protected override void EndAnimation()
	{
		transform.position = endPos;
		// Set only by FooDown, so rising never plays the landing sound.
		if (myLanding)
		{
			if (audio.volume > 0f)
			{
				audio.PlayOneShot(sfxBuildingLand);
			}
			myLanding = false;
		}
		base.EndAnimation();
	}
}
