using System;
using UnityEngine;
using Xunit;

/// <summary>
/// A level's round, its help and popups and the scores sent to Kongregate, through Play's
/// level scenes; then the rules they rest on: the grades, the next level's unlock after a won round, the submitted scores.
/// On screen: the pause button at (968, 64); the how-to popup's OK at (960, 796) and Help at (535, 682); the help
/// overlay's Back at (1565, 1000); the scoring page's Replay or Return at (730, 919), Next or Retry at (1190, 919).
/// </summary>
public class RoundTests : Driver
{
	private const string Pause = "968 64", PopupOk = "960 796", PopupHelp = "535 682", HelpBack = "1565 1000";
	private const string ReplayOrReturn = "730 919", NextOrRetry = "1190 919";
	private const string Portal = "1090 1066", PortalMonster = "1060 922";
	private static readonly string[] ourFriendBuildings = { "1290 884", "1690 884" };

	/// <summary>Starts the level (its environment and level the current ones), without a loadout, and waits for the end of the countdown.</summary>
	private void StartRound(int env = 1, int level = 1)
	{
		PlayerPrefsManager.CurrentEnv = env;
		PlayerPrefsManager.CurrentLevel = level;
		// The name comes from the current environment and level; for example, env 1 and level 1
		// give "Level1-1".
		Start(PlayerPrefsManager.GetCurrLevelName());
		// With no loadout there is no how-to popup to pause the countdown.
		Run("wait 8.5");
		Assert.True(ControlManager.Instance.controlCharacterEnabled);
	}

	/// <summary>Frees friends from their buildings and leads them into the portal, one at a time.</summary>
	private void SaveFriends(int count)
	{
		for (int i = 0; i < count; i++)
		{
			// Each friend is freed, then sent to the portal. There are only two buildings, so
			// count is at most 2.
			Run("click " + ourFriendBuildings[i]);
			Run("wait 6");
			Run("click " + Portal);
			Run("wait 5");
		}
		Assert.Equal(count, FriendsSavedCounter.Instance.savedCount);
	}

	/// <summary>Takes the monster home through the portal monster, which ends the round won, and waits for the scoring page's buttons.</summary>
	private string Leave()
	{
		Run("click " + PortalMonster);
		Run("wait 10");
		return Run("screen");
	}

	/// <summary>Drains the monster's energy, which ends the round lost, and waits for the scoring page's buttons.</summary>
	private string RunOutOfEnergy()
	{
		// 100 damage empties the monster's energy.
		GameObject.FindWithTag("Monster").SendMessage("ApplyDamage", 100);
		Run("wait 9");
		return Run("screen");
	}

	/// <summary>Boots through the Kongregate page with a signed-in user, as the game starts on the site.</summary>
	private void SignIn()
	{
		KongregatePage.user = "Ann";
		Start("Splash");
		Run("wait 4");
		Assert.True(StatisticsManager.Instance.IsOnKongregate);
		// The scores are cleared so each test sees only what its own round submits.
		KongregatePage.scores.Clear();
	}

	/// <summary>Signs the user out again and puts back the page's user.</summary>
	private static void SignOut(string user)
	{
		KongregatePage.user = null;
		// Init with no user leaves the manager signed out before the page's user is put back.
		StatisticsManager.Instance.Init();
		KongregatePage.user = user;
	}

	private static float ElapsedTime()
	{
		return ((GameTimer)UnityEngine.Object.FindObjectOfType(typeof(GameTimer))).ElapsedTime;
	}

	[Fact]
	public void ARoundTeachesCountsDownPausesAndEndsOnTheScoringPageWhenTheFriendsAreSaved()
	{
		PlayerPrefsManager.boosterLastUsed = (int)Block.Type.Purple;
		Start("Level1-1");
		Run("wait 0.5");
		Assert.Contains("\"Fade Black\"", Run("screen"));
		Run("wait 2");
		Assert.Contains("\"How to use your ability\"", Run("screen"));
		// The popup pauses the game until OK is clicked.
		Assert.True(Timer.pause);
		Run("click " + PopupOk);
		Assert.True(PlayerPrefsManager.HasSeenHowToUseAbility());
		Run("wait 1.5");
		Assert.Contains("\"Save your friends: lead them into the portal!\"", Run("screen"));
		Run("wait 2");
		Assert.Contains("\"Countdown 3\"", Run("screen"));
		Run("wait 3");
		Assert.True(PuzzleBoard.Instance.playerControlEnabled && ControlManager.Instance.controlCharacterEnabled);
		Run("wait 1");
		Assert.Contains("Label [1343,25,285,62] \"01:\"", Run("screen"));

		Run("click " + Pause);
		// The game timer must not advance while paused.
		float paused = ElapsedTime();
		Assert.True(Timer.pause);
		Assert.Contains("\"Pause Overlay\"", Run("screen"));
		Run("wait 1");
		Assert.Equal(paused, ElapsedTime());
		Run("click " + Pause);
		Assert.False(Timer.pause);
		Assert.DoesNotContain("Pause Overlay", Run("screen"));

		SaveFriends(2);
		string page = Leave();
		Assert.Contains("\"Stage Clear\"", page);
		Assert.Contains("\"menu_scoring_grade_a\"", page);
		Assert.Contains("\"Friend Saved\"", page);
		Assert.Contains("\"Replay\"", page);
		Assert.Contains("\"Next Mission\"", page);
		// Two friends of two give 100 and grade A. Indexes are zero-based, so (0, 0) is Level1-1.
		Assert.Equal(100, PlayerPrefsManager.GetLevelCompletion(0, 0));
		Run("click " + ReplayOrReturn);
		Run("wait 0.1");
		Assert.Equal("LevelTransition", Run("scene"));
		// Replay keeps the current level.
		Assert.Equal("Level1-1", PlayerPrefsManager.GetCurrLevelName());
	}

