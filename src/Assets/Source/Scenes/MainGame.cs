using UnityEngine;

/// <summary>
/// MainGame class. Root object for the game.
/// </summary>
public class MainGame : MonoBehaviour
{
	// Singleton
	private static MainGame instance = null;			// static instance
	public TextLabel textFriendsToSave;					// text to show how many people need to be saved
	public GUIStaticSprite[] countdownDigit;			// countdown digits from 3, 2, and 1
	public AudioClip sfxReady;                          // "Ready! Go!" sfx
	public AudioClip sfxCount;                          // countdown sfx
	public bool paused = false;							// control flag
	public UsagePopup popupAbility = null;              // ability to use popup help
	public UsagePopup popupPowerUp = null;              // powerup to use popup help
	[HideInInspector]
	public bool finishedInit = false;                   // initialization
	[HideInInspector]
	public bool finishedObjectiveDisplay = false;		// objective display
	[HideInInspector]
	public bool finishedPopup = false;					// popup display

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    private void Awake()
    {
        // A second copy destroys its own GameObject. Init runs only for the copy that is kept.
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            Init();
        }
    }

	/// <summary>
	/// Gets the singleton instance.
	/// </summary>
	public static MainGame Instance
	{
		get
		{
			if(instance == null)
			{
				Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
			}

			return instance;
		}
	}

	/// <summary>
	/// Called when app is shutting down.
	/// </summary>
	public void OnApplicationQuit()
	{
		// release singleton reference
		instance = null;
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	protected virtual void Init()
    {
		// preload playerprefs sorter
		PlayerPrefsManager.Init();
    }

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
		Messenger.Listen(typeof(GameClearMessage),OnGameClear);
		Messenger.Listen(typeof(GameOverMessage),OnGameOver);
		Messenger.Listen(typeof(ButtonClickedMessage),OnButtonClicked);
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable()
	{
		Messenger.Remove(typeof(GameClearMessage),OnGameClear);
		Messenger.Remove(typeof(GameOverMessage),OnGameOver);
		Messenger.Remove(typeof(ButtonClickedMessage),OnButtonClicked);
	}

	/// <summary>
	/// Raises the button clicked event.
	/// </summary>
	/// <param name="message">Message.</param>
	private void OnButtonClicked(Message message)
	{
		// typecast
		ButtonClickedMessage buttonMessage = (ButtonClickedMessage)message;

		// The popup OK buttons are checked before the Help name test. While a popup is animating
		// its button is ignored. Clearing Timer.pause releases the wait loop in Start.
		if(popupAbility && !popupAbility.IsAnimating() && buttonMessage.source == popupAbility.buttonOk)
		{
			popupAbility.Hide();
			PlayerPrefsManager.SetSeenHowToUseAbility(true);
			Timer.pause = false;
		}
		else if(popupPowerUp && !popupPowerUp.IsAnimating() && buttonMessage.source == popupPowerUp.buttonOk)
		{
			popupPowerUp.Hide();
			PlayerPrefsManager.SetSeenHowToUsePowerUp(true);
			Timer.pause = false;
		}
		else if(buttonMessage.source.name == "Button Help")
		{
			new HelpUIShowMessage(3);
		}
	}

	/// <summary>
	/// Raises the game clear event.
	/// </summary>		
	private void OnGameClear(Message message)
	{
		// stop all sound
		audio.Stop();
		BGM.Instance.StopAndDestroy();

		// just won a lvl
		PlayerPrefsManager.justWon = true;

		// compare scores
		PlayerPrefsManager.CompareScores();

		// save player prefs
		PlayerPrefsManager.SaveToPlayerPrefs();

		// if last stage, play ending sequence
		if(PlayerPrefsManager.IsLastStage && !PlayerPrefsManager.HasSeenEnding())
		{
			// This is called by method name, so renaming FinalCutScene breaks it without a compile
			// error.
			SendMessage("FinalCutScene");
		}
	}

	/// <summary>
	/// Raises the game over event.
	/// </summary>		
	private void OnGameOver(Message message)
	{
		// compare scores
		PlayerPrefsManager.CompareScores();

		// save player prefs
		PlayerPrefsManager.SaveToPlayerPrefs();

		// stop all sound
		audio.Stop();
		BGM.Instance.StopAndDestroy();
	}

	private System.Collections.IEnumerator FinalCutScene()
	{
		// This is set at once, but the ending is marked seen only just before the scene load, 5s
		// later (3s wait plus 2s after the 1s fade).
		PlayerPrefsManager.justFinishedLastLevel = true;

		yield return new WaitForSeconds(3f);

		Camera.main.SendMessage("FadeOut", 1f);

		yield return new WaitForSeconds(2f);

		PlayerPrefsManager.SetSeenEnding();
		Application.LoadLevel("Ending1");
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	protected virtual System.Collections.IEnumerator Start()
	{
		// save last played state
		PlayerPrefsManager.CurrentLevel = PlayerPrefsManager.CurrentLevel;

		// save player prefs
		PlayerPrefsManager.SaveToPlayerPrefs();

		// hide ufo
		FriendsSavedCounter.Instance.visible = false;

		// control
		ControlManager.Instance.controlCharacterEnabled = false;

		// pause timer
		while(Timer.pause)	yield return 0;
		// Waits for any earlier holder to release the pause, then holds the timer itself until a
		// popup is closed or the else branch below releases it.
		Timer.pause = true;

		// wait a bit
		yield return new WaitForSeconds(0.5f);

		// remove objects not being used
		AsyncOperation async = Resources.UnloadUnusedAssets();
		while(!async.isDone)	yield return 0;
		
		// bring in GUI
		GUIManager.Instance.SetLayerEnabled((int)StateMachine.State.Play,true);
		GUIManager.Instance.SetLayerEnabled((int)StateMachine.State.GameOver,false);
		GUIManager.Instance.SetLayerEnabled((int)StateMachine.State.GameClear,true);
		GUIManager.Instance.SetLayerEnabled((int)StateMachine.State.Pause,true);
		GUIManager.Instance.SetLayerEnabled((int)StateMachine.State.LevelLoading,false);

		// fade in
		Camera.main.SendMessage("FadeIn");

		// wait a bit
		yield return new WaitForSeconds(1.5f);

		// show usage popup (only 1 popup shows at a time)
		if(!PlayerPrefsManager.HasSeenHowToUseAbility() && PlayerPrefsManager.boosterLastUsed >= 0)
		{
			// add to GUI
			GUIManager.Instance.Add(popupAbility,(int)StateMachine.State.Play);

			// show popup		
			popupAbility.Show();
		}
		// show usage popup (only 1 popup shows at a time)
		else if(!PlayerPrefsManager.HasSeenHowToUsePowerUp() && PlayerPrefsManager.tokenLastUsed >= 0)
		{
			// add to GUI
			GUIManager.Instance.Add(popupPowerUp,(int)StateMachine.State.Play);
			
			// show popup		
			popupPowerUp.Show();
		}
		else
		{
			// With no popup to show, nothing else would clear the pause, so it is released here.
			Timer.pause = false;
		}

		// wait for popup to close
		while(Timer.pause)
		{
			// With a popup shown, this loop ends only when OnButtonClicked clears Timer.pause.
			yield return 0;
		}
		// wait because sometimes, it closes so fast that the countdown doesn't show help popup is showing

		if((popupAbility && popupAbility.IsAnimating()) || (popupPowerUp && popupPowerUp.IsAnimating()))
		{
			// delay a bit
			yield return new WaitForSeconds(1f);

			// remove from GUI
			GUIManager.Instance.Remove(popupAbility,(int)StateMachine.State.Play);
			// Both popups are removed even though at most one was added.
			GUIManager.Instance.Remove(popupPowerUp,(int)StateMachine.State.Play);
		}

		// initialize lvl
		finishedInit = false;
		// finishedInit and finishedObjectiveDisplay are reset before the level objects are
		// enabled. They go true again only as each stage below finishes.
		finishedObjectiveDisplay = false;
		PuzzleUFO.Instance.enabled = true;
		PuzzleStash.Instance.enabled = true;
		PuzzleBoard.Instance.enabled = true;
		PuzzleStash.Instance.randomizedPatternEnabled = true;

		// set firends to save text
		textFriendsToSave.text = Localization.GetTranslation("INGAME_FRIENDSINLEVEL");
		GUIManager.Instance.Add(textFriendsToSave,(int)StateMachine.State.Play);
		FriendsSavedCounter.Instance.visible = true;
		
		// wait a bit
		yield return new WaitForSeconds(1.5f);
		
		// done
		finishedObjectiveDisplay = true;

		// clear display text
		textFriendsToSave.text = "";

		// wait a bit
		yield return new WaitForSeconds(0.5f);

		// show countdown
		GUIManager.Instance.Add(countdownDigit[2],(int)StateMachine.State.Play);
		// The countdown sound plays only when this source is not muted. The same check guards each
		// digit and the Ready sound.
		if(audio.volume > 0)
		{
			audio.PlayOneShot(sfxCount);
		}
		// The end rect is taken from digit 2 only and reused for all three digits. Each digit
		// grows from a centred 700x700 rect down to it, shown in order 2, 1, 0 at 1s apart.
		Rect rectTo = countdownDigit[2].rect;	// store destination rect
		Rect rectFrom = GUIManager.GetCenterRectForDimension(700f, 700f);
		countdownDigit[2].rect = rectFrom;			// from rect
		countdownDigit[2].SendMessage("RectTo", rectTo);
		countdownDigit[2].SendMessage("LerpAlpha");	// lerp alpha
		yield return new WaitForSeconds(1f);	// delay a bit
		
		GUIManager.Instance.Remove(countdownDigit[2],(int)StateMachine.State.Play);
		GUIManager.Instance.Add(countdownDigit[1],(int)StateMachine.State.Play);
		if(audio.volume > 0)
		{
			audio.PlayOneShot(sfxCount);
		}
		countdownDigit[1].rect = rectFrom;			// from rect
		countdownDigit[1].SendMessage("RectTo", rectTo);
		countdownDigit[1].SendMessage("LerpAlpha");	// lerp alpha
		yield return new WaitForSeconds(1f);	// delay a bit

		GUIManager.Instance.Remove(countdownDigit[1],(int)StateMachine.State.Play);
		GUIManager.Instance.Add(countdownDigit[0],(int)StateMachine.State.Play);
		if(audio.volume > 0)
		{
			audio.PlayOneShot(sfxCount);
		}
		countdownDigit[0].rect = rectFrom;			// from rect
		countdownDigit[0].SendMessage("RectTo", rectTo);
		countdownDigit[0].SendMessage("LerpAlpha");	// lerp alpha
		yield return new WaitForSeconds(1f);	// delay a bit

		GUIManager.Instance.Remove(countdownDigit[0],(int)StateMachine.State.Play);

		// remove objective text from display
		GUIManager.Instance.Remove(textFriendsToSave,(int)StateMachine.State.Play);

		// play "Ready" sfx
		if(audio.volume > 0)
		{
			audio.PlayOneShot(sfxReady);
		}

		// enable player control over character and puzzle
		PuzzleBoard.Instance.playerControlEnabled = true;
		PuzzleStash.Instance.playerControlEnabled = true;
		ControlManager.Instance.controlCharacterEnabled = true;

		// enable pause
		PauseScreen.Instance.isEnabled = true;

		// Set just before GameStartMessage, after player control and pause are enabled.
		finishedInit = true;

		new GameStartMessage();

		// wait
		yield return new WaitForSeconds(1.5f);

		// bgm
		if(BGM.Instance)
		{
			BGM.Instance.Play();
		}

		// UnloadUnusedPrefabs unused prefabs
		UnloadUnusedPrefabs();
	}

	/// <summary>
	/// Runs once, at the end of Start. Afterwards the popups compare as null in OnButtonClicked, so
	/// their branches are skipped. The countdown digits must not be used again.
	/// </summary>
	private void UnloadUnusedPrefabs()
	{
		// UnloadUnusedPrefabs textFriendsToSave
		Destroy(textFriendsToSave.gameObject);

		// UnloadUnusedPrefabs countdownDigit
		Destroy(countdownDigit[0].gameObject);
		Destroy(countdownDigit[1].gameObject);
		Destroy(countdownDigit[2].gameObject);

		// UnloadUnusedPrefabs ability popup
		Destroy(popupAbility.gameObject);

		// UnloadUnusedPrefabs powerup popup
		Destroy(popupPowerUp.gameObject);
	}

	/// <summary>
	/// Only objects found by tag at call time are toggled. Enemies spawned while paused keep their
	/// behaviours enabled. An object tagged Monster must exist, or GetComponents is called on null.
	/// </summary>
	public void PauseAllActiveEntities(bool pause)
	{
		// control behaviors of all active enemies
		paused = pause;
		GameObject[] gos = GameObject.FindGameObjectsWithTag("Enemy");
		foreach(GameObject go in gos)
		{
			// Every Behaviour on the object is switched, including ones not related to pausing.
			Component[] components = go.GetComponents(typeof(Behaviour));
			foreach(Behaviour component in components)
			{
				component.enabled = !pause;
			}
		}

		// control active enemy spawner
		gos = GameObject.FindGameObjectsWithTag("EnemySpawner");
		foreach(GameObject go in gos)
		{
			Component[] components = go.GetComponents(typeof(Behaviour));
			foreach(Behaviour component in components)
			{
				component.enabled = !pause;
			}
		}

		// pause puzzle states
		PuzzleBoard.Instance.shiftEnabled = !pause;
		PuzzleStash.Instance.fillEnabled = !pause;

		// control player input
		PuzzleBoard.Instance.playerControlEnabled = !pause;
		PuzzleStash.Instance.playerControlEnabled = !pause;

		// heart beat -- disable only
		GameObject monster = GameObject.FindWithTag("Monster");
		Component[] monsterComponents = monster.GetComponents(typeof(Behaviour));
		foreach(Behaviour monsterComponent in monsterComponents)
		{
			monsterComponent.enabled = !pause;
		}
	}
}
