using UnityEngine;

//! Plays the hurt, attack and kill sounds of an enemy.
public class EnemySFX : MonoBehaviour
{
	//! Whether the attack sound should only be played once in a while.
	public bool lessNoisyForAttackSound;
	
	private Enemy myEnemy;
	private bool myKill;
	
	//! Sounds played when the enemy gets hurt.
	public AudioClip[] sfxHurt = new AudioClip[5];
	//! Sounds played when the enemy attacks.
	public AudioClip[] sfxAttack = new AudioClip[4];
	//! Sounds played when the enemy is killed.
	public AudioClip[] sfxKill = new AudioClip[5];
	
	//! Current hit points of the associated enemy.
	public float hitPoints
	{
		get
		{
			// The Enemy component is looked up once and then cached.
			if (!myEnemy)
			{
				myEnemy = (Enemy)GetComponent(typeof(Enemy));
			}
			
			return myEnemy.hitPoints;
		}
	}
	
	void ApplyDamage(int damage)
	{
		// Without hurt clips, the kill clips are skipped too, because this return comes first.
		if (sfxHurt.Length == 0)
		{
			return;
		}
		
		if (hitPoints > 0)
		{
			int randIdx = Random.Range(0, sfxHurt.Length);
			if (audio.volume > 0)
			{
				audio.PlayOneShot(sfxHurt[randIdx]);
			}
		}
		
		else if (sfxKill.Length > 0)
		{
			int randIdx = Random.Range(0, sfxKill.Length);
			if (sfxKill[randIdx] && audio.volume > 0)
			{
				audio.PlayOneShot(sfxKill[randIdx]);
			}
		}
	}
	
	void DidAttack()
	{
		if (sfxAttack.Length == 0)
		{
			return;
		}
		
		int randIdx = Random.Range(0, sfxAttack.Length);
		
		if (lessNoisyForAttackSound)
		{
			// Only play the attack sound now and then.
			float chance = Random.Range(0, 20);
			if (chance > 0)
			{
				return;
			}
		}
		
		if (audio.volume > 0)
		{
			audio.PlayOneShot(sfxAttack[randIdx]);
		}
	}
}
