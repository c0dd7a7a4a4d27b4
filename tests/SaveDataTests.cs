/*
 * Exercises player profiles through PlayerPrefsManager: creating and deleting them, level unlock
 * bits, completion totals, and a save read back from the file. It also scans the source for
 * localization keys and signs in with and without a Kongregate user. Profile values sit in
 * PlayerPrefs under keys that start with Player{index}_, and several tests write those keys
 * directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SaveDataTests : Driver
{
	[Fact]
	public void NewGameStartsFromScratchOverAnOldProfile()
	{
		Assert.Equal(1, PlayerPrefsManager.CurrentEnv); // the menu's background before any profile
		PlayerPrefsManager.CreateNewPlayer("Ann");
		PlayerPrefsManager.CurrentEnv = 2;
		PlayerPrefsManager.justFinishedTutorial = true;
		SpecialEventsList.DoUnlockSkillsAndBoosters(0, 1);
		// A second profile with a name already in use throws DuplicateNameException.
		Assert.Throws<DuplicateNameException>(() => PlayerPrefsManager.CreateNewPlayer("Ann"));

		// what EnterName does for a new game
		while (PlayerPrefsManager.PlayerCount > 0)
		{
			// Each pass deletes the profile at index PlayerCount, the highest, until none are
			// left.
			PlayerPrefsManager.DeleteFromPlayerPrefs(PlayerPrefsManager.PlayerCount);
		}
		Assert.Equal(0, PlayerPrefsManager.PlayerIndex); // none left, none current
		PlayerPrefsManager.CreateNewPlayer("Bob");

		Assert.Equal(1, PlayerPrefsManager.PlayerCount);
		Assert.Equal("Bob", PlayerPrefsManager.GetPlayerName(PlayerPrefsManager.PlayerIndex));
		Assert.Equal("Level1-1", PlayerPrefsManager.GetCurrLevelName());
		// Only the first level's bit is set: GetLevelBit(0, 0) is 1.
		Assert.Equal(1, PlayerPrefsManager.Levels);
		Assert.False(PlayerPrefsManager.HasSeenTutorial());
		// A zero OR means both masks are zero.
		Assert.Equal(0, PlayerPrefsManager.boosters | PlayerPrefsManager.skills);
		Assert.Equal(-1, PlayerPrefsManager.boosterLastUsed);

		// the world map sends a new game into the prologue, and back to the first map after it
		PlayerPrefsManager.CurrentEnv = 0;
		// Environment 0 stands for the prologue.
		Assert.Equal("Prologue", PlayerPrefsManager.GetCurrLevelName());
		Assert.Equal("LevelSelection 1", PlayerPrefsManager.GetCurrLvlSelectionName());
	}

	[Fact]
	public void UnlocksAndCompletionAreReadAsTheWorldMapReadsThem()
	{
		PlayerPrefsManager.CreateNewPlayer("Ann");
		for (int env = 0; env < PlayerPrefsManager.MAX_ENV; env++)
		{
			for (int lvl = 0; lvl < PlayerPrefsManager.LEVELS_PER_ENV; lvl++)
			{
				// Shifted down by env times LEVELS_PER_ENV and masked to four bits, each level's
				// bit is 1 << lvl, so every environment gets its own block of bits.
				Assert.Equal(1 << lvl, (PlayerPrefsManager.GetLevelBit(env, lvl) >> (env * PlayerPrefsManager.LEVELS_PER_ENV)) & 0xF);
			}
		}

		// reaching level 1-2 brings the speed ability: unlocked and new, the others still locked
		SpecialEventsList.DoUnlockSkillsAndBoosters(0, 1);
		Assert.False(PlayerPrefsManager.IsBoosterLockedAtIndex(0));
		Assert.True(PlayerPrefsManager.IsBoosterNewAtIndex(0));
		Assert.True(PlayerPrefsManager.IsBoosterLockedAtIndex(1));
		PlayerPrefsManager.SetBoosterNewAtIndex(0, false);
		// Clearing the new flag does not lock the ability again.
		Assert.False(PlayerPrefsManager.IsBoosterLockedAtIndex(0));
		Assert.True(PlayerPrefsManager.IsTokenLockedAtIndex(0));

		// an environment is restored only when all its levels are (completion as saved: Player{n}_Completion{env}_{lvl})
		for (int lvl = 0; lvl < 3; lvl++) PlayerPrefs.SetInt("Player1_Completion0_" + lvl, 100);
		PlayerPrefs.SetInt("Player1_Completion0_3", 75);
		// 93 matches the four values averaged and truncated: (3 × 100 + 75) / 4 = 93.75.
		Assert.Equal(93, PlayerPrefsManager.GetTotalCompletion());
		PlayerPrefs.SetInt("Player1_Completion0_3", 100);
		Assert.Equal(100, PlayerPrefsManager.GetTotalCompletion(0));
		// Environment 1 has no completion saved, so it totals 0.
		Assert.Equal(0, PlayerPrefsManager.GetTotalCompletion(1));
	}

	[Fact]
	public void TheProloguePlaysUnsavedSoAGameLeftInItGoesOnFromTheSavedEnvironment()
	{
		PlayerPrefsManager.CreateNewPlayer("Ann");
		PlayerPrefsManager.CurrentEnv = 0; // the world map starts the prologue
		PlayerPrefsManager.CurrentLevel = 0;
		Assert.Equal("Prologue", PlayerPrefsManager.GetCurrLevelName());

		// Setting the index reloads the saved profile, whose environment is still the first one.
		PlayerPrefsManager.PlayerIndex = 1; // the profile loaded again
		Start("MainMenu"); // its background is the saved environment's
		Run("wait 2");
		Assert.Equal("Level1-1", PlayerPrefsManager.GetCurrLevelName());
		Assert.Contains("\"Ann\"", Run("screen"));
	}

	[Fact]
	public void SavedGameComesBackFromTheFile()
	{
		PlayerPrefsManager.CreateNewPlayer("Ann");
		PlayerPrefsManager.CurrentEnv = 2;
		PlayerPrefsManager.CurrentLevel = 3;
		PlayerPrefsManager.tokenLastUsed = 1;
		PlayerPrefsManager.VolumeSfx = 0.25f;
		PlayerPrefsManager.justFinishedTutorial = true;
		PlayerPrefsManager.SaveToPlayerPrefs();

		PlayerPrefs.path = PlayerPrefs.path; // the game starts again: PlayerPrefs read from the file
		// Init rebuilds the manager's values from the prefs just read back, so the checks below
		// see the saved values.
		PlayerPrefsManager.Init();

		Assert.Equal("Ann", PlayerPrefsManager.Name);
		Assert.Equal("Level2-3", PlayerPrefsManager.GetCurrLevelName());
		Assert.Equal(1, PlayerPrefsManager.tokenLastUsed);
		Assert.Equal(0.25f, PlayerPrefsManager.VolumeSfx);
		Assert.True(PlayerPrefsManager.HasSeenTutorial());
	}

	[Fact]
	public void EveryKeyTheCodeUsesHasAnEnglishText()
	{
		string src = Path.Combine(FindRoot(), "src");
		// Collects each literal key passed to GetTranslation or instance.Get, then adds the keys
		// the game builds from names at run time, which the scan cannot find. The grade keys alone
		// come to 15, five grades times three.
		string[] keys = Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories)
			.SelectMany(f => Regex.Matches(File.ReadAllText(f), @"(?:GetTranslation|instance\.Get)\s*\(\s*""([^""]+)""\s*\)").Select(m => m.Groups[1].Value))
			.Concat(new[] { "COW", "CAT", "MONKEY", "BEAR" }.SelectMany(n => new[] { "FRIEND_NAME_" + n, "FRIEND_DESC_" + n }))
			.Concat(new[] { "SPEED", "ATTACK", "SHIELD", "HEALFRIENDS" }.SelectMany(n => new[] { "ABILITY_NAME_" + n, "ABILITY_DESC_" + n }))
			.Concat(new[] { "FIREBLAST", "WILDCARD", "INFINITE", "SLOW" }.SelectMany(n => new[] { "POWERUP_NAME_" + n, "POWERUP_DESC_" + n }))
			.Concat(new[] { "ENV_NAME_1", "ENV_NAME_2", "ENV_NAME_3" })
			.Concat("ABCDF".SelectMany(g => new[] { 1, 2, 3 }.Select(n => "SCORING_" + g + "_" + n)))
			.Distinct().ToArray();

		// The count check means an empty scan fails instead of passing.
		Assert.True(keys.Length > 60);
		// An unknown key comes back unchanged (see NO_SUCH_KEY), so a key equal to its own text
		// has no English entry.
		Assert.DoesNotContain(keys, k => Localization.GetTranslation(k) == k);
		Assert.Equal("OK", Localization.instance.Get("MENU_BTN_OK"));
		Assert.Equal("NO_SUCH_KEY", Localization.GetTranslation("NO_SUCH_KEY"));
		Assert.Contains("Ann", new DuplicateNameException("Ann").Message);
	}

	[Fact]
	public void SignInThroughKongregateAndWithout()
	{
		string user = KongregatePage.user;
		try
		{
			Start("Test1");
			// The page answers the object named by SetLoaderObjectName, so a test loader with that
			// name receives the reply.
			new GameObject("Kongregate Loader").AddComponent<Loader>();
			StatisticsManager stats = StatisticsManager.Instance;
			stats.SetLoaderObjectName("Kongregate Loader");
			KongregatePage.scores.Clear();

			KongregatePage.user = null;
			// With no user, Init leaves the game off Kongregate, and a submitted score is dropped.
			stats.Init();
			stats.SubmitScore("Enemies_Killed", 1);
			Assert.False(stats.IsOnKongregate);
			Assert.Empty(KongregatePage.scores);

			KongregatePage.user = "Ann";
			stats.Init();
			stats.SubmitScore("Best_Time_1_1", 61000);
			Assert.True(stats.IsOnKongregate);
			Assert.Equal("Ann", stats.UserName);
			Assert.Equal(new uint[] { 61000 }, KongregatePage.scores["Best_Time_1_1"]);
		}
		finally
		{
			// The page's user is restored even when an assertion fails.
			KongregatePage.user = user;
		}
	}

	/// <summary>The loader object that the page answers, as KongregateLoader is.</summary>
	private class Loader : MonoBehaviour
	{
		/// <summary>
		/// Forwards the page's reply to StatisticsManager in the same way the game's own loader
		/// does.
		/// </summary>
		private void OnKongregateAPILoaded(string userInfoString)
		{
			StatisticsManager.Instance.OnKongregateAPILoaded(userInfoString);
		}
	}

	private static string FindRoot()
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Game.slnx"))) dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
		return dir;
	}
}
