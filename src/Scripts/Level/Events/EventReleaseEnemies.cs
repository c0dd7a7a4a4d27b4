/*
 * Runs a survival round and ends it when the monster's energy runs out. StartEvent damages every
 * building tagged Building, keeps any enemies frozen, shows a localized prompt and a three-two-one
 * countdown, then unfreezes the enemies, wakes the scientist, returns control to the player,
 * starts the game timer and launches StartWaves. Update checks the monster's energy every frame.
 * When the energy reaches zero it submits the elapsed time as a score and runs EndLevel once,
 * which locks input, plays the death and fade, and loads the next scene. The myEnemies array is
 * shared by these methods and refilled before each freeze.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The monster is forced to battle the scientist and his enemies
/// </summary>

public class EventReleaseEnemies : EventBase
{
	public TextLabel textFriendsToSave;
	public GUIStaticSprite[] countdownDigit;
	
	public Enemy scientist;
	
	public float waitBeforeFade;
	
	public EnemySpawnPoint[] enemyWave1;
	
	public EnemySpawnPoint[] enemyWave2;
	
	public FlyByObject[] enemyWave3;
	
	public AudioClip sfxCount;
	
	public GameTimer gameTimer;
	
	/// <summary>
	/// Enemy-tagged objects from the most recent search. EnableEnemies only touches this array, so
	/// enemies created after a search are not affected until it is refilled.
	/// </summary>
	private GameObject[] myEnemies;
	private GameObject myMonster;
	
	private IStatisticsInterface statsInterface = StatisticsManager.Instance;
	
	public override IEnumerator StartEvent ()
	{
		myIsFinished = false;

		myMonster = GameObject.FindWithTag("Monster");

		GameObject[] buildings = GameObject.FindGameObjectsWithTag("Building");
		foreach (GameObject building in buildings)
		{
			if (building)
			{
				Building _building = building.GetComponentInChildren<Building>();
				if (_building)
				{
					// A building set to drop a Friend is changed to drop nothing before it is
					// damaged. Buildings with other drop kinds keep their setting.
					if (_building.droppable == Building.Droppable.Friend)
					{
						_building.droppable = Building.Droppable.None;
					}
					_building.ApplyDamage(100);
				
					// Each damaged building adds a 0.05 s pause, so with 20 buildings this loop
					// lasts about one second. The enemy list is searched again and frozen after
					// every building.
					yield return new WaitForSeconds(0.05f);
					
					myEnemies = GameObject.FindGameObjectsWithTag("Enemy");
					EnableEnemies(false);
				}
			}
		}

		GameObject.FindWithTag("Monster").GetComponentInChildren<ParticleEmitter>().minSize = 1.5f;
		GameObject.FindWithTag("Monster").GetComponentInChildren<ParticleEmitter>().maxSize = 1.5f;

		yield return new WaitForSeconds(0.1f);
		
		myMonster.GetComponentInChildren<FriendEmoticon>().state = FriendEmoticon.State.Alert;
		
		// A final search after the 0.1 s wait also freezes enemies that appeared after the last
		// building was damaged.
		myEnemies = GameObject.FindGameObjectsWithTag("Enemy");
		EnableEnemies(false);

		GUIManager.Instance.Add(textFriendsToSave, 0);
		textFriendsToSave.text = Localization.GetTranslation("TUT_SURVIVAL_GAME");

		// reactivate puzzle features
		PuzzleBoard.Instance.enabled = true;
		PuzzleStash.Instance.enabled = true;
		PuzzleStash.Instance.fillEnabled = true;

		yield return new WaitForSeconds(0.5f);
		
		myMonster.GetComponentInChildren<FriendEmoticon>().state = FriendEmoticon.State.None;
		
		yield return new WaitForSeconds(3.0f);

		// The digits are shown in index order 2, 1, 0, one second each. Each starts as a 700×700
		// rect centred on screen and is sent RectTo toward targetRect. targetRect is read from
		// digit 2 only, so all three digits move toward that rect.
		GUIManager.Instance.Add(countdownDigit[2], 0);
		textFriendsToSave.text = "";

		// The count sound plays only when the source volume is above zero. The same check guards
		// each digit.
		if (audio.volume > 0)
		{
		    audio.PlayOneShot(sfxCount);
		}

		Rect targetRect = countdownDigit[2].rect;
		Rect fromRect = GUIManager.GetCenterRectForDimension(70 * 10, 70 * 10);
		countdownDigit[2].rect = fromRect;
		countdownDigit[2].SendMessage("RectTo", targetRect);
		countdownDigit[2].SendMessage("LerpAlpha");
		
		yield return new WaitForSeconds(1.0f);
		
		GUIManager.Instance.Remove(countdownDigit[2], 0);
		GUIManager.Instance.Add(countdownDigit[1], 0);

		if (audio.volume > 0)
		{
			audio.PlayOneShot(sfxCount);
		}

		countdownDigit[1].rect = fromRect;
		countdownDigit[1].SendMessage("RectTo", targetRect);
		countdownDigit[1].SendMessage("LerpAlpha");
		
		yield return new WaitForSeconds(1.0f);
		
		GUIManager.Instance.Remove(countdownDigit[1], 0);
		GUIManager.Instance.Add(countdownDigit[0], 0);

		if (audio.volume > 0)
		{
			audio.PlayOneShot(sfxCount);
		}

		countdownDigit[0].rect = fromRect;
		countdownDigit[0].SendMessage("RectTo", targetRect);
		countdownDigit[0].SendMessage("LerpAlpha");

		yield return new WaitForSeconds(1.0f);
			
		GUIManager.Instance.Remove(countdownDigit[0], 0);
		GUIManager.Instance.Remove(textFriendsToSave, 0);
		
		// Enemies are unfrozen only after the countdown ends. The game timer starts at the same
		// moment the player regains control.
		EnableEnemies(true);
		
		scientist.Wake(scientist.transform.position);
		
		PuzzleBoard.Instance.playerControlEnabled = true;
		PuzzleStash.Instance.playerControlEnabled = true;
		
		ControlManager.Instance.controlCharacterEnabled = true;

		if (!PauseScreen.Instance.isEnabled)
		    PauseScreen.Instance.isEnabled = true;
		
		gameTimer.StartTiming();
		
		StartCoroutine(StartWaves());
	}
	
	void Update ()
	{
		if (myIsFinished)
			return;
		
		// Once myIsFinished is set, the early return stops any further submissions or EndLevel
		// runs.
		if (myMonster.GetComponent<MonsterEnergy>().currentEnergy <= 0)
		{
			StartCoroutine(EndLevel());
			myIsFinished = true;
			
			// stop tracking time for statistics
			gameTimer.StopTiming();
			// ElapsedTime is multiplied by 1000 and rounded, so 75.4321 becomes 75432 before it is
			// cast to uint.
			uint gameTime = (uint)Mathf.RoundToInt(gameTimer.ElapsedTime*1000);
			
			statsInterface.SubmitScore("Best_Survival", gameTime);
		}
	}
	
	/// <summary>
	/// For every entry in myEnemies, turns the Platformer3DController and Enemy components in its
	/// hierarchy on or off. Destroyed entries and missing components are skipped.
	/// </summary>
	void EnableEnemies (bool isEnabled)
	{
		foreach (GameObject myEnemy in myEnemies)
		{
			if (myEnemy)
			{
				Platformer3DController enemyController = myEnemy.GetComponentInChildren<Platformer3DController>();
				if (enemyController)
				{
					enemyController.enabled = isEnabled;
				}
				Enemy enemy = myEnemy.GetComponentInChildren<Enemy>();
				if (enemy)
				{
					enemy.enabled = isEnabled;
				}
			}
		}
	}
	

	
	IEnumerator EndLevel ()
	{
		PuzzleBoard.Instance.shiftEnabled = false;
		PuzzleBoard.Instance.playerControlEnabled = false;
		PuzzleBoard.Instance.enabled = false;
		PuzzleStash.Instance.playerControlEnabled = false;
		PuzzleStash.Instance.enabled = false;

		PuzzleUFO.Instance.enabled = true;

		ControlManager.Instance.controlCharacterEnabled = false;

		// Energy is set to 5 before the death is sent, and shield, hit feedback and blinking are
		// switched off. EnableEnemies then freezes only the enemies from the last search.
		myMonster.GetComponent<MonsterEnergy>().currentEnergy = 5;

		new MonsterEnergyUpdateMessage(0.05f);
		new MonsterInDangerMessage(true);
		
		myMonster.GetComponent<MonsterEnergy>().shieldEffect = true;
		myMonster.SendMessage("DidDie");
		myMonster.GetComponent<Monster>().enabled = false;
		myMonster.GetComponent<HitFeedback>().enabled = false;
		myMonster.GetComponent<BlinkMaterialColor>().blink = false;
		myMonster.GetComponent<BlinkMaterialColor>().enabled = false;
		myMonster.GetComponent<ControllableCharacter>().StopMove();
		
		EnableEnemies(false);
				
		// The sequence is waitBeforeFade, then a 1.5 s camera fade, then the monster is
		// deactivated, the music stopped and the scene loaded.
		yield return new WaitForSeconds(waitBeforeFade);

		Camera.main.SendMessage("FadeOut", 1.5f);
		
		yield return new WaitForSeconds(1.5f);
		
		myMonster.active = false;

		if (BGM.Instance)
		{
			BGM.Instance.StopAndDestroy();
		}
		
		// Every scene except DemoInsaneLevel saves environment 1, level 1 and the
		// finished-tutorial flag, then loads IntroMovie.
		if (Application.loadedLevelName != "DemoInsaneLevel")
		{
			// go to the normal level which continues on
			PlayerPrefsManager.CurrentEnv = 1;
			PlayerPrefsManager.CurrentLevel = 1;
			PlayerPrefsManager.justFinishedTutorial = true;
			PlayerPrefsManager.SaveToPlayerPrefs();
			Application.LoadLevel("IntroMovie");
		}
		else
		{
			// insane mode
			Application.LoadLevel("LevelTransition");
		}
	}
	
	/// <summary>
	/// Enables the three waves at 60, 120 and 180 seconds after the countdown. The waves are only
	/// switched on here and never switched off.
	/// </summary>
	IEnumerator StartWaves ()
	{
		yield return new WaitForSeconds(60);
		
		foreach (EnemySpawnPoint enemySpawn1 in enemyWave1)
		{
			enemySpawn1.enabled = true;
		}
		
		yield return new WaitForSeconds(60);
		
		foreach (EnemySpawnPoint enemySpawn2 in enemyWave2)
		{
			enemySpawn2.enabled = true;
		}
		
		yield return new WaitForSeconds(60);
		
		foreach (FlyByObject flying in enemyWave3)
		{
			flying.enabled = true;
		}
	}
}
