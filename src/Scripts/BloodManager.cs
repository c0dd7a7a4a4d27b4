/*
 * Keeps a pool of explosion objects under this object and uses them for blood effects. Start fills
 * the pool and hides it one frame later. Each EnemySplashedMessage borrows a hidden member and
 * places it at the enemy. It emits its particles, may play a random blood clip and drops blood
 * decals on the ground below. The member is hidden again once its particles have had time to end,
 * so at most maxNumber effects show at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BloodManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; any later copy destroys its whole GameObject, so Instance keeps
	/// pointing at the first.
	/// </summary>
	private static BloodManager instance;
	
	public GameObject prefab;
	public GameObject explosionPrefab;
	public LayerMask  dropMask;
	public AudioClip[] bloodSound;
	
	public int maxNumber = 20;
	
	private List<GameObject> myExplosions = new List<GameObject>();
	
	/*  singleton test */   
    void Awake () 
	{
        if(instance != null) // Make sure there is only one instance of us
        {
        	Debug.Log("There is another instance. Self destruct in 3.. 2.. 1..");
            Destroy(this.gameObject);
			return;
        }
        
        instance = this;
		Init();		 

    }

	public static BloodManager Instance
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
		Messenger.Listen(typeof(EnemySplashedMessage), new Messenger.ReceiveMessageDelegate(OnEnemySplashed));
	}

	private void OnDisable()
	{
		// A fresh delegate to the same method and target compares equal, so this removes the one
		// added in OnEnable.
		Messenger.Remove(typeof(EnemySplashedMessage), new Messenger.ReceiveMessageDelegate(OnEnemySplashed));	
	}

	private void OnEnemySplashed(Message message)
	{
		EnemySplashedMessage msg = (EnemySplashedMessage)message;
		StartCoroutine(PlayBloodEffect(msg.source.transform.position));
	}

	IEnumerator Start()
	{
		for(int i = 0; i < maxNumber; i++)
		{
			GameObject o = (GameObject)Instantiate(explosionPrefab, transform.position, Quaternion.identity);
			o.transform.parent = transform;
			myExplosions.Add(o);
		}
		
		// The pool is hidden only after one frame has passed since it was created.
		yield return 0;
		
		foreach(GameObject o in myExplosions)
		{
			o.transform.localPosition = Vector3.zero;
			o.active = false;
		}
	}
	
	IEnumerator PlayBloodEffect(Vector3 worldPosition)
	{
		GameObject myExplosion = null;
		// Takes the first inactive member; if all maxNumber are showing, the splash gets no effect
		// and no decal.
		for( int i = 0; i < myExplosions.Count; i ++)
		{
			if(myExplosions[i].active == false)
			{
				myExplosion = myExplosions[i];
				break;
			}
		}
		
		if(myExplosion)
		{
			Drop(worldPosition);
			
			myExplosion.transform.position = worldPosition + Vector3.up * 0.1f;
			myExplosion.active = true;
			myExplosion.particleEmitter.Emit();
			
			if(myExplosion.audio && bloodSound.Length > 0)
			{
				int r = Random.Range(0, bloodSound.Length);
				myExplosion.audio.clip = bloodSound[r];
				if(PlayerPrefsManager.VolumeSfx > 0) 
				{
					myExplosion.audio.Play();
				}
			}
			
			yield return new WaitForSeconds(myExplosion.particleEmitter.maxEnergy);
			
			Drop(worldPosition);
			myExplosion.particleEmitter.emit = false;
			
			yield return new WaitForSeconds(1.0f);
			
			// Hide it again
			myExplosion.active = false;
			
		}
	}
	
	
	/// <summary>
	/// Casts straight down from height 5 at the given x and z, ignoring the input y. It places
	/// prefab 0.005 above the hit so it does not sit inside the surface; without a hit in dropMask
	/// nothing is created.
	/// </summary>
	public void Drop(Vector3 xzPosition)
	{
		xzPosition.y = 5.0f;
		RaycastHit hitInfo;
		if(Physics.Raycast(xzPosition, -Vector3.up, out hitInfo, Mathf.Infinity, dropMask))
		{
			xzPosition = hitInfo.point + Vector3.up * 0.005f;
			Instantiate(prefab, xzPosition, Quaternion.identity);
		}
	}
}
