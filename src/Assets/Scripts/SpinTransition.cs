using UnityEngine;

/// <summary>
/// Spins its object (a portal) about its forward axis, once it is told to start.
/// </summary>
public class SpinTransition : MonoBehaviour
{
	/// <summary>How fast it spins.</summary>
	public float degreesPerSecond = 720.0f;

	private bool mySpinning;

	/// <summary>Starts the spin.</summary>
	public void StartSpinning()
	{
		mySpinning = true;
	}

	/// <summary>Turns it by the frame's share of the spin.</summary>
	void Update()
	{
		if (mySpinning)
		{
			transform.RotateAround(transform.position, transform.forward, degreesPerSecond * Timer.deltaTime);
		}
	}
}
