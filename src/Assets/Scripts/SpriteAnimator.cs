using UnityEngine;

/// <summary>
/// Plays a character's sprite animations by name: the PlaneSpriteAnimator of the child of that name
/// shows and plays from its first frame, the others hide and stop.
/// </summary>
public class SpriteAnimator : MonoBehaviour
{
	/// <summary>Shows and plays the animation of that name, from its start.</summary>
	public void Play(string animationName)
	{
		foreach (PlaneSpriteAnimator anim in GetComponentsInChildren<PlaneSpriteAnimator>())
		{
			bool chosen = anim.name == animationName;
			anim.renderer.enabled = chosen;
			if (chosen)
			{
				anim.Reset();
				anim.Play();
			}
			else
			{
				anim.Stop();
			}
		}
	}
}
