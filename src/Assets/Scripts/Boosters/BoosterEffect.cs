using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the abilities (boosters) that BoosterEffectManager instantiates when the meter of their block colour is full:
/// the effect acts on its targets in Start, then StartTimer cleans it up when its duration is over.
/// </summary>
public class BoosterEffect : MonoBehaviour
{
	/// <summary>The block colour whose meter fires this booster.</summary>
	public Block.Type blockType;
	/// <summary>Who the booster acts on.</summary>
	public TargetHelper.Type targetType;
	/// <summary>How long the effect lasts, in seconds.</summary>
	public float duration = 10f;

	/// <summary>The booster's name, set by each subclass.</summary>
	public string text;

	private List<Target> myTargets;
	private TimedAction myTimer = new TimedAction();

	/// <summary>The targets of the booster, looked up on first use.</summary>
	protected List<Target> targets
	{
		get
		{
			if (myTargets == null)
			{
				myTargets = TargetHelper.GetTargets(targetType);
			}
			return myTargets;
		}
	}

	/// <summary>Undoes the effect and destroys the booster.</summary>
	public virtual void CleanUp()
	{
		Destroy(gameObject);
	}

	/// <summary>Starts the duration, at whose end CleanUp is called.</summary>
	protected void StartTimer()
	{
		myTimer.Reset(duration);
		myTimer.active = true;
	}

	void Update()
	{
		if (myTimer.Ready(Timer.deltaTime))
		{
			myTimer.active = false;
			CleanUp();
		}
	}
}
