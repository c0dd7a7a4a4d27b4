using UnityEngine;
using System.Collections;

public class LevelTransition : CustomGUIComponent
{
	public Texture2D	backgroundImage;

	public GUIAnimatedSprite		loadingBox;
	public GUIAnimatedSprite		loadingBar;
	public GUIAnimatedSprite		twitterBird;
	public TextLabel				loadingBarText;
	public TextLabel				levelNumber;
	public TextLabel				levelHint;
	public string[]					triviaKeys;

	private string					myLevelText;
	private bool					myClicked;
	private bool					myLoadFinished;
	
	private Camera					myCamera;
	private float 					myLastProgressWidth;
	private float					myNextProgressWidth;
	private float					myLerpTime;
	private float					myLoadingBarMaxWidth;
	
	//-------------------------------------------------------------
	void Awake()
	{
		PlayerPrefsManager.Init();
	}

	//-------------------------------------------------------------
	IEnumerator Start()
	{
		//set stuff (before the first Update, which compares the bar with its full width)
		myLoadingBarMaxWidth = loadingBar.rect.width;
		loadingBar._rect.width = 0;
		//clean up any game
		yield return null;	//wait one frame to unload and cleanup
		if (BGM.Instance)
		{
			BGM.Instance.StopAndDestroy();
		}
		
		//prepare some data
		loadingBarText.text = Localization.GetTranslation("LOADING_LOADING");
		
		//organize the sprites
		loadingBox.rect = GUIManager.GetCenterRectForDimension(loadingBox.rect.width, loadingBox.rect.height);
		loadingBox._rect.y += loadingBox.rect.height;
		
		if (PlayerPrefsManager.CurrentEnv == 0)
		{
			levelNumber.text = Localization.GetTranslation("LOADING_PROLOGUE");
		}
		else
		{
			levelNumber.text = Localization.GetTranslation("LOADING_LEVEL") + " " + 
							   PlayerPrefsManager.CurrentEnv + "-" + PlayerPrefsManager.CurrentLevel; 
		}
		levelNumber.rect = GUIManager.GetCenterRectForDimension(levelNumber.rect.width, levelNumber.rect.height);
		levelNumber._rect.y = loadingBox.rect.y - levelNumber.rect.height;
		
		//pick a random hint text
		int i = Random.Range(0, triviaKeys.Length);
		// Random.Range with ints excludes the upper bound. An empty triviaKeys array throws here.
		levelHint.text = Localization.GetTranslation(triviaKeys[i]);
		
		twitterBird.rect = GUIManager.GetCenterRectForDimension(twitterBird.rect.width, twitterBird.rect.height);
		// The bird sits 25 units above the level number, which sits directly above the box.
		twitterBird._rect.y = levelNumber.rect.y - twitterBird.rect.height - 25;

		//show the whole thing, on layer 3
		GUIManager.Instance.Add(this, 3);
		GUIManager.Instance.Add(twitterBird, 3);
				
		//grab a camera to fade in/out the zone colors
		myCamera = Camera.main;
		
				
		//unload resources first before loading the next scene.
		//peculiarity: requires to be fired on frame0, but DestroyObjectImmediate must be fired on frame 1 or later
		//http://unity3d.com/support/documentation/ScriptReference/Resources.UnloadUnusedAssets.html
		yield return Resources.UnloadUnusedAssets();
		
		string currLevelName = PlayerPrefsManager.GetCurrLevelName();
		yield return new WaitForSeconds(1.5f);
		// The timer stays paused until Exit resumes it after the player clicks.
		Timer.pause = true;
		
		//begin loading
		Application.backgroundLoadingPriority = ThreadPriority.Normal;
		AsyncOperation ao = Application.LoadLevelAdditiveAsync(currLevelName);
		
		//must do this for now, since WWW progress is not fully supported in Unity (gah!) (this gets reset when the new scene is loaded)
		for(float t = 0; !ao.isDone; t = Mathf.Clamp(t + 0.5f * Time.deltaTime, 0f, 0.9f))
		{
			// Simulated progress: t grows by 0.5 per second and is capped at 0.9, so the bar never
			// passes 90% before the load is done. For example, after 1 s the target is half of the
			// full width.
			myNextProgressWidth = t * myLoadingBarMaxWidth;
			yield return null;
		}
		
		//once loaded, show the next button
		myNextProgressWidth = myLoadingBarMaxWidth;
		CleanUp();
	}

	public override void Draw()
	{
		GUI.DrawTexture(GUIX.fullScreenRect, backgroundImage);
		
    	loadingBox.Draw();
		// Inside the group, the bar and its text are positioned relative to loadingBox.
		GUI.BeginGroup(loadingBox.rect);
		loadingBar.Draw ();
		loadingBarText.Draw();
		GUI.EndGroup();
		levelNumber.Draw();
        levelHint.Draw();
	}
	
	//-------------------------------------------------------------
	private void CleanUp()
	{
		if (myCamera)
		{
			Destroy(myCamera.gameObject);
		}
		
		GameObject guiGameObject = GameObject.Find("GUI");
		if (guiGameObject)
		{
			CustomCursor.Instance.transform.parent = guiGameObject.transform;
		}
	}
	
	//-------------------------------------------------------------
	void Update()
	{
		//make sure Awake is done so that there IS an instance of this class...
		if (this == null)	{
			return;
		}
		
		if (myLastProgressWidth < myNextProgressWidth)	{
			// Each step toward a new target takes about one second of lerp time.
			loadingBar._rect.width = Mathf.Lerp(myLastProgressWidth, myNextProgressWidth, myLerpTime);
			myLerpTime += Time.deltaTime;
		}
		
		// Once the lerp runs a full second, snap to the target and restart the lerp from there.
		if (myLerpTime >= 1.0f)	{
			myLastProgressWidth = myLerpTime = myNextProgressWidth;
			loadingBar._rect.width = myNextProgressWidth;
			myLerpTime = 0;
		}
		
		// The bar reaches full width only after the load completes and the target is set to the
		// maximum, because the loop caps it at 0.9.
		if (!myLoadFinished && loadingBar._rect.width >= myLoadingBarMaxWidth)
		{
			myLoadFinished = true;
			loadingBarText.text = Localization.GetTranslation("LOADING_CLICK_TO_CONT");
		}
		
		//where we want to begin playing
		if (myLoadFinished && !myClicked && Input.GetMouseButtonDown(0))
		{
			StartCoroutine(Exit());
			// Stops later clicks from starting a second Exit.
			myClicked = true;
		}
	}
	
	//-------------------------------------------------------------
	IEnumerator Exit()
	{
		//fade out
		Camera.main.SendMessage("FadeOut", 1f);

		yield return new WaitForSeconds(1.5f);
	
		// These must match the layer-3 adds in Start, or stale components stay registered.
		GUIManager.Instance.Remove(this, 3);
		GUIManager.Instance.Remove(twitterBird, 3);
		Timer.pause = false;
		Destroy(gameObject);
	}
}
