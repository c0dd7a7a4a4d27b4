using UnityEngine;
using System.Collections;

/// <summary>
/// Token energy manager class.
/// </summary>
public class TokenEnergyManager : MonoBehaviour
{
	// Singleton
	private static TokenEnergyManager instance = null;         // static instance

    public TokenEnergy[] containers;
	private PlaneSpriteAnimator mySparkleEffect = null;

	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	private void Awake()
	{
		// A second copy destroys its own GameObject so the first instance stays. Init runs only
		// for the copy that is kept.
		if(instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			instance = this;
			Init();
		}
	}

	/// <summary>
	/// Gets the singleton instance.
	/// </summary>
	public static TokenEnergyManager Instance
	{
		get
		{
			if(instance == null)
			{
				Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
			}

			return instance;
		}
	}

	/// <summary>
	/// Called when app is shutting down.
	/// </summary>
	public void OnApplicationQuit()
	{
		// release singleton reference
		instance = null;
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	private void Init()
	{
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
		// Listeners are added on enable and removed on disable, so a disabled manager gets no
		// token messages.
		Messenger.Listen(typeof(TokenCollectedMessage),OnTokenCollected);
		Messenger.Listen(typeof(TokenEnergyMaxMessage),OnTokenEnergyMax);
	}
	
	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable()
	{
		Messenger.Remove(typeof(TokenCollectedMessage),OnTokenCollected);
		Messenger.Remove(typeof(TokenEnergyMaxMessage),OnTokenEnergyMax);
	}

	/// <summary>
	/// Raises the token collected event.
	/// </summary>
	/// <param name="message">Message.</param>
	private void OnTokenCollected(Message message)
	{
		// typecast
		TokenCollectedMessage tokenMessage = (TokenCollectedMessage)message;
		
		// delay a bit
		StartCoroutine(AddWithDelay(tokenMessage.type, 1, 1f));
	}

	/// <summary>
	/// Adds the specified amount with delay.
	/// </summary>
	/// <returns>The with delay.</returns>
	/// <param name="numberOfTokens">Number of tokens.</param>
	/// <param name="delay">Delay.</param>
	public IEnumerator AddWithDelay(Token.Type tokenType, int numberOfTokens, float delay)
	{
		yield return new WaitForSeconds(delay);
		
		Add(tokenType, numberOfTokens);
	}

	/// <summary>
	/// Runs Start() manually.
	/// </summary>
	public void ManualStart()
	{
		// Calls Start again, which redoes the lock pass for the current token and looks up the
		// sparkle icon again.
		Start();
	}

	/// <summary>
	/// Add the specified numberOfTokens.
	/// </summary>
	/// <param name="numberOfTokens">Number of tokens.</param>
	public void Add(Token.Type tokenType, int numberOfTokens)
	{
		TokenEnergy container = FindTokenEnergyOfType(tokenType);
		// Adds to a locked container are dropped. Start unlocks only the container whose type
		// matches the stored token, so only that one fills.
		if(container != null && !container.locked)
		{
			container.Add(numberOfTokens);
		}
	}

	/// <summary>
	/// Raises the token energy max event.
	/// </summary>
	/// <param name="message">Message.</param>
	private void OnTokenEnergyMax(Message message)
	{
		// typecast
		TokenEnergyMaxMessage energyMessage = (TokenEnergyMaxMessage)message;

		// sparkles play
		StartCoroutine(PlayParticleEffects(energyMessage.tokenType));
	}
	
	/// <summary>
	/// Plays the particle effects.
	/// </summary>
	/// <returns>The particle effects.</returns>
	private IEnumerator PlayParticleEffects(Token.Type tokenType)
	{
		// wait a bit
		yield return new WaitForSeconds(0.5f);

		// If the sparkle icon was not found, the visuals are skipped. The container reset and the
		// effect message still follow after the 0.5s wait.
		if(mySparkleEffect)
		{
			// enable
			mySparkleEffect.renderer.enabled = true;
			mySparkleEffect.Reset();
			mySparkleEffect.GoToFrame(0);
			mySparkleEffect.Play();
			audio.Play();

			// wait
			yield return new WaitForSeconds(1f);

			// disable
			mySparkleEffect.renderer.enabled = false;
		}

		// reset matching token
		TokenEnergy tokenEnergy = FindTokenEnergyOfType(tokenType);
		// The reset comes after the visuals, so it lands 1.5s after the max message with the
		// sparkle icon (0.5 + 1) and 0.5s without it.
		if(tokenEnergy != null)
		{
			tokenEnergy.ResetWithExcess();
		}
		
		// trigger the token effect
		new TokenEffectTriggeredMessage(tokenType);
	}

	/// <summary>
	/// Finds the token energy of type.
	/// </summary>
	/// <returns>The token energy of type.</returns>
	/// <param name="tokenType">Token type.</param>
	private TokenEnergy FindTokenEnergyOfType(Token.Type tokenType)
	{
		TokenEnergy tokenEnergyFound = null;

		// The first container of a type wins, so later duplicates are never returned. The result
		// is null when no container matches.
		for(int i=0; i<containers.Length; ++i)
		{
			if(containers[i].tokenType == tokenType)
			{
				tokenEnergyFound = containers[i];
				break;
			}
		}

		return tokenEnergyFound;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		// get chosen token
		int lvTokenUsed = PlayerPrefsManager.tokenLastUsed;

		// lock others
		Token.Type current = (Token.Type)lvTokenUsed;
		// Exactly the containers matching the stored token are unlocked. If the stored value
		// matches no type, every container stays locked.
		foreach(TokenEnergy container in containers)
		{
			if(container.tokenType == current)
			{
				container.locked = false;
			}
			else
			{
				container.locked = true;
			}
		}

		// find and store
		GameObject targetEffect = GameObject.Find("Puzzle/Puzzle UFO/Token Container/Sparkle Icon");
		// The path must match the scene hierarchy. If nothing is found, mySparkleEffect stays null
		// and the sparkle is skipped.
		if(targetEffect)
		{
			mySparkleEffect = targetEffect.GetComponent(typeof(PlaneSpriteAnimator)) as PlaneSpriteAnimator;

			// turn off render
			if(mySparkleEffect)
			{
				mySparkleEffect.renderer.enabled = false;
			}
		}
	}
}
