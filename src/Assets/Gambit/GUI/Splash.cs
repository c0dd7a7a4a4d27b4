/*
 * Splash screen that centres the logo on GUI layer 1 and hides the cursor. It waits
 * howLongIHaveToWait seconds, fades the camera, waits for localization to finish loading, and then
 * loads the next scene based on StatisticsManager's IsOnKongregate flag.
 */
using UnityEngine;
using System.Collections;

public class Splash : CustomGUIComponent {
	public Texture2D gambitLogo;
	public float howLongIHaveToWait;
	
	private void Awake() {
		StatisticsManager.Instance.SetLoaderObjectName("Main Camera");
		StatisticsManager.Instance.Init();
	}
	
	private IEnumerator Start() {
		PlayerPrefsManager.Init();
		
		Screen.showCursor = false;
		
		GUIManager.Instance.Add(this, 1);
		Rect myRect = rect;
		// Centring example: a 1920-wide screen and a 600-wide logo give x = 960 - 300 = 660.
		myRect.x = GUIX.fullScreenRect.width/2 - rect.width/2;
		myRect.y = GUIX.fullScreenRect.height/2 - rect.height/2;
		this.rect = myRect;

		yield return new WaitForSeconds(howLongIHaveToWait);
		
		Camera.main.SendMessage("FadeOut", 1.0f);
		yield return new WaitForSeconds(1.5f);
		
		// Polled once per frame, so the scene change waits however long localization loading
		// takes.
		while (LocalizationLoader.Instance.isDone == false)
		{
			yield return 0;
		}
		
		if (!StatisticsManager.Instance.IsOnKongregate)
			Application.LoadLevel("KongregateLoader");
		else
			Application.LoadLevel("MainMenu");
	}
		
	public override void Draw() {
		GUI.DrawTexture(rect, gambitLogo);
	}
	
	private void OnKongregateAPILoaded(string userInfoString) {
		StatisticsManager.Instance.OnKongregateAPILoaded(userInfoString);
	}
}
