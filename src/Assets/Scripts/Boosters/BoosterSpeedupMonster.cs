/*
 * Speeds up the monster while any instance of this booster is active. A static counter shared by
 * all instances makes only the first to start apply the multiplier and spawn two foot trails. Only
 * the last to clean up reverses the speed and destroys those trails.
 */
using UnityEngine;

public class BoosterSpeedupMonster : BoosterEffect 
{
    //Use 0 for no change.
    public float speedMultiplier = 1.5f;
    public AudioClip sfxBoosterSpeed;
    public Transform footTrailPrefab;

    private Target myTarget;
    private bool myHaveWeSpeedup = false;
    private int myCount = 0;
	private GameObject[] myFeet;
	private GameObject myBody;
    /// <summary>
    /// Counts currently active instances across the whole class.
    /// </summary>
    protected static int counter = 0;
    
    public override void CleanUp ()
	{
		if (--counter == 0) {
			if (speedMultiplier != 0)
				myTarget.ApplySpeedChange(1f/speedMultiplier);
			if (myBody)
			{
				// Instantiated copies are named with "(Clone)", and the second trail also had "2"
				// appended in Start, so each trail is found by its own name.
				Transform trailToKill = myBody.transform.Find(footTrailPrefab.name + "(Clone)");
				if (trailToKill)
					Destroy(trailToKill.gameObject);
				Transform trailToKill2 = myBody.transform.Find(footTrailPrefab.name + "(Clone)2");
				if (trailToKill2)
					Destroy(trailToKill2.gameObject);
			}
		}
        Destroy(gameObject);
	}

    public static void ResetCounter()
    {
        // After this, the next instance to start applies the speed change again, whatever earlier
        // instances did.
        counter = 0;
    }

	void Awake()
	{
		text = Localization.GetTranslation("BOOSTER_NAME_SPEEDUP");
	}

	void Start()
	{
		if (audio.volume > 0.0f)
			audio.PlayOneShot(sfxBoosterSpeed);
		
		StartTimer();
		
		// Only the first target is used.
		myTarget = targets[0];
		myFeet = GameObject.FindGameObjectsWithTag("MonsterFoot");
		myBody = GameObject.FindGameObjectWithTag("MonsterCore");
		if (counter == 0 && speedMultiplier != 0) {
			myTarget.ApplySpeedChange(speedMultiplier);

			// Trails need at least two feet; with fewer, speed still changes but no trails appear.
			if (myFeet != null && myFeet.Length >= 2) {
				Transform footTrail = (Transform)Instantiate(footTrailPrefab, myFeet[0].transform.position, Quaternion.identity);
				Transform footTrail2 = (Transform)Instantiate(footTrailPrefab, myFeet[1].transform.position, Quaternion.identity);
				footTrail2.name = footTrail2.name + "2";
				footTrail.parent = myBody.transform;
				footTrail2.parent = myBody.transform;
			}
		}
		counter++;
	}
}
