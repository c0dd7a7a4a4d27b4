using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenu : CustomGUIComponent
{
	private enum Popup
	{
		None,
		SkipTutorial,
		ConfirmDelete,
		ConfirmQuit
	}
	
	private const float PROFILE_BOX_Y_0 = -900;
	private const float PROFILE_BOX_Y_1 = 100;
	private const float PROFILE_BOX_Y_2 = 1400;
	
	public Texture2D				backgroundImage;
	public GUIAnimatedSprite		title;
	public GUIAnimatedSprite		clouds;
	
	//for '(0)', '(2)' profile only
	public ImageButton				buttonContinue;
	public ImageButton				buttonNewGame;
	
	//for (0)
	public ImageButton				buttonOptions;
	public ImageButton				buttonPlayIntro;
	public ImageButton				buttonCredits;
	public ImageButton				buttonQuit;
	
	//for (2)
	public GUIAnimatedSprite		welcomeBackBox;
	public GUIAnimatedSprite		monsterSprite;
	public ImageButton				buttonChange;
	
	//separate
	public ProfileBox				profileBox;
	public ImageButton				buttonProfileTxtBase;
	public ErrorPopup				errorPopup;
	public ChoicePopup				choicePopup;
	
	//welcome back
	public TextLabel				txtWelcomeBack;
	public TextLabel				txtName;
	
	//clouds moving control
	public float					cloudsMovingSpeed;
	
	//bgm
	public AudioSource				bgmMainMenu;
	public AudioClip				sfxTitle;

	public GameObject[]				stageBackgrounds;
	public Material[]				skyboxes;
	public Material					spaceGroundMat;
	public Material					spaceFrontMat;

	private List<ImageButton>		myButtonProfileTxt;
	private int						myMaxSaveSlots = 8;
    private int                     mySelectedProfile;
	private Popup					myChoicePopupType;
	
	//-------------------------------------------------------------
	void Awake()
	{		
		Messenger.Listen(typeof(ButtonClickedMessage), new Messenger.ReceiveMessageDelegate(OnButtonClicked));
		Messenger.Listen(typeof(EnemySpawnedMessage), new Messenger.ReceiveMessageDelegate(OnEnemySpawned));
	}
	
	void OnDisable()
	{
		Messenger.Remove(typeof(ButtonClickedMessage), new Messenger.ReceiveMessageDelegate(OnButtonClicked));
		Messenger.Remove(typeof(EnemySpawnedMessage), new Messenger.ReceiveMessageDelegate(OnEnemySpawned));
	}
	
	//-------------------------------------------------------------
	void OnEnemySpawned(Message message)
	{
		EnemySpawnedMessage m = (EnemySpawnedMessage)message;
		m.enemy.dropsToken = false;
		m.enemy.visible = false;
		
		//prevent main menu enemies from hiding behind the buttons on the gui
		HPBarMouseSensor mouseSensor = m.enemy.GetComponentInChildren<HPBarMouseSensor>();
		if (mouseSensor)
		{
			mouseSensor.hpBar = null;
		}
	}
	
	//-------------------------------------------------------------
	void OnButtonClicked(Message message)
	{
		if (choicePopup.IsAnimating() || errorPopup.IsAnimating() || profileBox.IsAnimating())	{
			return;
		}
		
        ButtonClickedMessage m = (ButtonClickedMessage)message;
		switch(myChoicePopupType)
		{
			case Popup.None:
				break;
			
			case Popup.SkipTutorial:
		        if (m.source == choicePopup.buttonYes)	{
					PlayerPrefsManager.skipTutorial = true;
					Application.LoadLevel("EnterName");
					return;
				}
				else if (m.source == choicePopup.buttonNo)	{
					PlayerPrefsManager.skipTutorial = false;
					Application.LoadLevel("EnterName");
					return;
				}
				break;
				
			case Popup.ConfirmDelete:
				if (m.source == choicePopup.buttonYes)	{
					mySelectedProfile = 1;
					Application.LoadLevel("EnterName");
					return;
				}
				else if (m.source == choicePopup.buttonNo)	{
					StartCoroutine(RemoveChoicePopup());
					return;
				}
				break;
				
			case Popup.ConfirmQuit:
				if (m.source == choicePopup.buttonYes)	{
					Application.Quit();
					return;
				}
				else if (m.source == choicePopup.buttonNo)	{
					StartCoroutine(RemoveChoicePopup());
					return;
				}
				break;
		}
		
		if (m.source == buttonPlayIntro)
		{
			PlayerPrefsManager.replayIntroMovie = true;
			Application.LoadLevel("IntroMovie");
		}
		else if (m.source == buttonNewGame && !PlayerPrefsManager.HasSeenTutorial())
		{
			//no save files, or stop hitting new game to kill off everything
			PlayerPrefsManager.skipTutorial = false;
			Application.LoadLevel("EnterName");
		}
		else if (m.source == buttonNewGame && PlayerPrefsManager.PlayerCount > 0)
		{
			ShowChoicePopup(Localization.GetTranslation("MENU_MAIN_NEW_GAME_DELETE"), Popup.ConfirmDelete);
		}
		else if (m.source == buttonNewGame && PlayerPrefsManager.HasSeenTutorial())
		{
			//don't ask if they don't have any save files
			Application.LoadLevel("EnterName");
		}
		else if (m.source == buttonContinue)
		{
			if (!BGM.Instance.isPlaying)	{
				BGM.Instance.Play();
			}
			
			Application.LoadLevel(PlayerPrefsManager.GetCurrLvlSelectionName());
		}
		else if (m.source == buttonOptions)
		{
			Application.LoadLevel("Options");
		}
        else if (m.source == buttonCredits)
        {
            Application.LoadLevel("Credits");
        }
        else if (m.source == buttonQuit)
        {
			ShowChoicePopup(Localization.GetTranslation("MENU_MAIN_QUIT"), Popup.ConfirmQuit);
        }
        else if (m.source == buttonChange)
        {
            ShowProfileBox();
        }
        else if (m.source == errorPopup.buttonOk)
        {
			StartCoroutine(HideNotificationBox());
        }
        else if (m.source == profileBox.buttonLoad)
        {
			PlayerPrefsManager.PlayerIndex = mySelectedProfile;
			Application.LoadLevel("MainMenu");
        }
        else if (m.source == profileBox.buttonDelete)
        {
			PlayerPrefsManager.DeleteFromPlayerPrefs(mySelectedProfile);
			Application.LoadLevel("MainMenu");
        }
        else if (m.source == profileBox.buttonCancel)
        {
			StartCoroutine(HideProfileBox());
        }
        else if (myButtonProfileTxt != null && myButtonProfileTxt.Contains(m.source as ImageButton))
        {
			mySelectedProfile = myButtonProfileTxt.IndexOf((ImageButton)m.source) + 1;
			foreach (ImageButton b in myButtonProfileTxt)
			{
				b.clicked = b == m.source;
				b.textStyle.normal.textColor = b.clicked ? buttonProfileTxtBase.textStyle.hover.textColor : buttonProfileTxtBase.textStyle.normal.textColor;
			}
        }
    }

	//-------------------------------------------------------------
	IEnumerator Start()
	{
		BGM.Instance.Stop();
		yield return null;
		
		//placeholders and sample enemies
		GameObject characterBg = ((GameObject)Instantiate(stageBackgrounds[PlayerPrefsManager.CurrentEnv - 1], Vector3.zero, Quaternion.identity)).transform.Find("Background1").gameObject;
		characterBg.transform.position = Vector3.zero;
		characterBg.transform.rotation = Quaternion.identity;
		
		SetFogControl[] fogControls = (SetFogControl[])FindObjectsOfType(typeof(SetFogControl));
		foreach (SetFogControl fogControl in fogControls)	{
			fogControl.setFogColor = RenderSettings.fogColor;
			fogControl.setFogDensity = RenderSettings.fogDensity;
		}
		
		SetSkyboxControl[] skyboxControls = (SetSkyboxControl[])FindObjectsOfType(typeof(SetSkyboxControl));
		foreach (SetSkyboxControl skyboxControl in skyboxControls)	{
			skyboxControl.skybox = skyboxes[PlayerPrefsManager.CurrentEnv - 1];
		}
		
		if (PlayerPrefsManager.CurrentEnv == 7)	{
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stage7Grid");
			foreach (GameObject obj in objects)	{
				obj.renderer.material = spaceGroundMat;
			}
			
			MeshRenderer[] renderers = GameObject.Find("ShipFire").GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer renderer in renderers)    {
			    renderer.material = spaceFrontMat;
			}
		}
		
		int selectedProfile = PlayerPrefsManager.PlayerIndex;
		
		int monsterType = UnityEngine.Random.Range(0, 3);
		switch (monsterType)
		{
		case 0:
			monsterSprite.packedSpritesSheet = Resources.Load("Textures/Maps/stage1_world1") as Texture2D;
			break;
		case 1:
			monsterSprite.packedSpritesSheet = Resources.Load("Textures/Maps/stage4_world1") as Texture2D;
			break;
		case 2:
			monsterSprite.packedSpritesSheet = Resources.Load("Textures/Maps/stage8_world1") as Texture2D;
			break;
		}
		
		//get offscreen
		buttonContinue._rect.x -= buttonContinue.rect.width;
		buttonContinue._rect.y = GUIManager.BASE_Y + buttonContinue._rect.height;
		buttonNewGame._rect.x -= buttonNewGame.rect.width;
		buttonNewGame._rect.y = GUIManager.BASE_Y + buttonNewGame._rect.height;
		
		//movin on
		if (PlayerPrefsManager.PlayerCount == 0)
		{
			//this is going to be cancelled out by any other animation
			GUIManager.Instance.Add(this, 0);
			
			//0
			GUIManager.Instance.Add(title, 0);
			GUIManager.Instance.Add(buttonNewGame, 0);
			GUIManager.Instance.Add(buttonOptions, 0);
			GUIManager.Instance.Add(buttonCredits, 0);
			GUIManager.Instance.Add(buttonQuit, 0);
			GUIManager.Instance.Add(buttonPlayIntro, 0);
			
		#if UNITY_WEBPLAYER || UNITY_STANDALONE
			if (Application.platform == RuntimePlatform.WindowsWebPlayer ||
				Application.platform == RuntimePlatform.WindowsPlayer ||
				Application.platform == RuntimePlatform.OSXPlayer || 
				Application.platform == RuntimePlatform.OSXWebPlayer ||
				Application.platform == RuntimePlatform.LinuxPlayer)
			{
				//transfer controls to web player controls
				ImageButton button = buttonQuit;
				GUIHelpers.Move(button, new Vector2(button.rect.x, button.rect.y - button.rect.height * 1.3f), 1.0f, 0.2f);

				buttonQuit.enabled = true;
				buttonQuit.isLocking = true;
				buttonPlayIntro.rect = buttonQuit.rect;
			}
		#else
			//not enough space
			StartCoroutine(GUIHelpers.Move(buttonCredits.gameObject, new Vector2(buttonCredits.rect.x, buttonOptions.rect.y)));
		#endif
		}
		//on start, inputPlayerName, profileBox
		else if (Application.loadedLevelName == "MainMenu")
		{
			myButtonProfileTxt = new List<ImageButton>();
			for(int i = 0; i < myMaxSaveSlots; ++i)
			{
					//clone the text button
				ImageButton b = gameObject.AddComponent<ImageButton>().Copy(buttonProfileTxtBase);
				
					//offscreen
				Rect tmp = b._rect;
				tmp.x = 900;
				tmp.y += i * 50f;
				b.rect = tmp;	
				
					//get the name while we're at it
				if (!PlayerPrefsManager.PlayerExists(i+1))
				{
					b.text = Localization.GetTranslation("MENU_PROFILE_EMPTY");
					b.textStyle.normal.textColor = buttonProfileTxtBase.textStyle.normal.textColor;
					b.isLocked = true;
				}
				else
				{
					b.text = PlayerPrefsManager.GetPlayerName(i+1);
					b.textStyle.normal.textColor = buttonProfileTxtBase.textStyle.normal.textColor;
					b.clicked = false;
					
					if (selectedProfile == (i+1))
					{
						b.textStyle.normal.textColor = buttonProfileTxtBase.textStyle.hover.textColor;
						b.clicked = true;
					}
				}

				myButtonProfileTxt.Add(b);
				profileBox.AddComponent(b);
			}
			
			//2

			//movin on
			Transform playerTrans = PlayerPrefsManager.PlayerPrefab.transform;
			
			
			playerTrans.position = new Vector3(150, 30, 0);
			playerTrans.rotation = Quaternion.identity;
			playerTrans.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			
			//off camera
			GUIManager.Instance.Add(this, 2);
			GUIManager.Instance.Add(title, 2);
			GUIManager.Instance.Add(buttonContinue, 2);
			GUIManager.Instance.Add(buttonNewGame, 2);
			
			//welcome
			GUIManager.Instance.Add(welcomeBackBox, 2);
			GUIManager.Instance.Add(monsterSprite, 2);
			GUIManager.Instance.Add(buttonChange, 2);
			txtName.text = PlayerPrefsManager.Name;
			GUIManager.Instance.Add(txtWelcomeBack, 2);
			GUIManager.Instance.Add(txtName, 2);

			//localization for a player
			if (string.IsNullOrEmpty(PlayerPrefsManager.GetPlayerLanguage()))	{
				PlayerPrefsManager.SetPlayerLanguage(Localization.main);
			}
			else	{
				Localization.main = PlayerPrefsManager.GetPlayerLanguage();
			}
			
		}
		//MainMenu/Options/
		else
		{
			//this is going to be cancelled out by any other animation
			GUIManager.Instance.Add(this, 0);
			
			//0
			GUIManager.Instance.SetLayerEnabled(0, false);
			GUIManager.Instance.Add(title, 0);
			GUIManager.Instance.Add(buttonContinue, 0);
			GUIManager.Instance.Add(buttonNewGame, 0);
			GUIManager.Instance.Add(buttonOptions, 0);
			GUIManager.Instance.Add(buttonCredits, 0);
			GUIManager.Instance.Add(buttonQuit, 0);
			GUIManager.Instance.Add(buttonPlayIntro, 0);
			
			myButtonProfileTxt = new List<ImageButton>();
			for(int i = 0; i < myMaxSaveSlots; ++i)
			{
					//clone the text button
				ImageButton b = gameObject.AddComponent<ImageButton>().Copy(buttonProfileTxtBase);
				
					//offscreen
				Rect tmp = b._rect;
				tmp.x = 900;
				tmp.y += i * 50f;
				b.rect = tmp;	
				
					//get the name while we're at it
				if (!PlayerPrefsManager.PlayerExists(i+1))
				{
					b.text = Localization.GetTranslation("MENU_PROFILE_EMPTY");
					b.textStyle.normal.textColor = buttonProfileTxtBase.textStyle.normal.textColor;
					b.isLocked = true;
				}
				else
				{
					b.text = PlayerPrefsManager.GetPlayerName(i+1);
					b.textStyle.normal.textColor = buttonProfileTxtBase.textStyle.normal.textColor;
					b.clicked = false;
					
					if (selectedProfile == (i+1))
					{
						b.textStyle.normal.textColor = buttonProfileTxtBase.textStyle.hover.textColor;
						b.clicked = true;
					}
				}
			
				myButtonProfileTxt.Add(b);
			}
			
		#if UNITY_WEBPLAYER || UNITY_STANDALONE
			if (Application.platform == RuntimePlatform.WindowsWebPlayer ||
				Application.platform == RuntimePlatform.WindowsPlayer ||
				Application.platform == RuntimePlatform.OSXPlayer || 
				Application.platform == RuntimePlatform.OSXWebPlayer ||
				Application.platform == RuntimePlatform.LinuxPlayer)
			{
				//transfer controls to web player controls
				ImageButton button = buttonQuit;
				GUIHelpers.Move(button, new Vector2(button.rect.x, button.rect.y - button.rect.height * 1.3f), 1.0f, 0.2f);
				
				buttonQuit.enabled = true;
				buttonQuit.isLocking = true;
				buttonPlayIntro.rect = buttonQuit.rect;
			}
		#else
				//remove quit stuff on IOS
				StartCoroutine(GUIHelpers.Move(buttonCredits.gameObject, new Vector2(buttonCredits.rect.x, buttonOptions.rect.y)));
		#endif
		}
		
		InitLocalizedText();
		
		if (sfxTitle != null)	{
			bgmMainMenu.clip = sfxTitle;
		}
		StartCoroutine(GUIHelpers.FadeMusic(bgmMainMenu, 0.0f, 0.5f, true));
    }
	
	//-------------------------------------------------------------
	private void ShowProfileBox()
	{
		//show the lower layer ui too
		GUIManager.Instance.SetLayerEnabled(1, false);
		GUIManager.Instance.Add(profileBox, 2);
		
        mySelectedProfile = PlayerPrefsManager.PlayerIndex;
		
		for(int i = 0; i < myMaxSaveSlots; ++i)
		{
				//get the name while we're at it
			if (!PlayerPrefsManager.PlayerExists(i+1))
			{
				myButtonProfileTxt[i].text = Localization.GetTranslation("MENU_PROFILE_EMPTY");
				myButtonProfileTxt[i].textStyle.normal.textColor = buttonProfileTxtBase.textStyle.normal.textColor;
				myButtonProfileTxt[i].isLocked = true;
			}
			else
			{
				myButtonProfileTxt[i].text = PlayerPrefsManager.GetPlayerName(i + 1);
				myButtonProfileTxt[i].textStyle.normal.textColor = buttonProfileTxtBase.textStyle.normal.textColor;
				myButtonProfileTxt[i].clicked = false;
				
				if (mySelectedProfile == (i + 1))
				{
					myButtonProfileTxt[i].textStyle.normal.textColor = buttonProfileTxtBase.textStyle.hover.textColor;
					myButtonProfileTxt[i].clicked = true;
				}
			}
		}
		
		Rect tmp = profileBox.rect;
		tmp.y = PROFILE_BOX_Y_0;
		profileBox.rect = tmp;
		
		Vector2 newPos = new Vector2(profileBox.rect.x, PROFILE_BOX_Y_1);
		profileBox.SendMessage("Move", newPos);
	}

	IEnumerator HideProfileBox()
	{
		Vector2 newPos = new Vector2(profileBox.rect.x, PROFILE_BOX_Y_2);
		profileBox.SendMessage("Move", newPos);
		yield return new WaitForSeconds(profileBox.AnimateDuration());
		
		GUIManager.Instance.SetLayerEnabled(1, true);
		GUIManager.Instance.Remove(profileBox, 2);
	}
	
	//-------------------------------------------------------------
	private void ShowNotificationBox(string text)
	{
		errorPopup.SetText(text);
		errorPopup.Show();
		GUIManager.Instance.SetLayerEnabled(1, false);
		GUIManager.Instance.Add(errorPopup, 3);
	}
	
	IEnumerator HideNotificationBox()
	{
		errorPopup.Hide();
		yield return new WaitForSeconds(errorPopup.AnimateDuration());
		
		GUIManager.Instance.SetLayerEnabled(1, true);
		GUIManager.Instance.Remove(errorPopup, 3);
	}
	
	//-------------------------------------------------------------
	private void ShowChoicePopup(string text, Popup popupType)
	{
		myChoicePopupType = popupType;
		switch(myChoicePopupType)
		{
		case Popup.SkipTutorial:
		case Popup.ConfirmQuit:
			GUIManager.Instance.SetLayerEnabled(1, false);
			break;
		case Popup.ConfirmDelete:
			GUIManager.Instance.SetLayerEnabled(2, false);
			break;
		}
		
		choicePopup.Show();
		choicePopup.SetText(text);
		GUIManager.Instance.Add(choicePopup, 3);
	}

	IEnumerator RemoveChoicePopup()
	{
		switch(myChoicePopupType)
		{
		case Popup.SkipTutorial:
		case Popup.ConfirmQuit:
			GUIManager.Instance.SetLayerEnabled(1, true);
			break;
		case Popup.ConfirmDelete:
			GUIManager.Instance.SetLayerEnabled(2, true);
			break;
		}
		
		choicePopup.SetText("");
		choicePopup.Hide();
		yield return new WaitForSeconds(choicePopup.AnimateDuration());
		
		GUIManager.Instance.Remove(choicePopup, 3);
		myChoicePopupType = Popup.None;
	}
	
	//-------------------------------------------------------------
	public override void Draw()
	{
		if (backgroundImage)
		{
			GUI.DrawTexture(rect, backgroundImage);
		}
	}
	
	//-------------------------------------------------------------
	private void InitLocalizedText()
	{
		buttonContinue.text 	= Localization.GetTranslation(buttonContinue.text);
		buttonNewGame.text 		= Localization.GetTranslation(buttonNewGame.text);
		buttonOptions.text 		= Localization.GetTranslation(buttonOptions.text);
		buttonPlayIntro.text 	= Localization.GetTranslation(buttonPlayIntro.text);
		buttonCredits.text 		= Localization.GetTranslation(buttonCredits.text);
		buttonQuit.text 		= Localization.GetTranslation(buttonQuit.text);
		buttonChange.text 		= Localization.GetTranslation(buttonChange.text);
		txtWelcomeBack.text 	= Localization.GetTranslation(txtWelcomeBack.text);
	}
}
