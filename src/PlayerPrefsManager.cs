using UnityEngine;

/// <summary>
/// The save game and settings, kept in PlayerPrefs: the profiles (numbered from 1, one of them current), the current
/// profile's progress (environment and level played, unlocked levels, completion of each level, unlocks waiting to be
/// shown on the world map, abilities and power-ups) and the game's settings (volumes, full screen).
/// Values go to PlayerPrefs as they are set; SaveToPlayerPrefs writes them to disk. The flags that are fields
/// (justStartedNew, replayIntroMovie, ...) last only while the game runs.
/// Environments and levels are numbered from 1 in CurrentEnv, CurrentLevel and the unlock and conversion values
/// (environment 0 is the prologue), and from 0 in the methods that take an environment and a level.
/// </summary>
public static class PlayerPrefsManager
{
	/// <summary>Levels in each environment; the last one is the boss level.</summary>
	public const int LEVELS_PER_ENV = 4;

	/// <summary>Environments on the world map.</summary>
	public const int MAX_ENV = 3;

	/// <summary>The full health of the player's ship.</summary>
	public const int shipMaxHealth = 100;

	/// <summary>A new game has just started: the world map flies the UFO in and opens the prologue.</summary>
	public static bool justStartedNew;

	/// <summary>The intro movie was asked for from the main menu, so it may be skipped.</summary>
	public static bool replayIntroMovie;

	/// <summary>The player chose to skip the tutorial.</summary>
	public static bool skipTutorial;

	/// <summary>The round that just ended was won; CompareScores keeps its result.</summary>
	public static bool justWon;

	/// <summary>The last level has just been finished and the ending follows.</summary>
	public static bool justFinishedLastLevel;

	private static bool myJustFinishedTutorial;

	// the prologue is played but never saved: a game quit in it goes on from the last saved environment and level
	private static bool myInPrologue;

	// the current profile's values, kept as "Player{index}_{name}"
	private static readonly string[] myProfileStrings = { "Name", "Language" };
	/// <summary>
	/// Every per-profile int must be listed here, or DeleteFromPlayerPrefs leaves it behind and the
	/// next profile to take that number inherits it. The Completion keys cover MAX_ENV by
	/// LEVELS_PER_ENV and must grow with those constants.
	/// </summary>
	private static readonly string[] myProfileInts = {
		"CurrentEnv", "CurrentLevel", "Levels", "Bosses", "HasNew", "HasNewLevel", "UnlockEnv", "UnlockLvl",
		"DoConvert", "ConversionEnv", "ConversionLvl", "ConversionOld", "ConversionNew",
		"SeenTutorial", "SeenEnding", "SeenHowToUseAbility", "SeenHowToUsePowerUp",
		"Boosters", "BoostersNew", "Tokens", "TokensNew", "BoosterLastUsed", "TokenLastUsed",
		"Completion0_0", "Completion0_1", "Completion0_2", "Completion0_3",
		"Completion1_0", "Completion1_1", "Completion1_2", "Completion1_3",
		"Completion2_0", "Completion2_1", "Completion2_2", "Completion2_3" };

	/// <summary>Applies the saved settings that the game does not apply itself: full screen.</summary>
	public static void Init()
	{
		// IsFullScreen defaults to 0, so a first run is windowed.
		Screen.fullScreen = IsFullScreen == 1;
	}

	/// <summary>Writes the saved values to disk.</summary>
	public static void SaveToPlayerPrefs()
	{
		PlayerPrefs.Save();
	}

	/// <summary>How many profiles there are; they are numbered 1 to PlayerCount.</summary>
	public static int PlayerCount
	{
		get { return PlayerPrefs.GetInt("PlayerCount", 0); }
	}

	/// <summary>The current profile's number, 0 when there is none.</summary>
	public static int PlayerIndex
	{
		get { return PlayerPrefs.GetInt("PlayerIndex", 0); }
		set
		{
			// myInPrologue is not kept per profile, so any change of profile leaves the prologue.
			myInPrologue = false;
			PlayerPrefs.SetInt("PlayerIndex", value);
		}
	}

	/// <summary>The current player's name.</summary>
	public static string Name
	{
		get { return GetPlayerName(PlayerIndex); }
	}

	/// <summary>Whether there is a profile of that number.</summary>
	public static bool PlayerExists(int index)
	{
		return index >= 1 && index <= PlayerCount;
	}

