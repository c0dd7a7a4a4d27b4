using UnityEngine;

/// <summary>A controller of a character that keeps to a home: where it stands, which way it looks and how far it guards, and whether it walks.</summary>
public interface INPCController
{
	Vector3 HomePosition { get; }
	Vector3 HomeDirection { get; }
	float protectionRange { get; }
	/// <summary>
	/// Lets a MonoBehaviour satisfy this through its own transform property.
	/// </summary>
	Transform transform { get; }
	bool IsMoving();
}
