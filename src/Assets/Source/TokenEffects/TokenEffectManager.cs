using UnityEngine;

/// <summary>
/// Token effect manager class.
/// </summary>
public class TokenEffectManager : MonoBehaviour
{
	// Singleton
	private static TokenEffectManager instance = null;      // static instance
	public TokenEffect[] effectPrefabs = null;				// token effect prefab

	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	private void Awake()
	{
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
	public static TokenEffectManager Instance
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
		// reset counters
		InfiniteCrash.ResetCounter();
		// The counters are reset only when the first manager is created, not when an effect is
		// triggered.
		SlowPuzzleBoard.ResetCounter();
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
		Messenger.Listen(typeof(TokenEffectTriggeredMessage),OnTokenEffectTriggered);
	}
	
	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable()
	{
		Messenger.Remove(typeof(TokenEffectTriggeredMessage),OnTokenEffectTriggered);
	}

	/// <summary>
	/// Raises the token effect triggered event.
	/// </summary>
	/// <param name="message">Message.</param>
	private void OnTokenEffectTriggered(Message message)
	{
		// typecast
		TokenEffectTriggeredMessage triggeredMessage = (TokenEffectTriggeredMessage)message;

		// find the token effect matching the requested token
		TokenEffect from = null;
		// The first non-null prefab of the requested type is used. After Start, only the chosen
		// token's prefab is left, so other types spawn nothing.
		for(int i=0; i<effectPrefabs.Length; ++i)
		{
			if(effectPrefabs[i] && triggeredMessage.tokenType == effectPrefabs[i].tokenType)
			{
				from = effectPrefabs[i];
				break;
			}
		}
		
		// token effect found
		if(from)
		{
			TokenEffect to = (TokenEffect)Instantiate(from);
			// The instance is parented here so RemoveAllPendingEffects can find it among the
			// children.
			to.transform.parent = transform;

			// set volume of the effect's audio source
			AudioSource audioSource = to.GetComponentInChildren<AudioSource>();
			// The volume is set once at spawn. Later changes to the sfx volume do not reach a
			// running effect.
			if (audioSource)
				audioSource.volume = PlayerPrefsManager.VolumeSfx;
		}
	}

	/// <summary>
	/// Removes all pending effects.
	/// </summary>
	public void RemoveAllPendingEffects()
	{
		// NOTE: "GetComponents" finds in self only!
		TokenEffect[] effects = GetComponentsInChildren<TokenEffect>();
		foreach(TokenEffect effect in effects)
		{
			// Effects already used are left alone; only unused ones are cleaned up and destroyed.
			if(!effect.used)
			{
				effect.CleanUp();
				Destroy(effect.gameObject);
			}
		}
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		// UnloadUnusedPrefabs unused prefabs
		for(int i=0; i<effectPrefabs.Length; ++i)
		{
			// Prefabs for other token types are dropped, so triggers for those types find nothing.
			if(effectPrefabs[i] && effectPrefabs[i].tokenType != (Token.Type)PlayerPrefsManager.tokenLastUsed)
			{
				effectPrefabs[i] = null;
			}
		}
	}
}
