using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the power-up effects on the puzzle (FireBlast, InfiniteCrash, SlowPuzzleBoard).
/// TokenEffectManager makes one from its prefab when the power-up fires. The effect asks the
/// puzzle board for its turn (RequestEffect), runs DoEffect once the board has stopped and
/// acknowledged, and gives the board back with EndEffect.
/// </summary>
public class TokenEffect : MonoBehaviour
{
	/// <summary>The power-up kind of this effect.</summary>
	public Token.Type tokenType;
	/// <summary>True once the board has given the effect its turn.</summary>
	[HideInInspector]
	public bool used;
	/// <summary>The effect's name, in the player's language.</summary>
	[HideInInspector]
	public string text;

	/// <summary>
	/// The effect itself; calls EndEffect when the board may go on.
	/// </summary>
	protected virtual IEnumerator DoEffect()
	{
		EndEffect();
		yield break;
	}

	/// <summary>
	/// Releases what the effect holds once the board has it back.
	/// </summary>
	public virtual void CleanUp()
	{
	}

	/// <summary>
	/// Asks the puzzle board to stop for this effect; the effect runs on the board's acknowledgement.
	/// </summary>
	protected void RequestEffect()
	{
		Messenger.Listen(typeof(TokenEffectAckMessage), OnTokenEffectAck);
		new TokenEffectRequestMessage();
	}

	/// <summary>
	/// Tells the puzzle board the effect is done with it, then cleans up.
	/// </summary>
	protected void EndEffect()
	{
		new TokenEffectEndMessage();
		CleanUp();
	}

	/// <summary>
	/// Destroys the effect after the given delay.
	/// </summary>
	protected IEnumerator DelayedDestroy(float delay)
	{
		yield return new WaitForSeconds(delay);
		Destroy(gameObject);
	}

	private void OnTokenEffectAck(Message message)
	{
		if (used)
			return;

		used = true;
		StartCoroutine(DoEffect());
	}

	private void OnDisable()
	{
		Messenger.Remove(typeof(TokenEffectAckMessage), OnTokenEffectAck);
	}
}