	/// <summary>The name of the profile of that number.</summary>
	public static string GetPlayerName(int index)
	{
		return PlayerPrefs.GetString(Key(index, "Name"), "");
	}

	/// <summary>Adds a profile with that name, with a new game's progress, and makes it the current one.</summary>
	/// <exception cref="DuplicateNameException">A profile already has that name.</exception>
	public static void CreateNewPlayer(string name)
	{
		// Names are compared exactly, case included. The check comes before any write, so a
		// duplicate leaves the profiles unchanged.
		for (int i = 1; i <= PlayerCount; i++)
		{
			if (GetPlayerName(i) == name)
			{
				throw new DuplicateNameException(name);
			}
		}

		// The new number has no int keys, because a delete removes every key of the last number.
		// The getters' defaults therefore give a new game: environment 1, level 1, with only the
		// first level unlocked.
		int index = PlayerCount + 1;
		PlayerPrefs.SetInt("PlayerCount", index);
		PlayerIndex = index;
		PlayerPrefs.SetString(Key(index, "Name"), name);
	}

	/// <summary>Deletes the profile of that number; the profiles after it move down one number. When it was the current one, the first profile left becomes current (none when none is left).</summary>
	public static void DeleteFromPlayerPrefs(int index)
	{
		int count = PlayerCount;
		// Example: with 3 profiles, deleting 1 copies 2 to 1 and 3 to 2, then clears 3 and leaves
		// a count of 2.
		for (int i = index; i < count; i++)
		{
			foreach (string key in myProfileStrings)
				PlayerPrefs.SetString(Key(i, key), PlayerPrefs.GetString(Key(i + 1, key), ""));
			foreach (string key in myProfileInts)
			{
				// A missing value is deleted rather than copied, so the getter's default (e.g. -1
				// for UnlockEnv) still applies.
				if (PlayerPrefs.HasKey(Key(i + 1, key)))
					PlayerPrefs.SetInt(Key(i, key), PlayerPrefs.GetInt(Key(i + 1, key)));
				else
					PlayerPrefs.DeleteKey(Key(i, key));
			}
		}
		foreach (string key in myProfileStrings)
			PlayerPrefs.DeleteKey(Key(count, key));
		foreach (string key in myProfileInts)
			PlayerPrefs.DeleteKey(Key(count, key));

		// The count is lowered first so that PlayerExists(1) sees only the profiles left.
		PlayerPrefs.SetInt("PlayerCount", count - 1);
		if (PlayerIndex == index)
			PlayerIndex = PlayerExists(1) ? 1 : 0;
		else if (PlayerIndex > index)
			PlayerPrefs.SetInt("PlayerIndex", PlayerIndex - 1);
	}

	/// <summary>The current player's language, empty until one is set.</summary>
	public static string GetPlayerLanguage()
	{
		return PlayerPrefs.GetString(Key(PlayerIndex, "Language"), "");
	}

	/// <summary>Sets the current player's language.</summary>
	public static void SetPlayerLanguage(string language)
	{
		PlayerPrefs.SetString(Key(PlayerIndex, "Language"), language);
	}

	/// <summary>The environment played (0 is the prologue, which is not saved; 1 when there is no profile yet).</summary>
	public static int CurrentEnv
	{
		get { return myInPrologue ? 0 : GetInt("CurrentEnv", 1); }
		set
		{
			// Setting 0 only sets the flag, so the saved environment stays the one to resume from.
			myInPrologue = value == 0;
			if (!myInPrologue) SetInt("CurrentEnv", value);
		}
	}

	/// <summary>The level played in the current environment (0 in the prologue).</summary>
	public static int CurrentLevel
	{
		get { return myInPrologue ? 0 : GetInt("CurrentLevel", 1); }
		// This is ignored in the prologue, so set CurrentEnv first when leaving it; in the other
		// order the level is lost.
		set { if (!myInPrologue) SetInt("CurrentLevel", value); }
	}

	/// <summary>The unlocked levels: bit GetLevelBit(env, lvl) is set for each; a new game has the first level.</summary>
	public static int Levels
	{
		get { return GetInt("Levels", 1); }
	}

	/// <summary>The bit of that level in Levels (environment and level from 0).</summary>
	public static int GetLevelBit(int env, int lvl)
	{
		// Example: environment 1, level 2 (from 0) is 1 << 6 = 64. The 3 × 4 levels use bits 0 to
		// 11.
		return 1 << (env * LEVELS_PER_ENV + lvl);
	}

