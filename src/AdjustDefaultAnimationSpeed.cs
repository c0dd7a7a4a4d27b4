/*
 * Multiplies, once at Start, the speed of the animation state holding the default clip by
 * animationSpeedModifier.
 */
using UnityEngine;

public class AdjustDefaultAnimationSpeed : MonoBehaviour {

	public float animationSpeedModifier;
	
	// Use this for initialization
	void Start () {

		foreach (AnimationState animState in animation)
		{
			if (animState.clip == animation.clip)
			{
				animState.speed *= animationSpeedModifier;
				break;
			}
		}
	}
}
