using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The world map (LevelSelection) and the loading screen (LevelTransition), then the rules the map stands on:
/// the next level's unlock as the map shows it, the 2D-to-3D conversion steps, and where its exits lead.
/// Portals are clicked at (360 + 400 i, 600); in the loadout window the abilities sit at (508 + 120 i, 439),
/// the power-ups at (1052 + 120 i, 439), Cancel at (735, 855) and Start at (1185, 855); the popup's OK at (960, 793).
/// </summary>
public class WorldMapTests : Driver
{
	private const string Layout = "Objects Layout FOR ARTISTS/";

	[Fact]
	public void PortalClickFliesTheUfoThereAndTheLoadoutStartsTheLevel()
	{
		NewProfile(3); // levels 1-1 and 1-2
		SpecialEventsList.DoUnlockSkillsAndBoosters(0, 1); // speed
		SpecialEventsList.DoUnlockSkillsAndBoosters(0, 2); // attack and fire blast
		Start("LevelSelection 1");
		Run("wait 1");
		Run("click 1835 50");
		Run("wait 0.1");
		Assert.Contains("\"( Battlefield )\"", Run("screen"));
		Run("click 1565 1000");
		Run("click 1160 600"); // portal 3 is shut
		// 760 = 360 + 400 · 1, the second portal, so CurrentLevel ends as 2.
		Run("click 760 600");
		Run("wait 1");
		Assert.InRange(GameObject.Find("UFO").transform.position.x, -3.84f, -1.3f);
		Assert.InRange(Camera.main.WorldToScreenPoint(GameObject.Find("Portal 2").transform.position).x, 690f, 830f); // under its go icon, at 290 + 400 i
		Run("wait 2");

		string window = Run("screen");
		Assert.Contains("\"Choose your equipment\"", window);
		Assert.Contains("\"Ability New Hint\"", window);
		Assert.Contains("\"Power-up New Hint\"", window);
		// Opening the window has already cleared the new flags the hints stood for.
		Assert.False(PlayerPrefsManager.IsBoosterNewAtIndex(1) || PlayerPrefsManager.IsTokenNewAtIndex(0));
		// 748 = 508 + 120 · 2, the third ability; the click must leave nothing chosen.
		Run("click 748 439"); // shield: locked
		// 628 = 508 + 120 · 1, ability index 1, which Start saves as boosterLastUsed.
		Run("click 628 439"); // attack
		// 1052 is power-up 0: hovering shows its description without choosing it.
		Run("move 1052 439");
		Run("wait 0.1");
		string chosen = Run("screen");
		Assert.Contains("\"Ability Attack Chosen\"", chosen);
		Assert.Contains("\"Ability Speed\"", chosen);
		Assert.Contains("\"Attack Up\"", chosen);
		Assert.Contains(Localization.GetTranslation("POWERUP_DESC_FIREBLAST"), chosen);

		Run("click 735 855"); // Cancel
		Run("wait 1.1");
		Assert.DoesNotContain("Choose your equipment", Run("screen"));
		Run("click 760 600"); // the UFO is there already
		Run("wait 1.1");
		Run("click 1185 855"); // Start
		Run("wait 2.1");
		Assert.Equal("LevelTransition", Run("scene"));
		Assert.Equal(2, PlayerPrefsManager.CurrentLevel);
		Assert.Equal(1, PlayerPrefsManager.boosterLastUsed);
		Assert.Equal(0, PlayerPrefsManager.tokenLastUsed);
	}

