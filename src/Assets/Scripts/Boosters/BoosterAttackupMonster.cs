using UnityEngine;

/// <summary>Multiplies the monster's attack damage while it lasts (boosters of this kind do not stack).</summary>
public class BoosterAttackupMonster : BoosterEffect
{
	//Use 0 for no change.
	public float attackMultiplier = 2f;

	private Target myTarget;
	protected static int counter = 0;

	public override void CleanUp()
	{
		if (--counter == 0 && attackMultiplier != 0)
		{
			myTarget.ApplyAttackChange(1f / attackMultiplier);
		}
		Destroy(gameObject);
	}

	public static void ResetCounter()
	{
		counter = 0;
	}

	void Awake()
	{
		text = Localization.GetTranslation("BOOSTER_NAME_ATTACKUP");
	}

	void Start()
	{
		StartTimer();

		myTarget = targets[0];
		if (counter == 0 && attackMultiplier != 0)
		{
			myTarget.ApplyAttackChange(attackMultiplier);
		}
		counter++;
	}
}
