using UnityEngine;

/// <summary>
/// A power-up pickup that beaten enemies and buildings drop on the battlefield.
/// Pooled by TokenManager; the monster collects it by touching it.
/// </summary>
public class Token : MonoBehaviour
{
	/// <summary>
	/// The power-up kinds, in the order of the token locks and of PlayerPrefsManager.tokenLastUsed.
	/// </summary>
	public enum Type { FireBlast, WildCard, InfiniteCrash, Slow }

	/// <summary>The power-up this token charges.</summary>
	public Type type;

	/// <summary>
	/// Drops the token on the battlefield at the given position.
	/// </summary>
	public void Wake(Vector3 worldPosition)
	{
		transform.position = worldPosition;
		gameObject.active = true;
	}

	/// <summary>
	/// Puts the token back in the pool, hidden.
	/// </summary>
	public void ResetToPool()
	{
		transform.localPosition = Vector3.zero;
		gameObject.active = false;
	}

	/// <summary>
	/// The monster touching the token collects it.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Monster")
		{
			new TokenCollectedMessage(type);
			ResetToPool();
		}
	}
}
