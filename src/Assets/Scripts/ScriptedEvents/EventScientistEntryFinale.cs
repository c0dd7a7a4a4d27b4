/*
 * When an AllFriendsSavedMessage arrives and the ending has not been seen yet, this event wakes
 * the scientist and slides the UFOs in from the right. It places the scientist at the first UFO,
 * then flies the UFOs out and switches the enemy spawners. StartEvent and UFOMovingIn run as
 * separate coroutines that share myUfoProgress and myIsUfoMovingIn. StartEvent polls the flag,
 * which UFOMovingIn clears only after its easing reaches 1.
 */
using UnityEngine;
using System.Collections;

public class EventScientistEntryFinale : EventBase
{
	private const float UFO_START_X = 15f;
	private const float UFO_END_X = 0f;

	public GameObject[] ufo;
	public GameObject scientist;
	public float ufoSpeedMultiplier;
	public AudioClip scientistLaugh;

	private float myUfoProgress;
	private bool myIsUfoMovingIn;

	private void OnEnable ()
	{
		Messenger.Listen (typeof(AllFriendsSavedMessage), OnAllFriendsSaved);
	}
	
	void OnDisable ()
	{
		Messenger.Remove (typeof(AllFriendsSavedMessage), OnAllFriendsSaved);
	}

	private void OnAllFriendsSaved (Message message)
	{
		if(!PlayerPrefsManager.HasSeenEnding())
		{
			StartCoroutine(StartEvent());
			scientist.SendMessage("Wake", scientist.transform.position);
		}
	}
	
	public override IEnumerator StartEvent ()
	{
		myUfoProgress = 0f;
		myIsUfoMovingIn = true;
		StartCoroutine (UFOMovingIn ());
		yield return new WaitForSeconds (1f);
		// Waits frame by frame until UFOMovingIn has finished and cleared the flag.
		while (myIsUfoMovingIn) {
			yield return 0;
		}
		yield return new WaitForSeconds (1f);

		// fly them all away!
		foreach(GameObject ufoObject in ufo)
		{
			ufoObject.SendMessage("FlyOut", AerialEnemy.Dir.Left);
		}
		GameObject[] go = GameObject.FindGameObjectsWithTag("EnemySpawner");
		foreach(GameObject g in go)
		{
			EnemySpawnPoint spt = g.GetComponent<EnemySpawnPoint>();
			// Granny and chicken spawners are switched off and every other spawner is switched on,
			// so the enemy mix changes for the finale.
			if(spt.enemyType == Enemy.Type.City_Granny || spt.enemyType == Enemy.Type.Town_Chicken)
				spt.enabled = false;
			else
				spt.enabled = true;
		}
		EndEvent ();
	}
	
	private IEnumerator UFOMovingIn ()
	{
		while (myUfoProgress < 1f) {
			float ufoX = Easing.Hermite(UFO_START_X, UFO_END_X, myUfoProgress);
			foreach(GameObject ufoObject in ufo)
			{
				Vector3 newPos = ufoObject.transform.position;
				newPos.x = ufoX;
				ufoObject.transform.position = newPos;
			}
			// Progress grows by frame time times the multiplier, so a multiplier of 0.5 takes
			// about two seconds. The last eased x is computed from a value just under 1, so the
			// UFOs may stop slightly short of 0.
			myUfoProgress += Timer.deltaTime * ufoSpeedMultiplier;
			yield return 0;
		}
		// Needs ufo to hold at least one object, since the scientist is placed at the first UFO.
		scientist.transform.position = ufo [0].transform.position;
		if (scientist.audio.volume > 0f) {
			scientist.audio.PlayOneShot (scientistLaugh);
		}
		myIsUfoMovingIn = false;
	}
}
