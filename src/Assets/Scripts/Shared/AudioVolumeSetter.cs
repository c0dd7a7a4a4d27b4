/*
 * Applies the saved volume settings to the scene's AudioSources: objects tagged Music get the
 * music volume, and all other sources get the sound-effect volume. Start applies both settings,
 * then applies them again one frame later, so sources that exist by then are covered too.
 * ToggleSound mutes through the global AudioListener, and ToggleMusic mutes through the
 * Music-tagged sources.
 */
using UnityEngine;
using System.Collections;

public class AudioVolumeSetter : MonoBehaviour {
	
	void Awake(){;
	}

	IEnumerator Start()
	{
		AudioVolumeSetter.SetAllVolumeSfx();
		AudioVolumeSetter.SetAllVolumeBgm();
		yield return 0;
		
		AudioVolumeSetter.SetAllVolumeSfx();
		AudioVolumeSetter.SetAllVolumeBgm();
	}	

	public static void SetAllVolumeSfx()
	{
		float volume = PlayerPrefsManager.VolumeSfx;
		
		Object[] aSources;

		aSources = FindObjectsOfType(typeof(AudioSource));
		
		foreach (AudioSource aSource in aSources)
		{
			if(!aSource.CompareTag("Music"))
			{
				aSource.volume = volume;
			}
		}
	}
	
	public static void SetAllVolumeBgm()
	{
		SetAllVolumeBgm(PlayerPrefsManager.VolumeBgm);
	}
	
	public static void SetAllVolumeBgm(float volume)
	{
		GameObject[] musicObjs;
		
		//music
		musicObjs = GameObject.FindGameObjectsWithTag("Music");

		foreach (GameObject musicObj in musicObjs)
		{
			AudioSource aSource = (AudioSource) musicObj.GetComponent(typeof(AudioSource));

			aSource.volume = volume;
		}
	}	
	
	public static void ToggleSound(bool turnOn){
		if(turnOn){
			// AudioListener.volume scales all audio globally and leaves each source's own volume
			// unchanged.
			AudioListener.volume = 1;
		}else{
			AudioListener.volume = 0;
		}
	}
	
	public static void ToggleMusic(bool turnOn){
		if(turnOn){
			SetAllVolumeBgm();
		}else{
			SetAllVolumeBgm(0);
		}
	}
}
