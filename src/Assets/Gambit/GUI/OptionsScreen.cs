/*
 * Draws the volume sliders and applies their values live. Start snapshots the stored volumes and
 * the fullscreen flag for RevertSettings and caches the audio sources once. Draw records the
 * volumes before its sliders write new ones into PlayerPrefsManager, and the next Update compares
 * the two. When they differ, it pushes the new volume to every "Music"-tagged object or to every
 * other cached source. Sources created after Start are not adjusted.
 */
using UnityEngine;

public class OptionsScreen : CustomGUIComponent {
	public Texture2D background;
	public Texture2D slider;
	public GUIStyle titleStyle, normalStyle, smallStyle;
	public GUIStyle musicSliderStyle, sfxSliderStyle;
	public GUIStyle musicThumbStyle, sfxThumbStyle;
	public Rect musicSliderRect, sfxSliderRect, musicSliderInvisibleRect, sfxSliderInvisibleRect;
	
	public Rect titleRect, musicRect, sfxRect, fullscreenRect;
	
	private float myInitialBgmVolume, myInitialSfxVolume;
	private int myInitialIsFullScreen;
	
	private float myPrevMusicValue, myPrevSfxValue;
	
	private GameObject[] myBgmList;
	private Object[] mySfxList;
	
	private void Start() {
		PlayerPrefsManager.Init();
		// The stored fullscreen flag is taken from the current screen state before it is
		// snapshotted, so reverting restores the mode the screen actually had.
		PlayerPrefsManager.IsFullScreen = Screen.fullScreen ? 1 : 0;
		myInitialBgmVolume = PlayerPrefsManager.VolumeBgm;
		myInitialSfxVolume = PlayerPrefsManager.VolumeSfx;
		myInitialIsFullScreen = PlayerPrefsManager.IsFullScreen;
		
		myBgmList = GameObject.FindGameObjectsWithTag("Music");
		mySfxList = FindObjectsOfType(typeof(AudioSource));
	}
	
	private void Update() {
		if (myPrevMusicValue != PlayerPrefsManager.VolumeBgm)
		{
			foreach (GameObject g in myBgmList)
			{
				AudioSource temp = (AudioSource)g.GetComponent(typeof(AudioSource));
				
				temp.volume = PlayerPrefsManager.VolumeBgm;
			}
		}
		
		if (myPrevSfxValue != PlayerPrefsManager.VolumeSfx)
		{
			foreach (AudioSource a in mySfxList)
			{
				if (!a.CompareTag("Music"))
				{
					a.volume = PlayerPrefsManager.VolumeSfx;
				}
			}
			
			// While the mouse is held and the effects volume is changing, this component's own
			// clip plays as a preview. It is stopped on mouse release.
			if (Input.GetMouseButton(0) && !audio.isPlaying)
			{
				audio.Play();
			}
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			audio.Stop();
		}
	}
	

	/// <summary>
	/// Uses a fixed 1920x1200 rectangle for the background and label group. The sliders sit on
	/// separate invisible rectangles over the drawn slider textures, so only the thumb styles are
	/// seen.
	/// </summary>
	public override void Draw() {
		Rect screenRect = new Rect(0, 0, 1920, 1200);
		
		GUI.DrawTexture(screenRect, background);
		GUI.DrawTexture(musicSliderRect, slider);
		GUI.DrawTexture(sfxSliderRect, slider);
		
		GUI.BeginGroup(screenRect);
		GUI.Label(titleRect, Localization.GetTranslation("MENU_OPTION_TITLE"), titleStyle);
		GUI.Label(musicRect, Localization.GetTranslation("MENU_OPTION_MUSIC"), normalStyle);
		GUI.Label(sfxRect, Localization.GetTranslation("MENU_OPTION_SOUNDFX"), normalStyle);
		GUI.EndGroup();
		
		// Must come before the sliders so that Update can detect a change made in this pass.
		myPrevMusicValue = PlayerPrefsManager.VolumeBgm;
		myPrevSfxValue = PlayerPrefsManager.VolumeSfx;
		PlayerPrefsManager.VolumeBgm = GUI.HorizontalSlider(musicSliderInvisibleRect, PlayerPrefsManager.VolumeBgm, 0.0f, 1.0f, musicSliderStyle, musicThumbStyle);
		PlayerPrefsManager.VolumeSfx = GUI.HorizontalSlider(sfxSliderInvisibleRect, PlayerPrefsManager.VolumeSfx, 0.0f, 1.0f, sfxSliderStyle, sfxThumbStyle);
	}
	
	public void RevertSettings() {
		PlayerPrefsManager.VolumeBgm = myInitialBgmVolume;
		PlayerPrefsManager.VolumeSfx = myInitialSfxVolume;
		PlayerPrefsManager.IsFullScreen = myInitialIsFullScreen;
		// Only the fullscreen mode is applied to the screen directly; the restored volumes reach
		// the audio sources through Update's comparison.
		Screen.fullScreen = PlayerPrefsManager.IsFullScreen == 1 ? true : false;
	}
	
	public void ApplySettings() {
		PlayerPrefsManager.SaveToPlayerPrefs();
	}
}
