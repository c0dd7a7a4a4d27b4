using UnityEngine;

public class BuildingCollisionHandler : MonoBehaviour
{
	/// <summary>
	/// OnTriggerEnter is called when the Collider other enters the trigger.
	/// </summary>
	/// <param name="other">The other Collider involved in this collision.</param>
	void OnTriggerEnter(Collider other)
	{
		// This is an exact type match, so only CharacterController colliders are forwarded to
		// handlers on this object and its parents.
		if (other.GetType() == typeof(CharacterController))
		{
			SendMessageUpwards("OnChildTriggerEnter", other);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.GetType() == typeof(CharacterController))
		{
			SendMessageUpwards("OnChildTriggerExit", other);
		}
	}

	// Use this for initialization
	void Start ()
	{
	}
}