	/// <summary>The best share of friends saved in that level when it was won, 0 to 100 (environment and level from 0).</summary>
	public static int GetLevelCompletion(int env, int lvl)
	{
		return GetInt("Completion" + env + "_" + lvl, 0);
	}

	/// <summary>The completion of the current environment, 0 to 100.</summary>
	public static int GetTotalCompletion()
	{
		// In the prologue this asks for environment -1, which has no keys, so it gives 0.
		return GetTotalCompletion(CurrentEnv - 1);
	}

	/// <summary>The completion of that environment (from 0): the mean of its levels' completion, 0 to 100.</summary>
	public static int GetTotalCompletion(int env)
	{
		int total = 0;
		for (int i = 0; i < LEVELS_PER_ENV; i++)
		{
			total += GetLevelCompletion(env, i);
		}
		// Integer division truncates: 100, 100, 100 and 99 give 399 / 4 = 99.
		return total / LEVELS_PER_ENV;
	}

	/// <summary>Whether the boss level of the current environment has been won.</summary>
	public static bool IsBossDefeated()
	{
		return (GetInt("Bosses", 0) & (1 << (CurrentEnv - 1))) != 0;
	}

	/// <summary>Whether the current level is the last one of the game.</summary>
	public static bool IsLastStage
	{
		// True only for environment 3, level 4.
		get { return CurrentEnv == MAX_ENV && CurrentLevel == LEVELS_PER_ENV; }
	}

	/// <summary>A level has been unlocked whose friends, abilities, power-ups or environment the world map has yet to show.</summary>
	public static bool HasNew
	{
		get { return GetInt("HasNew", 0) == 1; }
		set { SetInt("HasNew", value ? 1 : 0); }
	}

	/// <summary>The environment (from 1) of the level unlocked last, -1 once shown.</summary>
	public static int UnlockEnv
	{
		get { return GetInt("UnlockEnv", -1); }
		set { SetInt("UnlockEnv", value); }
	}

	/// <summary>The level (from 1) unlocked last, -1 once shown.</summary>
	public static int UnlockLvl
	{
		get { return GetInt("UnlockLvl", -1); }
		set { SetInt("UnlockLvl", value); }
	}

	/// <summary>The level (from 1) whose portal the world map has yet to open, 1 for the first level of a new environment, -1 for none.</summary>
	public static int HasNewLevel
	{
		get { return GetInt("HasNewLevel", -1); }
		set { SetInt("HasNewLevel", value); }
	}

	/// <summary>Greater than 0 while the world map has yet to show a level's completion growing from GetConversionOldAmount to GetConversionNewAmount.</summary>
	public static int DoConvert
	{
		get { return GetInt("DoConvert", 0); }
		set { SetInt("DoConvert", value); }
	}

	/// <summary>The environment (from 1) of the level whose completion grew.</summary>
	public static int GetConversionEnv()
	{
		return GetInt("ConversionEnv", 0);
	}

	/// <summary>The level (from 1) whose completion grew.</summary>
	public static int GetConversionLvl()
	{
		return GetInt("ConversionLvl", 0);
	}

	/// <summary>That level's completion before it grew.</summary>
	public static int GetConversionOldAmount()
	{
		return GetInt("ConversionOld", 0);
	}

	/// <summary>That level's completion after it grew.</summary>
	public static int GetConversionNewAmount()
	{
		return GetInt("ConversionNew", 0);
	}

	/// <summary>The prologue has just been finished; it is kept in the profile as seen.</summary>
	public static bool justFinishedTutorial
	{
		get { return myJustFinishedTutorial; }
		set
		{
			myJustFinishedTutorial = value;
			// Clearing the flag keeps SeenTutorial as it is.
			if (value) SetInt("SeenTutorial", 1);
		}
	}

	/// <summary>Whether the current player has finished the prologue.</summary>
	public static bool HasSeenTutorial()
	{
		return GetInt("SeenTutorial", 0) == 1;
	}

	/// <summary>Whether the current player has seen the ending.</summary>
	public static bool HasSeenEnding()
	{
		return GetInt("SeenEnding", 0) == 1;
	}

