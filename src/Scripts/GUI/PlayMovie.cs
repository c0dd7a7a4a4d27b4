/*
 * Plays an intro movie and its audio in the order set by the sign of musicDelay, waits until both
 * finish or the player skips, then loads nextLevelName.
 */
using System.Collections;
using UnityEngine;

public class PlayMovie : MonoBehaviour
{
	public GUIMovie movie;
	public float musicDelay;
	public string nextLevelName;

	public bool allowSkipping = false; //true if this is not the intro movie
	
	bool mySkip = false;

	private IEnumerator Start()
	{
		PlayerPrefsManager.Init();
		if (PlayerPrefsManager.replayIntroMovie)
		{
			PlayerPrefsManager.replayIntroMovie = false;
			allowSkipping = true;
		}
		
		if (BGM.Instance)
		{
			BGM.Instance.StopAndDestroy();
		}
		
		// Zero or positive starts the movie first and the audio musicDelay seconds later;
		// negative, e.g. −2, starts the audio and the movie 2 seconds later.
		if (musicDelay >= 0.0f)
		{
			movie.Play();
			yield return 0;
			GUIManager.Instance.Add(movie, 0);
			
			if (audio)
			{
				yield return new WaitForSeconds(musicDelay);
				audio.Play();
			}
		}
		else
		{
			if (audio)
			{
				audio.Play();
				yield return new WaitForSeconds(-musicDelay);
			}
			movie.Play();
			yield return 0;
			GUIManager.Instance.Add(movie, 0);
		}
		
		yield return 0;

		// Loops while either the movie or the audio is still playing, unless a skip has been
		// requested.
		while ((movie.IsPlaying() || (audio && audio.isPlaying)) && !mySkip)
		{
			yield return 0;
		}

		
		Application.LoadLevel(nextLevelName);
	}
	
	void Update()
	{
		if (allowSkipping && !mySkip)
		{
			// Escape or a left click requests a skip, but only when skipping is allowed.
			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(0))
			{
				mySkip = true;
			}
		}
	}
}
