using UnityEngine;

/// <summary>
/// The project's tween base: a run of <see cref="duration"/> seconds whose <see cref="progress"/> goes from 0 to 1
/// in Update; subclasses apply the progress in UpdateAnimation and set the end state in EndAnimation.
/// It sends OnAnimationStart and OnAnimationEnd to the scripts of its object.
/// </summary>
public class Animator : MonoBehaviour
{
	/// <summary>How long a run takes, in seconds.</summary>
	public float duration = 1.0f;

	/// <summary>How far the run is, from 0 to 1.</summary>
	protected float progress;

	/// <summary>Whether a run is going on.</summary>
	protected bool isAnimating;

	/// <summary>Whether a run is going on.</summary>
	public bool IsAnimating()
	{
		return isAnimating;
	}

	/// <summary>
	/// Starts a run from progress 0. OnAnimationStart goes out before the run counts as going on,
	/// so that a receiver can tell a fresh start from a restart.
	/// </summary>
	protected virtual void StartAnimation()
	{
		progress = 0.0f;
		SendMessage("OnAnimationStart", SendMessageOptions.DontRequireReceiver);
		isAnimating = true;
	}

	/// <summary>Applies the progress; the subclasses do it.</summary>
	protected virtual void UpdateAnimation()
	{
	}

	/// <summary>Ends the run and sends OnAnimationEnd; the subclasses set their end state first.</summary>
	protected virtual void EndAnimation()
	{
		isAnimating = false;
		SendMessage("OnAnimationEnd", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Advances the run by the frame's time (the real one: popups run while the game timer is paused)
	/// and ends it when the progress reaches 1.
	/// </summary>
	protected virtual void Update()
	{
		if (!isAnimating) return;
		progress = Mathf.Clamp01(progress + Time.deltaTime / duration);
		if (progress < 1.0f)
		{
			UpdateAnimation();
		}
		else
		{
			EndAnimation();
		}
	}
}