	/// <summary>Records that the current player has seen the ending.</summary>
	public static void SetSeenEnding()
	{
		SetInt("SeenEnding", 1);
	}

	/// <summary>Whether the popup on how to use an ability has been shown.</summary>
	public static bool HasSeenHowToUseAbility()
	{
		return GetInt("SeenHowToUseAbility", 0) == 1;
	}

	/// <summary>Records whether the popup on how to use an ability has been shown.</summary>
	public static void SetSeenHowToUseAbility(bool seen)
	{
		SetInt("SeenHowToUseAbility", seen ? 1 : 0);
	}

	/// <summary>Whether the popup on how to use a power-up has been shown.</summary>
	public static bool HasSeenHowToUsePowerUp()
	{
		return GetInt("SeenHowToUsePowerUp", 0) == 1;
	}

	/// <summary>Records whether the popup on how to use a power-up has been shown.</summary>
	public static void SetSeenHowToUsePowerUp(bool seen)
	{
		SetInt("SeenHowToUsePowerUp", seen ? 1 : 0);
	}

	/// <summary>The unlocked abilities (boosters): bit i for SpecialEventsList.BoosterIdx i.</summary>
	public static int boosters
	{
		get { return GetInt("Boosters", 0); }
	}

	/// <summary>The unlocked power-ups (tokens): bit i for SpecialEventsList.SkillIdx i.</summary>
	public static int skills
	{
		get { return GetInt("Tokens", 0); }
	}

	/// <summary>Whether the ability of that index is still locked.</summary>
	public static bool IsBoosterLockedAtIndex(int index)
	{
		return !IsBitSet("Boosters", index);
	}

	/// <summary>Locks or unlocks the ability of that index.</summary>
	public static void SetBoosterLockedAtIndex(int index, bool locked)
	{
		SetBit("Boosters", index, !locked);
	}

	/// <summary>Whether the ability of that index is new to the loadout window.</summary>
	public static bool IsBoosterNewAtIndex(int index)
	{
		return IsBitSet("BoostersNew", index);
	}

	/// <summary>Marks the ability of that index as new to the loadout window, or not.</summary>
	public static void SetBoosterNewAtIndex(int index, bool isNew)
	{
		SetBit("BoostersNew", index, isNew);
	}

	/// <summary>Whether the power-up of that index is still locked.</summary>
	public static bool IsTokenLockedAtIndex(int index)
	{
		return !IsBitSet("Tokens", index);
	}

	/// <summary>Locks or unlocks the power-up of that index.</summary>
	public static void SetTokenLockedAtIndex(int index, bool locked)
	{
		SetBit("Tokens", index, !locked);
	}

	/// <summary>Whether the power-up of that index is new to the loadout window.</summary>
	public static bool IsTokenNewAtIndex(int index)
	{
		return IsBitSet("TokensNew", index);
	}

	/// <summary>Marks the power-up of that index as new to the loadout window, or not.</summary>
	public static void SetTokenNewAtIndex(int index, bool isNew)
	{
		SetBit("TokensNew", index, isNew);
	}

	/// <summary>The ability chosen for the level (a Block.Type), -1 for none.</summary>
	public static int boosterLastUsed
	{
		get { return GetInt("BoosterLastUsed", -1); }
		set { SetInt("BoosterLastUsed", value); }
	}

	/// <summary>The power-up chosen for the level (a Token.Type), -1 for none.</summary>
	public static int tokenLastUsed
	{
		get { return GetInt("TokenLastUsed", -1); }
		set { SetInt("TokenLastUsed", value); }
	}

	/// <summary>The music volume, 0 to 1.</summary>
	public static float VolumeBgm
	{
		get { return PlayerPrefs.GetFloat("VolumeBgm", 1f); }
		set { PlayerPrefs.SetFloat("VolumeBgm", value); }
	}

	/// <summary>The sound effects volume, 0 to 1.</summary>
	public static float VolumeSfx
	{
		get { return PlayerPrefs.GetFloat("VolumeSfx", 1f); }
		set { PlayerPrefs.SetFloat("VolumeSfx", value); }
	}

	/// <summary>1 when the game is to run full screen, else 0.</summary>
	public static int IsFullScreen
	{
		get { return PlayerPrefs.GetInt("IsFullScreen", 0); }
		set { PlayerPrefs.SetInt("IsFullScreen", value); }
	}

