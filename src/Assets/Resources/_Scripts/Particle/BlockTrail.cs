/*
 * Waits delay seconds, then moves this object over duration seconds to one unit back along
 * Vector3.forward from the object tagged BoosterCtr, and destroys it once OnAnimationEnd arrives.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(PositionAnimator))]

public class BlockTrail : MonoBehaviour
{
	private PositionAnimator myPositionAnimator;

	public float duration = 0.2f;
	public float delay= 0.1f;

	/// <summary>
	/// Method that gets executed when the scene gets loaded.
	/// </summary>
	IEnumerator Start () 
	{
		GameObject boosterObject = GameObject.FindWithTag("BoosterCtr");
		myPositionAnimator = (PositionAnimator) this.GetComponent(typeof(PositionAnimator));
		yield return new WaitForSeconds(delay);
		// The target position is read only once, after the delay.
		myPositionAnimator.StartFixedDurationAnimation(boosterObject.transform.position - Vector3.forward, duration);
	}

	void OnAnimationEnd()
	{
		Destroy(gameObject);
	}
}
