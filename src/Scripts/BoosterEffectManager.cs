/*
 * Spawns the booster effect prefab whose blockType matches a BoosterTriggeredMessage. The effect
 * is parented under this object, and its child AudioSource is set to the stored SFX volume. Start
 * keeps only the prefab for the booster last used and nulls the others, so triggers for any other
 * type spawn nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoosterEffectManager : MonoBehaviour
{
	private static BoosterEffectManager instance;
	
	public BoosterEffect[] boosterPrefabs;
	/*  singleton test */   
    void Awake () 
	{
        if(instance != null) // Make sure there is only one instance of us
        {
            Destroy(this.gameObject);
			return;
        }
        
        instance = this;
		Init();		 

    }

	public static BoosterEffectManager Instance
	{
		get
		{
			if(instance == null) Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
			return instance;
		}
	}
	
	public void OnApplicationQuit() {
        instance = null; // We are destroyed so no one can use us anymore so null the singleton to release it
    }
    
    private void Init () 
    {  	
    	// Runs only in the Awake of the instance that becomes the singleton.
    	BoosterSpeedupMonster.ResetCounter();
    	BoosterAttackupMonster.ResetCounter();
    	BoosterShieldMonster.ResetCounter();
    }

/*======================================================================
	EVENT SUBSCRIPTION
======================================================================*/
	private void OnEnable()
	{
		Messenger.Listen(typeof(BoosterTriggeredMessage), new Messenger.ReceiveMessageDelegate(OnBoosterTriggered));
	}

	private void OnDisable()
	{
		Messenger.Remove(typeof(BoosterTriggeredMessage), new Messenger.ReceiveMessageDelegate(OnBoosterTriggered));	
	}

	private void OnBoosterTriggered(Message message)
	{
		BoosterTriggeredMessage msg = (BoosterTriggeredMessage)message;
		
		BoosterEffect boosterPrefab = null;
		
		// Null entries are skipped; they are the ones Start cleared.
		for(int i = 0; i < boosterPrefabs.Length; i ++)
		{
			if(boosterPrefabs[i] && boosterPrefabs[i].blockType == msg.type)
			{
				boosterPrefab = boosterPrefabs[i];
				break;
			}
		}

		if(boosterPrefab != null)
		{
			BoosterEffect boosterEffect = (BoosterEffect)Instantiate(boosterPrefab);
			// Parenting here is what lets RemoveAllPendingEffects find every spawned effect with
			// GetComponentsInChildren.
			boosterEffect.transform.parent = transform;
			
			// adjust volume (again) so that sound play during booster effect are consistent
			AudioSource audioSource = boosterEffect.GetComponentInChildren<AudioSource>();
			if(audioSource)
			{
				audioSource.volume = PlayerPrefsManager.VolumeSfx;
			}
		}
	}
	
	private void RemoveAllPendingEffects()
	{
		// Each effect gets CleanUp before its GameObject is destroyed.
		BoosterEffect[] boosters = GetComponentsInChildren<BoosterEffect>();
		foreach(BoosterEffect b in boosters)
		{
			b.CleanUp();
			Destroy(b.gameObject);
		}
	}
	
	
	void Start()
	{
		// Optimize - get rid of unused booster
		for(int i = 0; i < boosterPrefabs.Length; i ++)
		{
			// Example: if boosterLastUsed is 2, every prefab whose blockType casts to an int other
			// than 2 is cleared.
			if(boosterPrefabs[i] && (int)boosterPrefabs[i].blockType != PlayerPrefsManager.boosterLastUsed)
			{
				boosterPrefabs[i] = null;
			}
		}
	}
}