	/// <summary>The player's character in the scene: the object tagged Player.</summary>
	public static GameObject PlayerPrefab
	{
		get { return GameObject.FindWithTag("Player"); }
	}

	/// <summary>The scene of the current level: "Prologue" in environment 0, else "Level{env}-{level}", e.g. "Level1-1".</summary>
	public static string GetCurrLevelName()
	{
		if (CurrentEnv == 0)
		{
			return "Prologue";
		}
		return "Level" + CurrentEnv + "-" + CurrentLevel;
	}

	/// <summary>The world map scene of the current environment, "LevelSelection 1" from the prologue.</summary>
	public static string GetCurrLvlSelectionName()
	{
		return "LevelSelection " + Mathf.Max(CurrentEnv, 1);
	}

	private static string Key(int player, string name)
	{
		// Example: Key(2, "Levels") is "Player2_Levels". With no profile, values go under Player0.
		return "Player" + player + "_" + name;
	}

	private static int GetInt(string name, int defaultValue)
	{
		return PlayerPrefs.GetInt(Key(PlayerIndex, name), defaultValue);
	}

	private static void SetInt(string name, int value)
	{
		PlayerPrefs.SetInt(Key(PlayerIndex, name), value);
	}

	private static bool IsBitSet(string name, int index)
	{
		// The shift takes index mod 32, so only 0 to 31 name distinct bits.
		return (GetInt(name, 0) & (1 << index)) != 0;
	}

	private static void SetBit(string name, int index, bool isSet)
	{
		int bits = GetInt(name, 0);
		SetInt(name, isSet ? bits | (1 << index) : bits & ~(1 << index));
	}

	/// <summary>
	/// Keeps the result of the round that just ended when it was won (justWon) in an environment: the level's completion
	/// (the share of its friends saved, as the scoring page counts it) when it beats the best so far, with the growth for
	/// the world map to show; the environment's boss as beaten after its last level; and the next level unlocked, with
	/// the abilities and power-ups that come with it, for the world map to announce.
	/// </summary>
	public static void CompareScores()
	{
		// The flag is cleared before the checks, so a second call for the same round does nothing.
		bool won = justWon;
		justWon = false;
		// The prologue is not scored.
		if (!won || CurrentEnv == 0)
		{
			return;
		}

		int env = CurrentEnv;
		int lvl = CurrentLevel;
		FriendsSavedCounter counter = (FriendsSavedCounter)Object.FindObjectOfType(typeof(FriendsSavedCounter));
		// The float product keeps the fraction until the cast: 7 of 9 saved gives 77.77...,
		// truncated to 77.
		int completion = (int)(counter.savedCount * 100.0f / counter.maxCount);
		int best = GetLevelCompletion(env - 1, lvl - 1);
		// Only a better result is kept. An equal or worse one leaves the best as it is and starts
		// no growth.
		if (completion > best)
		{
			// Completion keys count the environment and level from 0.
			SetInt("Completion" + (env - 1) + "_" + (lvl - 1), completion);
			SetInt("ConversionEnv", env);
			SetInt("ConversionLvl", lvl);
			SetInt("ConversionOld", best);
			SetInt("ConversionNew", completion);
			DoConvert = 1;
		}

		// The boss is the last level; it sets bit env - 1 of Bosses, which is the bit
		// IsBossDefeated reads.
		if (lvl == LEVELS_PER_ENV)
		{
			SetBit("Bosses", env - 1, true);
		}

		// Example: environment 1, level 4 leads to environment 2, level 1. Environment 3, level 4
		// leads to environment 4, which is past MAX_ENV, so nothing is unlocked.
		int nextEnv = lvl < LEVELS_PER_ENV ? env : env + 1;
		int nextLvl = lvl < LEVELS_PER_ENV ? lvl + 1 : 1;
		int nextBit = GetLevelBit(nextEnv - 1, nextLvl - 1);
		// A level that is already unlocked, as on a replay, is not announced again.
		if (nextEnv <= MAX_ENV && (Levels & nextBit) == 0)
		{
			SetInt("Levels", Levels | nextBit);
			HasNew = true;
			UnlockEnv = nextEnv;
			UnlockLvl = nextLvl;
			HasNewLevel = nextLvl;
			// This takes the environment and level from 0.
			SpecialEventsList.DoUnlockSkillsAndBoosters(nextEnv - 1, nextLvl - 1);
		}
	}
}
