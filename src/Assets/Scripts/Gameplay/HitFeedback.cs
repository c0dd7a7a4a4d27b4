/*
 * Gives a monster visual and audio feedback when bullets touch it and when it takes damage. A
 * bullet trigger plays a hit sound chosen by bullet type and shows one of five pooled hit sprites
 * near the impact point. ApplyDamage tints the object through BlinkMaterialColor and plays either
 * a hurt sound or a fart. Update ends the blink when the 0.2 second flash timer fires, and re-arms
 * the hurt sound after hurtSoundDelay. Hurt sounds are therefore rate-limited, and repeated damage
 * during a blink does not restart it.
 */
using UnityEngine;

[RequireComponent(typeof(BlinkMaterialColor))]
public class HitFeedback : MonoBehaviour
{
	public PlaneSpriteAnimator hitFeedbackPrefab;

	public AudioClip[] sfxBulletHit = new AudioClip[3];
	public AudioClip sfxFireTruckHit;
	public AudioClip[] sfxMonsterHurt = new AudioClip[5];
	public AudioClip[] sfxMonsterFart = new AudioClip[6];
	public float sfxBulletHitVolume = 0.7f;
	public float hurtSoundDelay = 1f;

	public Color monsterHitColor;
	public GameObject fartParticles;
	public Vector3 fartOffset;
	public float fartFrequency;

	/// <summary>
	/// Pool filled in Start. At most five hit sprites can play at once; further hits show no sprite
	/// until one finishes.
	/// </summary>
	private PlaneSpriteAnimator[] myHitFeedbacks = new PlaneSpriteAnimator[5];		// icons displayed on hit

	private BlinkMaterialColor myBlinkMaterialColor;
	/// <summary>
	/// Stays inactive until ApplyDamage starts a blink, so Update does not end a blink that never
	/// began.
	/// </summary>
	private TimedAction myFlashTimer = new TimedAction(0.2f);
	private TimedAction myHurtSoundTimer;
	private bool myHurtSoundReady = true;

	// Awake
	//-------
	void Awake()
	{
		myBlinkMaterialColor = (BlinkMaterialColor)GetComponent(typeof(BlinkMaterialColor));
		myFlashTimer.active = false;
		// Built in Awake so it uses the delay value set in the inspector.
		myHurtSoundTimer = new TimedAction(hurtSoundDelay);
	}

	// Use this for initialization
	void Start()
	{
		for (int i=0 ; i<myHitFeedbacks.Length ; i++)
		{
			myHitFeedbacks[i] = (PlaneSpriteAnimator)Instantiate(hitFeedbackPrefab);
			// Pooled sprites stay hidden until a hit plays them.
			myHitFeedbacks[i].renderer.enabled = false;
		}
    }

	// on monster's collider
	//-----------------------
	void OnTriggerEnter(Collider other)
	{
		// if bullet
		if (other.tag == "Bullet")
		{
			Bullet otherBullet = (Bullet)other.GetComponent (typeof(Bullet));

			// play 'hit' sound
			int i;
			if (otherBullet.type == Bullet.Type.Dot)
			{
				i = Random.Range (0, sfxBulletHit.Length);
				// A volume of zero counts as muted, so no one-shot is played.
				if (audio.volume > 0)
					audio.PlayOneShot(sfxBulletHit[i], sfxBulletHitVolume);
			}
			else if (otherBullet.type == Bullet.Type.Water && audio.volume > 0)
			{
				audio.PlayOneShot(sfxFireTruckHit, sfxBulletHitVolume);
			}

			// sync with particle effects left / right offset
			float x = otherBullet.direction.x > 0 ? -0.1f : 0.1f;

			// random y offset
			float y = Random.Range (0f, 0.3f);
			// Example: a bullet moving right (direction.x > 0) places the sprite 0.1 to the left,
			// 0 to 0.3 up, and 0.3 back along -forward.
			Vector3 offset = otherBullet.transform.position + Vector3.right * x + Vector3.up * y - Vector3.forward * 0.3f;

			// Reuses the first idle sprite; if all five are busy, the loop ends without showing
			// anything.
			for (int j=0 ; j<myHitFeedbacks.Length ; j++)
			{
				// play an available hit feedback sprite
				if (!myHitFeedbacks[j].isActive)
				{
					myHitFeedbacks[j].Reset();
					myHitFeedbacks[j].transform.position = offset;
					myHitFeedbacks[j].renderer.enabled = true;
					myHitFeedbacks[j].Play();
					break;
				}
			}
		}
	}

	void ApplyDamage(int damage)
	{
		// start blinking
		if (!myBlinkMaterialColor.blink)
		{
			// The hit colour is set before the Blink message is sent. While a blink is running,
			// further damage neither restarts it nor extends the flash timer.
			myBlinkMaterialColor.blinkColor = monsterHitColor;
			SendMessage("Blink", true);
			myFlashTimer.active = true;
		}

		// play monster 'hurt' sound
		if (myHurtSoundReady)
		{
			float v = Random.value;
			// fartFrequency acts as a probability against Random.value: 0.2 gives a fart on about
			// one hurt sound in five, and values of 1 or more always fart.
			if (v <= fartFrequency)
			{
				Fart();
			} else
			{
				int i = Random.Range(0, sfxMonsterHurt.Length);
				if (audio.volume > 0)
					audio.PlayOneShot(sfxMonsterHurt[i]);
			}
			// Locks hurt sounds until Update sees the timer fire.
			myHurtSoundReady = false;
			myHurtSoundTimer.Reset(hurtSoundDelay);
		}
	}

	// Update is called once per frame
	void Update()
	{
		// stop blinking
		if (myFlashTimer.Ready(Timer.deltaTime))
		{
			myFlashTimer.active = false;
			SendMessage("Blink", false);
		}

		// allow the 'hurt' sound again
		if (!myHurtSoundReady && myHurtSoundTimer.Ready(Timer.deltaTime))
		{
			myHurtSoundReady = true;
		}
	}

	void Fart()
	{
		int i = Random.Range(0, sfxMonsterFart.Length);
		if (audio.volume > 0)
			audio.PlayOneShot(sfxMonsterFart[i]);
		// The particles are spawned at the offset position in world space, with no rotation and no
		// parent.
		Instantiate(fartParticles, transform.position + fartOffset, Quaternion.identity);
	}
}
