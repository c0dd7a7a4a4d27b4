/*
 * On start, plays the heal sound if the audio source is audible, starts the effect timer, and
 * heals each target. Healing sets full HP when amountHealed is zero or less, and otherwise applies
 * negative damage. Healing particles are parented to each friend.
 */
using UnityEngine;

public class BoosterHealFriends : BoosterEffect
{
    public int amountHealed = 1;
    public AudioClip sfxBoosterHeal;
    public GameObject healingParticlesPrefab;

    public override void CleanUp ()
	{
		Destroy(gameObject);
	}

	void Awake()
	{
		text = Localization.GetTranslation("BOOSTER_NAME_HEALFRIENDS");
	}

	void Start()
	{
		if (audio.volume > 0.0f)
			audio.PlayOneShot(sfxBoosterHeal);
		
		StartTimer();
		
		foreach (Target target in targets) {
			// Every target must be a Friend, or the cast throws.
			Friend friend = (Friend)target;
			if (amountHealed <= 0) {
				friend.SetHPToFull();
			} else {
				friend.ApplyDamage(-amountHealed);
			}
			GameObject particles = (GameObject)Instantiate(healingParticlesPrefab, friend.transform.position, Quaternion.identity);
			particles.transform.parent = friend.transform;
		}
	}
}
