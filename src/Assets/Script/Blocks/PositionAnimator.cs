using UnityEngine;

/// <summary>
/// Moves its object from fromPosition to toPosition, in a given time or at a given speed.
/// </summary>
public class PositionAnimator : Animator
{
	/// <summary>Where the move starts.</summary>
	public Vector3 fromPosition;

	/// <summary>Where the move ends.</summary>
	public Vector3 toPosition;

	/// <summary>Moves from where the object is to the position in that many seconds.</summary>
	public void StartFixedDurationAnimation(Vector3 position, float time)
	{
		fromPosition = transform.position;
		toPosition = position;
		duration = time;
		StartAnimation();
	}

	/// <summary>Moves from where the object is to the position at that many units a second.</summary>
	public void StartFixedSpeedAnimation(Vector3 position, float speed)
	{
		StartFixedDurationAnimation(position, Vector3.Distance(transform.position, position) / speed);
	}

	/// <summary>Puts the object at the progress's point of the way.</summary>
	protected override void UpdateAnimation()
	{
		transform.position = fromPosition + (toPosition - fromPosition) * progress;
	}

	/// <summary>Puts the object on the end of the way.</summary>
	protected override void EndAnimation()
	{
		transform.position = toPosition;
		base.EndAnimation();
	}
}
