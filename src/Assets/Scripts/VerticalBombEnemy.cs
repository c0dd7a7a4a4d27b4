using UnityEngine;

/// <summary>
/// A bomb dropped by the bomber of EventDropBomb: it falls straight down and blows up on the ground, the monster
/// or a friend, giving its attackDamage to the one it hits.
/// </summary>
public class VerticalBombEnemy : Enemy
{
	public float fallSpeed = 5f;

	void Update()
	{
		transform.position += -Vector3.up * fallSpeed * Timer.deltaTime;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Monster" || other.tag == "Friend")
		{
			// With DontRequireReceiver, a Monster or Friend that has no ApplyDamage takes no hit,
			// but the bomb is still destroyed.
			other.SendMessage("ApplyDamage", attackDamage, SendMessageOptions.DontRequireReceiver);
			Destroy(gameObject);
		}
		else if (other.tag == "Stage")
		{
			Destroy(gameObject);
		}
	}
}
