/*
 * Tracks the monster's energy: it drops from bullet hits and rises when blocks crash. Each change
 * publishes the energy as a fraction of the maximum. Update watches the value: at zero it takes
 * control away and announces game over once, and at or below the warning level it raises a danger
 * signal and repeats a warning sound.
 */
using UnityEngine;

[RequireComponent(typeof(Monster))]
public class MonsterEnergy : MonoBehaviour
{		
	public int maxEnergy = 100;
	public int energyPerBlock = 1;
	public int energyMovingPerSecond = 2;
	public int minEnergyBeforeWarning = 40;
	public bool infiniteEnergy;
	private Monster myMonster;
	private int myCurrentEnergy;
	private TimedAction myWarningTimer = new TimedAction(0.8f);
	private bool myShieldEffect;
	public AudioClip sfxHealthBar;
	
	public int currentEnergy
	{
		get { return myCurrentEnergy; }
		set 
		{
			if (!infiniteEnergy)
			{
				// Energy stays within 0 to maxEnergy. Infinite energy pins it at the maximum,
				// whatever value is written.
				myCurrentEnergy = Mathf.Clamp(value, 0, maxEnergy);
			}
			else
			{
				myCurrentEnergy = maxEnergy;
			}
		}
	}
	
	public float currentPercentage
	{
		// Multiplying by 1.0f avoids integer division, so 30 of 100 gives 0.3.
		get { return myCurrentEnergy * 1.0f / maxEnergy; }
	}
	
	public bool shieldEffect
	{
		set { myShieldEffect = value; }
	}
	
	void ApplyDamage(int damage)
	{
		// No damage is taken while shielded or while the monster is teleporting.
		if (myShieldEffect || (myMonster.state == Monster.State.Teleport))
		{
			return;
		}
		
		currentEnergy -= damage;		
		new MonsterEnergyUpdateMessage(currentPercentage);
	}
	
	void Awake()
	{
		myMonster = (Monster)(GetComponent(typeof(Monster)));
		
		myWarningTimer.active = false;
	}
	
	void OnEnable()
	{
		Messenger.Listen(typeof(BlockCrashedMessage), OnBlockCrashed);
	}
	
	void OnDisable()
	{
		Messenger.Remove(typeof(BlockCrashedMessage), OnBlockCrashed);
	}
	
	void OnTriggerEnter(Collider other)
	{						
		if (other.tag == "Bullet")
		{
			Bullet bullet = (Bullet)(other.GetComponent(typeof(Bullet)));			
			SendMessage("ApplyDamage", (int)bullet.damage);			
		}
	}
	
	void OnBlockCrashed(Message message)
	{
		BlockCrashedMessage m = (BlockCrashedMessage) message;
		// For example, three crashed blocks at one energy each add 3. Control is granted or
		// withdrawn to match the result.
		int energyToAdd = m.howMany * energyPerBlock;		
		currentEnergy += energyToAdd;
		
		myMonster.canControl = (currentEnergy > 0);
		new MonsterEnergyUpdateMessage(currentPercentage);
	}
	
	void Start()
	{
		currentEnergy = maxEnergy;
		myMonster.canControl = true;
	}
	
	void Update()
	{
		if (currentEnergy <= 0)
		{
			myMonster.canControl = false;
			new GameOverMessage();
			// Disabling stops Update, so GameOverMessage is sent only once.
			enabled = false;
		}
		
		if (!myWarningTimer.active)
		{
			// Hysteresis: the danger message fires once on entering the warning zone and once on
			// leaving it. The warning sound repeats while the timer is active.
			if (currentEnergy <= minEnergyBeforeWarning)
			{
				myWarningTimer.active = true;
				new MonsterInDangerMessage(true);
				
			}
		}
		else
		{
			
			if (currentEnergy > minEnergyBeforeWarning)
			{
				myWarningTimer.active = false;
				new MonsterInDangerMessage(false);
			}
		}
		
		// Play the warning sound
		if (myWarningTimer.Ready(Timer.deltaTime))
		{
			if (audio.volume > 0.0f)
			{
				audio.PlayOneShot(sfxHealthBar);
			}
		}
	}
}