	[Fact]
	public void TheHowToPopupsHelpButtonOpensTheHelpTopicsAndTooltipsAndHintBoxesShow()
	{
		PlayerPrefsManager.tokenLastUsed = (int)Token.Type.FireBlast;
		Start("Level1-1");
		Run("wait 2.5");
		Assert.Contains("\"How to use your power-up\"", Run("screen"));
		Run("click " + PopupHelp);
		Run("wait 0.1");
		string help = Run("screen");
		Assert.Contains("\"( Battlefield )\"", help);
		Assert.Contains("\"Help BATTLE 1\"", help);
		// The popup's OK is disabled while help is open.
		Assert.Contains("Label [840,760,240,72] \"OK\" disabled", help);
		Run("click 433 750");
		Run("wait 0.1");
		Assert.Contains("\"Help SPECIAL 1\"", Run("screen"));
		Run("click " + HelpBack);
		Run("wait 0.1");
		help = Run("screen");
		Assert.DoesNotContain("Help Base", help);
		// The newline right after the label shows it no longer ends in " disabled".
		Assert.Contains("Label [840,760,240,72] \"OK\"\n", help);
		Run("click " + PopupOk);
		Assert.True(PlayerPrefsManager.HasSeenHowToUsePowerUp());

		Run("wait 7");
		Run("move 192 1097");
		Run("wait 0.5");
		Assert.Contains(Localization.GetTranslation("HUD_TOKEN_TOOLTIP"), Run("screen"));

		// a hint box as the level's events open one, pointing down at the ground
		HintBox hint = HintBoxManager.Instance.AddHint("Click the house", new Vector2(1100, 600), new Vector2(1170, 800), 0);
		Run("wait 0.5");
		string shown = Run("screen");
		Assert.Contains("\"Click the house\"", shown);
		Assert.Contains("\"Hint Arrow Down\"", shown);
		HintBoxManager.Instance.RemoveHint(hint);
		Run("wait 0.1");
		Assert.DoesNotContain("Click the house", Run("screen"));
	}

	[Fact]
	public void ASignedInPlayersKillsAndBestTimeReachKongregate()
	{
		string user = KongregatePage.user;
		try
		{
			SignIn();
			StartRound(1, 2);
			Run("click 1490 884"); // the token building
			Run("wait 12"); // beaten, then the monster stands and beats the enemies that come
			Assert.Contains(1u, KongregatePage.scores["Objects_Killed"]);
			Assert.Contains(1u, KongregatePage.scores["Enemies_Killed"]);
			Leave();
			// Single means one best-time submission for this win.
			uint time = Assert.Single(KongregatePage.scores["Best_Time_1_2"]);
			// Seconds are sent as rounded milliseconds; for example, 61.0 s becomes 61000.
			Assert.Equal((uint)Mathf.RoundToInt(ElapsedTime() * 1000), time);
		}
		finally
		{
			SignOut(user);
		}
	}

	[Fact]
	public void GradesGoByTheShareOfFriendsSavedAndTheButtonsByTheOutcome()
	{
		// won with one friend of two: 50% is not above 50, so C; Next goes back to the map
		StartRound();
		SaveFriends(1);
		string page = Leave();
		Assert.Contains("\"menu_scoring_grade_c\"", page);
		Assert.DoesNotContain("\"Return\"", page);
		Run("click " + NextOrRetry);
		Run("wait 0.1");
		Assert.Equal("LevelSelection 1", Run("scene"));
		Assert.Empty(Engine.errors);

		// won by beating a scientist with none saved: D
		StartRound();
		// A spawned scientist is beaten directly; that alone wins the round.
		Enemy scientist = GameObject.Find("Entities/Enemies/Enemy Spawner 1").GetComponent<EnemySpawnPoint>().Spawn();
		scientist.type = Enemy.Type.Space_Scientist;
		Run("wait 0.1");
		scientist.ApplyDamage(scientist.hitPoints);
		Run("wait 9");
		page = Run("screen");
		Assert.Contains("\"Stage Clear\"", page);
		Assert.Contains("\"menu_scoring_grade_d\"", page);
		Assert.Empty(Engine.errors);

		// lost with one saved: D, with Return and Retry; Retry loads the level again
		StartRound();
		SaveFriends(1);
		page = RunOutOfEnergy();
		Assert.Contains("\"Game Over\"", page);
		Assert.Contains("\"menu_scoring_grade_d\"", page);
		Assert.Contains("\"Friend Missed\"", page);
		Assert.DoesNotContain("\"Replay\"", page);
		Run("click " + NextOrRetry);
		Run("wait 0.1");
		Assert.Equal("LevelTransition", Run("scene"));
		Assert.Empty(Engine.errors);

		// lost with none: F; Return goes back to the map
		StartRound(2, 1);
		Assert.Contains("\"menu_scoring_grade_F\"", RunOutOfEnergy());
		Run("click " + ReplayOrReturn);
		Run("wait 0.1");
		Assert.Equal("LevelSelection 2", Run("scene"));
	}

