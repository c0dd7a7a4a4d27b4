using UnityEngine;

/// <summary>Shields the monster from damage while it lasts (boosters of this kind do not stack).</summary>
public class BoosterShieldMonster : BoosterEffect
{
	private Target myTarget;
	protected static int counter = 0;

	public override void CleanUp()
	{
		if (--counter == 0)
		{
			myTarget.ApplyShieldEffect(false);
		}
		Destroy(gameObject);
	}

	public static void ResetCounter()
	{
		counter = 0;
	}

	void Awake()
	{
		text = Localization.GetTranslation("BOOSTER_NAME_SHIELD");
	}

	void Start()
	{
		StartTimer();

		myTarget = targets[0];
		if (counter == 0)
		{
			myTarget.ApplyShieldEffect(true);
		}
		counter++;
	}
}
