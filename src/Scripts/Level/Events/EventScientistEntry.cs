/*
 * Plays the scientist's arrival. The UFOs glide from x 15 to x 0 on a Hermite curve while the cow
 * and cat show alarm and the monster briefly shows Lost. StartEvent polls the flag that
 * UFOMovingIn clears when the glide ends. If the cow is gone, the UFOs then fly out to the left.
 * EndEvent follows in both cases.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The monster comes face to face with the scientist
/// </summary>

public class EventScientistEntry : EventBase
{
	const float UFO_START_X = 15f;
	const float UFO_END_X = 0f;
	
	public GameObject[] ufo;
	
	public GameObject scientist;
	
	public GameObject cow;
	
	public GameObject cat;
	
	public float ufoSpeedMultiplier;
	
	public AudioClip scientistLaugh;
	
	private float myUfoProgress;
	
	private bool myIsUfoMovingIn;
	
	public override IEnumerator StartEvent ()
	{	
		myUfoProgress = 0f;
		myIsUfoMovingIn = true;
		StartCoroutine(UFOMovingIn());
		
		
		if (cow)
			cow.GetComponentInChildren<FriendEmoticon>().state = FriendEmoticon.State.Alert;
		if (cat)
			cat.GetComponentInChildren<FriendEmoticon>().state = FriendEmoticon.State.Alert;
		
		FriendEmoticon monster = GameObject.FindWithTag("Monster").GetComponentInChildren<FriendEmoticon>();
		monster.state = FriendEmoticon.State.Lost;
		
		yield return new WaitForSeconds(1f);
		
		monster.state = FriendEmoticon.State.None;
		
		// Checks once per frame until UFOMovingIn sets the flag to false.
		while (myIsUfoMovingIn)
		{
			yield return 0;
		}
		
		if (!cow)
		{
			yield return new WaitForSeconds(1f);
			
			foreach (GameObject ufoElement in ufo)
			{
				ufoElement.SendMessage("FlyOut", AerialEnemy.Dir.Left);
			}
		}
		
		EndEvent();
	}
	
	IEnumerator UFOMovingIn ()
	{
		while (myUfoProgress < 1f)
		{
			float x = Easing.Hermite(UFO_START_X, UFO_END_X, myUfoProgress);
			foreach (GameObject ufoElement in ufo)
			{
				Vector3 pos = ufoElement.transform.position;
				pos.x = x;
				ufoElement.transform.position = pos;
			}
			 
			// With ufoSpeedMultiplier 0.5 the glide takes about 2 s. The last position set uses a
			// progress below 1, so x may stop just short of 0.
			myUfoProgress += Timer.deltaTime*ufoSpeedMultiplier;
			yield return 0;
		}
		
		// The scientist is placed at the first UFO's final position, so ufo must contain at least
		// one element.
		scientist.transform.position = ufo[0].transform.position;
		
		if (scientist.audio.volume > 0)
		{
			scientist.audio.PlayOneShot(scientistLaugh);
		}
		
		myIsUfoMovingIn = false;
	}
}