	[Fact]
	public void LoadingScreenLoadsTheLevelUnderItThenAClickGoesOn()
	{
		NewProfile(3);
		PlayerPrefsManager.CurrentLevel = 2;
		StandIn("Level1-2", () => { Scenes.MainCamera(); });
		Start("LevelTransition");
		// Unity's == treats a destroyed camera as null, so this reference shows whether the level
		// replaced it.
		Camera screenCamera = Camera.main;
		Run("wait 0.5");
		Run("click 960 600"); // not loaded yet: no effect
		Run("wait 1");
		string loading = Run("screen");
		Assert.Contains("\"Level 1-2\"", loading);
		Assert.Contains("\"Loading...\"", loading);
		// Any of the six trivia keys, TRIVIA_1 to TRIVIA_6, may be drawn.
		Assert.Contains(Enumerable.Range(1, 6), i => loading.Contains("Label [210,875,480,16] \"" + Localization.GetTranslation("TRIVIA_" + i) + "\""));

		Run("wait 2");
		Assert.Contains("Texture [604,708,712,32] \"Loading Bar\"", Run("screen"));
		Assert.Contains("\"Click to continue\"", Run("screen"));
		Assert.True(Timer.pause);
		Assert.True(screenCamera == null && Camera.main != null); // the level's camera took over
		Run("click 960 600");
		Run("wait 5"); // the loading screen fades out and lets the timer go; the level's round then takes it for its intro
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(LevelTransition)));
		Assert.False(Timer.pause);
		Assert.Equal("LevelTransition", Run("scene")); // the level came in additively
	}

	[Fact]
	public void NextLevelUnlockAsTheMapShowsIt()
	{
		// as a won 1-2 leaves it: 1-3 unlocked, with its attack ability and fire blast power-up
		NewProfile(7);
		PlayerPrefsManager.HasNewLevel = 3;
		PlayerPrefsManager.HasNew = true;
		PlayerPrefsManager.UnlockEnv = 1;
		PlayerPrefsManager.UnlockLvl = 3;
		SpecialEventsList.DoUnlockSkillsAndBoosters(0, 2);
		Start("LevelSelection 1");
		Run("wait 0.1");
		Assert.False(Shown("Portal 3"));
		// The UFO starts at the level in HasNewLevel, not where it last stood.
		Assert.Equal(3, PlayerPrefsManager.CurrentLevel); // the UFO waits there
		Assert.Equal(1.28f, GameObject.Find("UFO").transform.position.x, 2);
		Run("wait 0.6");
		Assert.True(Shown("Portal Unlock FX"));
		Assert.Equal(1.28f, GameObject.Find("Portal Unlock FX").transform.position.x, 3);
		Assert.False(Shown("Portal 3"));
		Run("wait 1");
		Assert.True(Shown("Portal 3") && Shown("Portal 3/Portal Glow"));
		Assert.False(Shown("Portal 4"));
		// Once shown, HasNewLevel is reset, so a second visit plays no unlock.
		Assert.Equal(-1, PlayerPrefsManager.HasNewLevel);
		Run("wait 2.2");
		string popup = Run("screen");
		Assert.Contains("\"New ability!\"", popup);
		Assert.Contains("\"Ability Attack\"", popup);
		Run("click 960 793");
		Run("wait 2.3");
		popup = Run("screen");
		Assert.Contains("\"New power-up!\"", popup);
		// Without a closing quote this matches only the start of the label.
		Assert.Contains("\"Fire Blast!", popup);
		Run("click 960 793");
		Run("wait 1.5");
		Assert.DoesNotContain("Popup Window", Run("screen"));
		Assert.False(PlayerPrefsManager.HasNew);
		Run("click 1160 600"); // the new portal is open
		Run("wait 1.1"); // the window slid in: its title is on the screen
		Assert.Contains("\"Choose your equipment\"", Run("screen"));

		// as a won 1-4 leaves it: the city opens, with the cat, announced on the countryside's map
		NewProfile(31);
		PlayerPrefsManager.HasNewLevel = 1;
		PlayerPrefsManager.HasNew = true;
		PlayerPrefsManager.UnlockEnv = 2;
		PlayerPrefsManager.UnlockLvl = 1;
		Start("LevelSelection 1");
		Run("wait 2");
		Assert.Contains("\"New friend!\"", Run("screen"));
		Run("click 960 793");
		Run("wait 2.3");
		Assert.Contains("\"New stage unlocked!\"", Run("screen"));
		Assert.Contains("\"City!\"", Run("screen"));
		Run("click 960 793");
		Run("wait 1.5");
		Assert.Contains("Label [670,968,336,20] \"City\"", Run("screen"));
		Assert.Contains("Label [1070,968,336,20] \"???\"", Run("screen"));
		// 838 = 670 + 336 / 2, the middle of the City label.
		Run("click 838 994");
		Run("wait 2.1");
		Assert.Equal("LevelSelection 2", Run("scene"));
		Run("wait 0.1");
		Assert.True(Shown("Portal 1"));
		Assert.False(Shown("Portal 2"));
	}

	[Fact]
	public void ConversionTurnsTheLevelTo3DOneStepASecondAndTheLastOneRestoresTheWorld()
	{
		// level 1-2 won with all its friends, after a best of 25%
		NewProfile(7);
		Save("Completion0_1", 100);
		Convert(1, 2, 25, 100);
		Start("LevelSelection 1");
		Run("wait 0.1");
		// The old best of 25 % leaves steps 0 and 25 in 3D before the conversion runs.
		Assert.True(Shown(Layout + "Level 2/25/3D/Scenery 2-25 3D") && Shown(Layout + "Level 2/0/3D/Scenery 2-0 3D"));
		Assert.True(Shown(Layout + "Level 2/50/2D/Scenery 2-50 2D"));
		Assert.False(Shown(Layout + "Level 2/50/3D/Scenery 2-50 3D"));
		Assert.True(Shown(Layout + "Level 1/100/2D/Scenery 1-100 2D")); // level 1 not played
		// The bar covers the environment's four levels: 750 full width × (0 + 25 %) / 4 ≈ 47.
		Assert.Contains("Texture [585,50,47,30] \"Bar Purple\"", Run("screen")); // the restoration before, 25 % of one level of four

		Dictionary<int, float> converted = new Dictionary<int, float>();
		// 500 frames of 0.02 s bound the wait to about 10 s; a conversion that never clears
		// DoConvert fails the test instead of hanging.
		for (int frame = 0; frame < 500 && PlayerPrefsManager.DoConvert > 0; frame++)
		{
			Run("wait 0.02");
			if (frame == 60) Assert.Contains("\"Bar Bubble\"", Run("screen"));
			foreach (int step in new[] { 50, 75, 100 })
			{
				// Each step's time is taken the first frame it shows 3D with its 2D hidden.
				if (!converted.ContainsKey(step) && Shown(Layout + "Level 2/" + step + "/3D/Scenery 2-" + step + " 3D")
					&& !Shown(Layout + "Level 2/" + step + "/2D/Scenery 2-" + step + " 2D"))
				{
					converted[step] = Time.time;
				}
			}
		}
		Assert.Equal(0, PlayerPrefsManager.DoConvert);
		// Also fails if a step was never recorded.
		Assert.Equal(new[] { 50, 75, 100 }, converted.OrderBy(c => c.Value).Select(c => c.Key));
		// One step a second, with 0.2 s slack for the 0.02 s polling.
		Assert.InRange(converted[75] - converted[50], 1f, 1.2f);
		Assert.InRange(converted[100] - converted[75], 1f, 1.2f);
		// One restored level does not restore the world map.
		Assert.False(Shown(Layout + "Level All/3D/Map 3D"));
		Run("wait 0.1");
		Assert.True(GUIManager.Instance.IsLayerEnabled(0));
		Assert.Equal("LevelSelection 1", Run("scene"));
		Run("move 960 65");
		Run("wait 1.1");
		string bar = Run("screen");
		// 750 × 100 % / 4 ≈ 187.
		Assert.Contains("Texture [585,50,187,30] \"Bar Purple\"", bar); // slid to 25 %
		Assert.Contains("Box [585,87,264,16] \"Save friends to restore the world\"", bar);

		// the last level of the last environment, every other level restored and every boss beaten
		NewProfile(4095);
		Save("Bosses", 7);
		// i / 4 is the environment and i % 4 the level, both from 0; 4095 = 2¹² − 1 sets all
		// twelve level bits.
		for (int i = 0; i < 12; i++) Save("Completion" + i / 4 + "_" + i % 4, 100);
		PlayerPrefsManager.CurrentEnv = 3;
		PlayerPrefsManager.CurrentLevel = 4;
		Convert(3, 4, 50, 100);
		StandIn("Ending2", () => { });
		Start("LevelSelection 3");
		Run("wait 0.1");
		Assert.Null(GameObject.Find("Fly-by 2D"));
		Assert.Null(GameObject.Find("Fly-by 3D"));
		Assert.True(Shown(Layout + "Level All/2D/Map 2D"));
		// Only level 3-4 is short: 750 × (3 + 50 %) / 4 ≈ 656.
		Assert.Contains("Texture [585,50,656,30] \"Bar Purple\"", Run("screen")); // 87.5 %
		Run("wait 1.9");
		string full = Run("screen");
		Assert.Contains("\"Bar Flash\"", full);
		Assert.Contains("Texture [585,50,750,30] \"Bar Yellow\"", full);
		Assert.Contains("\"Bar Star\"", full);
		Run("wait 10.1");
		Assert.True(Shown(Layout + "Level All/3D/Map 3D"));
		Assert.False(Shown(Layout + "Level All/2D/Map 2D"));
		Assert.NotNull(GameObject.Find("Fly-by 3D"));
		Run("wait 7");
		Assert.Equal("Ending2", Run("scene"));
	}

	[Fact]
	public void StartGoesThroughTheBossCutsceneUntilTheBossIsBeatenAndANewGameToThePrologue()
	{
		StandIn("Cutscene", () => { });
		NewProfile(15);
		// With an ability unlocked the loadout window opens; a profile without one goes straight
		// on.
		PlayerPrefsManager.SetBoosterLockedAtIndex(0, false);
		Start("LevelSelection 1");
		Run("wait 1");
		// 1560 = 360 + 400 · 3, the fourth portal; 15 unlocks four levels.
		Run("click 1560 600");
		Run("wait 3");
		Run("click 1185 855");
		Run("wait 2.1");
		Assert.Equal("Cutscene", Run("scene"));
		// Unity's == counts the destroyed music player as null.
		Assert.True(BGM.Instance == null);

		// Bit 0 of Bosses marks the first boss beaten; 7 marks three.
		Save("Bosses", 1);
		Start("LevelSelection 1");
		Run("wait 1");
		Run("click 1560 600");
		Run("wait 1.1");
		Run("click 1185 855");
		Run("wait 2.1");
		Assert.Equal("LevelTransition", Run("scene"));

		// no ability or power-up yet: no loadout window, straight on
		NewProfile(3);
		Start("LevelSelection 1");
		Run("wait 1");
		Run("click 760 600");
		Run("wait 4");
		Assert.Equal("LevelTransition", Run("scene"));
		Assert.Equal(-1, PlayerPrefsManager.boosterLastUsed);

		// a new game: the UFO flies in and the prologue follows
		NewProfile(1);
		PlayerPrefsManager.justStartedNew = true;
		Start("LevelSelection 1");
		Run("wait 5.5");
		Assert.Equal("LevelTransition", Run("scene"));
		Assert.False(PlayerPrefsManager.justStartedNew);
		Assert.Equal("Prologue", PlayerPrefsManager.GetCurrLevelName());
	}

	/// <summary>A new profile, the current one, with these levels unlocked (bits of PlayerPrefsManager.GetLevelBit).</summary>
	private static void NewProfile(int levels)
	{
		// PlayerCount + 1 gives each call a fresh name, as a test makes several profiles.
		PlayerPrefsManager.CreateNewPlayer("Player " + (PlayerPrefsManager.PlayerCount + 1));
		Save("Levels", levels);
	}

	/// <summary>A growth of a level's completion, as a won round leaves it for the map to show.</summary>
	private static void Convert(int env, int lvl, int from, int to)
	{
		Save("ConversionEnv", env);
		Save("ConversionLvl", lvl);
		Save("ConversionOld", from);
		Save("ConversionNew", to);
		PlayerPrefsManager.DoConvert = 1;
	}

	/// <summary>Sets a value of the current profile that only a won round sets.</summary>
	private static void Save(string key, int value)
	{
		// The PlayerIndex prefix ties the value to the current profile.
		PlayerPrefs.SetInt("Player" + PlayerPrefsManager.PlayerIndex + "_" + key, value);
	}

	/// <summary>Whether the object at that path is drawn.</summary>
	private static bool Shown(string path)
	{
		// The object must exist, since GameObject.Find returns null for a missing path.
		return GameObject.Find(path).GetComponent<Renderer>().enabled;
	}

	/// <summary>A blank scene under the name of one that Play does not build.</summary>
	private static void StandIn(string scene, Action build)
	{
		// A scene the host already has is left as it is.
		if (!Host.SceneNames().Contains(scene)) Engine.RegisterScene(scene, build);
	}
}
