/*
 * Shows a loading screen while waiting for the portal sign-in, then fades out and loads the main
 * menu. Awake sets up the statistics manager; Start polls it for sign-in until signInTimeOut and
 * then shows success or a message asking for a click.
 */
using UnityEngine;
using System.Collections;

public class KongregateLoader : CustomGUIComponent {
	
	public Texture2D backgroundImage;
	public GUIAnimatedSprite twitterBird;
	public TextLabel textInfo;
	public float signInTimeOut = 30.0f;
	
	void Awake()
	{
		// In the editor the sign-in is bypassed by loading the main menu straight away.
		if (Application.isEditor){
			Application.LoadLevel("MainMenu");
		}
		
		StatisticsManager.Instance.SetLoaderObjectName("Kongregate Loader");
		StatisticsManager.Instance.Init();
	}
	
	IEnumerator Start () {
		
		if (BGM.Instance)
		{
			BGM.Instance.StopAndDestroy();
		}
		
		textInfo.text = "Signing in to Kongregate...";
		
		// Centers the animated sprite on screen and then raises it 100 pixels above center.
		twitterBird.rect = GUIManager.GetCenterRectForDimension(twitterBird.rect.width, twitterBird.rect.height);
		twitterBird._rect.y -= 100.0f;
		
		GUIManager.Instance.Add(this, 3);
		GUIManager.Instance.Add(twitterBird, 3);
		
		Camera.main.SendMessage("FadeIn", 1.0f);
		
		yield return new WaitForSeconds(1.5f);
		
		// Polls every 0.5 seconds, so a 30 second timeout allows 60 checks.
		float currTimeout = 0.0f;
		while (!StatisticsManager.Instance.IsOnKongregate
					&& currTimeout < signInTimeOut)
		{
			yield return new WaitForSeconds(0.5f);	
			currTimeout += 0.5f;			
		}
		
		if (currTimeout >= signInTimeOut)
		{
			textInfo.text = "Kongregate sign in timed out.\nRefresh your browser or\nclick anywhere to continue playing\nwithout being signed in.";
			// After a timeout the coroutine waits, frame by frame, until the left mouse button is
			// held.
			while (!Input.GetMouseButton(0))
			{
				yield return 0;
			}
		}
		else
		{
			textInfo.text = "Success!";
		}
		
		Camera.main.SendMessage("FadeOut",1.0f);
		yield return new WaitForSeconds(1.5f);	

		Application.LoadLevel("MainMenu");
	}
	
	public override void Draw()
	{
		GUI.DrawTexture(GUIX.fullScreenRect, backgroundImage);
		textInfo.Draw();
	}
	
	void Update()
	{
		if (this == null){
			//currently in async loading job.
			return;
		}
	}
	
	void OnKongregateAPILoaded(string userInfoString)
	{
		// Passes the user info string straight to the statistics manager.
		StatisticsManager.Instance.OnKongregateAPILoaded(userInfoString);
	}
}
