/*
 * Tracks booster energy per block type. Crashed blocks feed their type's BoosterEnergy container
 * after a short delay. When a container reports full energy, it plays a sparkle, launches a trail
 * from the container, resets the container and ends by constructing a BoosterTriggeredMessage.
 * Start unlocks only the container of the booster last used, so only that type gains energy, while
 * a switch to a locked type wipes the previous type's progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoosterEnergyManager : MonoBehaviour
{
	private static BoosterEnergyManager instance;
	
	/// <summary>
	/// Indexed by the int value of Block.Type, so it needs an entry for every type that can fill
	/// up.
	/// </summary>
	public GameObject[] trailPrefabs = new GameObject[4];
	
	public BoosterEnergy[] containers;
	
	[HideInInspector]
	public Block.Type activeType;
	
	/// <summary>
	/// Type of the last block batch passed to Add; it starts at the enum's default value.
	/// </summary>
	private Block.Type myPreviousBlockType;
	private PlaneSpriteAnimator mySparkleEffect;
	private GameObject myContainer;
	
	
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

	public static BoosterEnergyManager Instance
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
    	
    }

/*======================================================================
	EVENT SUBSCRIPTION
======================================================================*/
	private void OnEnable()
	{
		Messenger.Listen(typeof(BlockCrashedMessage), new Messenger.ReceiveMessageDelegate(OnBlockCrashed));
		Messenger.Listen(typeof(BoosterEnergyMaxMessage), new Messenger.ReceiveMessageDelegate(OnBoosterEnergyMax));
	}

	private void OnDisable()
	{
		Messenger.Remove(typeof(BlockCrashedMessage), new Messenger.ReceiveMessageDelegate(OnBlockCrashed));	
		Messenger.Remove(typeof(BoosterEnergyMaxMessage), new Messenger.ReceiveMessageDelegate(OnBoosterEnergyMax));	
	}

    private void OnBlockCrashed(Message message)
    {
    	BlockCrashedMessage msg = (BlockCrashedMessage)message;
    	// Energy is added 0.3 seconds after the crash message, not inside the handler.
    	StartCoroutine(AddWithDelay(msg.whatType, msg.howMany, 0.3f));
    }

    IEnumerator AddWithDelay(Block.Type blockType, int numberOfBlocks, float delay)
    {
    	yield return new WaitForSeconds(delay);
    	Add(blockType, numberOfBlocks);
    }


    public void Add(Block.Type blockType, int numberOfBlocks)
    {
    	BoosterEnergy targetEnergy = FindBoosterEnergyOfType(blockType);
    	
    	if(!targetEnergy.locked)
    	{
    		targetEnergy.Add(numberOfBlocks);
    	}

    	// Example: active type A is unlocked, and crashes of A add energy. A crash of locked type
    	// B adds nothing; because B differs from the previous A and is locked, A is reset to zero.
    	// A later A crash does not reset B, because A is unlocked.
    	if( myPreviousBlockType != blockType)
    	{
    		BoosterEnergy previousEnergy = FindBoosterEnergyOfType(myPreviousBlockType);
    		
    		if(targetEnergy.locked)
    		{
    			if(!previousEnergy.locked)
    			{
    				previousEnergy.ResetToZero();
    			}
    			else
    			{
    				// A locked container is not reset through ResetToZero; its energy field is
    				// cleared directly.
    				previousEnergy.energy = 0;
    			}
    		}
    	}
    	
    	myPreviousBlockType = blockType;
    }

    
/*======================================================================
	BOOSTER BUIDLUP
======================================================================*/	
	private void OnBoosterEnergyMax(Message message)
	{
		BoosterEnergyMaxMessage msg = (BoosterEnergyMaxMessage)message;
		StartCoroutine(PlayParticleEffects(msg.blockType));
	}

	public BoosterEnergy FindBoosterEnergyOfType(Block.Type blockType)
	{
		BoosterEnergy result = null;
		for(int i = 0; i < containers.Length; i ++)
		{
			if(containers[i].blockType == blockType)
			{
				result = containers[i];
				break;
			}
		}
		
		return result;
	}

	IEnumerator PlayParticleEffects(Block.Type blockType)
	{	
		// The sparkle shows for one second along with this object's audio, and only if Start found
		// it.
		if(mySparkleEffect)
		{
			mySparkleEffect.renderer.enabled = true;
			mySparkleEffect.Reset();
			mySparkleEffect.GoToFrame(0);
			mySparkleEffect.Play();
			audio.Play();
			yield return new WaitForSeconds(1.0f);
			mySparkleEffect.renderer.enabled = false;
		}

		
		if(myContainer)
		{
			// The trail starts at the container, shifted by minus one along world forward, and has
			// BoosterFlyToMonster added to it.
			GameObject o = (GameObject)Instantiate(trailPrefabs[(int)blockType], myContainer.transform.position - Vector3.forward, Quaternion.identity);
			o.AddComponent(typeof(BoosterFlyToMonster));
		}

		yield return new WaitForSeconds(0.5f);	
			
		BoosterEnergy target = FindBoosterEnergyOfType(blockType);
		if(target != null)
		{
			// Runs 0.5 seconds after the trail spawns, and only if a container of this type
			// exists.
			target.ResetWithExcess();
		}
		
		// Constructing the message is the last step, after the container reset;
		// BoosterEffectManager listens for this message type.
		new BoosterTriggeredMessage(blockType);
	}
	
/*======================================================================
	MONOBEHAVIOUR METHODS
======================================================================*/
	void Start()
	{
		int boosterLast = PlayerPrefsManager.boosterLastUsed;
		Block.Type type = (Block.Type)boosterLast;
		activeType = type;
		
		// Lock up everything
		foreach(BoosterEnergy b in containers)
		{
			if(b.blockType == type)
			{
				b.locked = false;
			}
			else
			{
				b.locked = true;
			}
		}
		
		// Both lookups use fixed scene paths; if an object is missing, PlayParticleEffects skips
		// the sparkle or the trail.
		GameObject pointer = GameObject.Find("Puzzle/Puzzle UFO/Booster Container/Sparkle Icon");
		if(pointer)
		{
			mySparkleEffect = (PlaneSpriteAnimator)pointer.GetComponent(typeof(PlaneSpriteAnimator));
			if(mySparkleEffect)
			{
				mySparkleEffect.renderer.enabled = false;
			}
		}
		
		myContainer = GameObject.Find("Puzzle/Puzzle UFO/Booster Container");
	} 	
}
