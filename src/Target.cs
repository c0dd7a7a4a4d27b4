/*
 * Holds a unit's hit points and combat stats. Damage lowers hitPoints, alive reports whether any
 * remain, and the HP bar is found among children once and cached. The speed, attack and shield
 * hooks do nothing here.
 */
using UnityEngine;

public class Target : MonoBehaviour
{

	public int hitPoints;
	public LayerMask attackLayerMask;

	public bool visible = true;
	public float attackDelay = 1;
	public float attackRange = 1;
	public int attackDamage = 1;
	public float sightRange = 1;

	private HPBar myHPBar;

	public Collider colliderInChildren
	{
		get {
			Component[] components = this.GetComponentsInChildren(typeof(Collider));
			// Returns the last collider found. If there is none, the index is -1 and this throws.
			return components [components.Length - 1] as Collider;
		}
	}

	public HPBar hpBar
	{
		get {
			if (myHPBar == null)
				myHPBar = (HPBar)GetComponentInChildren(typeof(HPBar));
			return myHPBar;
		}
	}

	public bool alive
	{
		get {
			return hitPoints > 0;
		}
	}

	public void ShowHealthBar(bool show)
	{
		if (hpBar)
			hpBar.show = show;
	}

	public virtual void ApplyDamage(int damage)
	{
		// No floor is applied, so hitPoints can go below zero, and alive then reads false.
		hitPoints -= damage;
	}

	public virtual void ApplySpeedChange(float multiplier)
	{

	}

	public virtual void ApplyAttackChange(float multiplier)
	{

	}

	public virtual void ApplyShieldEffect(bool shield)
	{

	}
}
