using UnityEngine;

/// <summary>
/// The flat alternative to Platformer3DController for a sprite character: it faces left or right by flipping its
/// scale and walks to the destination it is given, unless it is told it is not yet good to go.
/// </summary>
public class Platformer2DController : MonoBehaviour, INPCController
{
	public float walkSpeed = 1f;
	public float homeRange = 1f;

	/// <summary>While true the character stands still.</summary>
	[HideInInspector]
	public bool notYetGoodToGo;

	private Vector3 myHomePosition;
	private Vector3 myHomeDirection;
	private Vector3 myDestination;

	public Vector3 HomePosition
	{
		get { return myHomePosition; }
	}

	public Vector3 HomeDirection
	{
		get { return myHomeDirection; }
	}

	public float protectionRange
	{
		get { return homeRange; }
	}

	void Awake()
	{
		myHomePosition = transform.position;
		// A positive x scale means the art faces left, so home looks left.
		myHomeDirection = transform.localScale.x > 0 ? -Vector3.right : Vector3.right;
		// Starting at its own position, it stands still until given a destination.
		myDestination = transform.position;
	}

	/// <summary>Faces left (the art faces left at a positive x scale).</summary>
	public void FaceLeft()
	{
		Vector3 scale = transform.localScale;
		scale.x = Mathf.Abs(scale.x);
		transform.localScale = scale;
	}

	/// <summary>Faces right.</summary>
	public void FaceRight()
	{
		Vector3 scale = transform.localScale;
		scale.x = -Mathf.Abs(scale.x);
		transform.localScale = scale;
	}

	/// <summary>Walks to the point.</summary>
	public void SetDestination(Vector3 point)
	{
		myDestination = point;
	}

	/// <summary>Whether it is walking to its destination.</summary>
	public bool IsMoving()
	{
		// Uses the same 0.01 threshold as Update, so a character that has stopped is not reported
		// as moving.
		return !notYetGoodToGo && (myDestination - transform.position).magnitude >= 0.01f;
	}

	void Update()
	{
		if (notYetGoodToGo) return;

		Vector3 toDestination = myDestination - transform.position;
		float distance = toDestination.magnitude;
		if (distance < 0.01f) return;

		// A destination straight above or below keeps the current facing.
		if (toDestination.x < 0)
			FaceLeft();
		else if (toDestination.x > 0)
			FaceRight();

		// Moves at most walkSpeed times the frame time and never past the point: at speed 1 with
		// 0.02 s left over 0.5, it moves 0.02.
		transform.position += toDestination * (Mathf.Min(walkSpeed * Timer.deltaTime, distance) / distance);
	}
}