	[Fact]
	public void AWonRoundUnlocksTheNextLevelOnceAndKeepsTheBestCompletion()
	{
		// a first win: the level's completion, its growth for the map, the next level and what comes with it
		StartRound(1, 2);
		SaveFriends(1);
		Leave();
		// One friend of two gives 50. Indexes are zero-based, so (0, 1) is level 1-2 and its next
		// is bit (0, 2).
		Assert.Equal(50, PlayerPrefsManager.GetLevelCompletion(0, 1));
		Assert.Equal(1, PlayerPrefsManager.DoConvert);
		Assert.NotEqual(0, PlayerPrefsManager.Levels & PlayerPrefsManager.GetLevelBit(0, 2));
		Assert.True(PlayerPrefsManager.HasNew);
		Assert.Equal(3, PlayerPrefsManager.HasNewLevel);
		Assert.False(PlayerPrefsManager.IsBoosterLockedAtIndex(1));
		Assert.Empty(Engine.errors);

		// once the map has shown it, a worse win keeps the best and announces nothing
		PlayerPrefsManager.DoConvert = 0;
		PlayerPrefsManager.HasNew = false;
		PlayerPrefsManager.HasNewLevel = -1;
		StartRound(1, 2);
		// A win with none saved would give 0, but the stored best stays at 50.
		Leave();
		Assert.Equal(50, PlayerPrefsManager.GetLevelCompletion(0, 1));
		Assert.Equal(0, PlayerPrefsManager.DoConvert);
		Assert.False(PlayerPrefsManager.HasNew);
		Assert.Equal(-1, PlayerPrefsManager.HasNewLevel);
		Assert.Empty(Engine.errors);

		// a lost round keeps nothing
		StartRound(1, 3);
		SaveFriends(1);
		RunOutOfEnergy();
		Assert.Equal(0, PlayerPrefsManager.GetLevelCompletion(0, 2));
		Assert.Equal(0, PlayerPrefsManager.Levels & PlayerPrefsManager.GetLevelBit(0, 3));
		Assert.Empty(Engine.errors);

		// the boss level: its environment's boss beaten and the next environment's first level unlocked
		StartRound(1, 4);
		Leave();
		Assert.True(PlayerPrefsManager.IsBossDefeated());
		Assert.Equal(2, PlayerPrefsManager.UnlockEnv);
		Assert.Equal(1, PlayerPrefsManager.UnlockLvl);
		Assert.NotEqual(0, PlayerPrefsManager.Levels & PlayerPrefsManager.GetLevelBit(1, 0));
		Assert.Empty(Engine.errors);

		// the last level's first win plays the ending instead of the scoring page
		StartRound(3, 4);
		Run("click " + PortalMonster);
		Run("wait 5");
		Assert.DoesNotContain("Stage Clear", Run("screen"));
		Run("wait 3");
		Assert.Equal("Ending1", Run("scene"));
		Assert.True(PlayerPrefsManager.HasSeenEnding());
		Assert.True(PlayerPrefsManager.IsBossDefeated());
	}

	[Fact]
	public void TheBestTimeLeavesOutThePauseGoesUnderItsLevelAndOnlyForAWin()
	{
		string user = KongregatePage.user;
		try
		{
			SignIn();
			StartRound(2, 3);
			Run("click " + Pause);
			float before = ElapsedTime();
			Run("wait 3");
			Run("click " + Pause);
			// The expected time is the time before pausing plus the time from resuming to the
			// clear message, so the 3 s pause is left out. It is compared to 0.1 s.
			float resumed = Time.time, cleared = 0f;
			Messenger.Listen(typeof(GameClearMessage), m => cleared = Time.time);
			Leave();
			uint time = Assert.Single(KongregatePage.scores["Best_Time_2_3"]);
			Assert.Equal(before + cleared - resumed, time / 1000f, 1);

			StartRound(2, 3);
			RunOutOfEnergy();
			// A lost round adds no best time.
			Assert.Single(KongregatePage.scores["Best_Time_2_3"]);
		}
		finally
		{
			SignOut(user);
		}
	}
}
