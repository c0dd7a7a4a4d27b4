/*
 * Runs the boot, menu, profile, name-entry, options and movie scenes and checks which scene each
 * step leads to. Console output is captured during each test so that Asked can also count a scene
 * request that the host only logged, and it is handed back on dispose. Tests that need an existing
 * player create one through PlayerPrefsManager before starting the scene, in the fresh save file
 * that Driver gives each test.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The front-end screens run from Play: boot, main menu and profiles, enter name, options, movies.</summary>
public class FrontEndTests : Driver, IDisposable
{
	private readonly TextWriter myOut = Console.Out;
	private readonly StringWriter myLog = new StringWriter();

	public FrontEndTests()
	{
		Console.SetOut(myLog);
	}

	/// <summary>
	/// This restores the console before calling Driver's Dispose, so output goes back to the real
	/// console even if Driver's error check fails.
	/// </summary>
	void IDisposable.Dispose()
	{
		Console.SetOut(myOut);
		Dispose();
	}

	/// <summary>Whether the scene was asked for since the last look: loaded, or logged as not in this build yet.</summary>
	private bool Asked(string scene)
	{
		bool asked = Run("scene") == scene || myLog.ToString().Contains("Level '" + scene + "'");
		// Clearing the log makes each call see only the requests made since the previous call.
		myLog.GetStringBuilder().Clear();
		return asked;
	}

	[Fact]
	public void BootSignsInOrWaitsForTheTimeOutThenOpensTheMainMenu()
	{
		// The static user is saved here and put back in finally, because this test sets it to a
		// name and then to null.
		string user = KongregatePage.user;
		try
		{
			KongregatePage.user = "Ann";
			Start("Splash");
			Assert.Contains("\"Gambit Logo\"", Run("screen"));
			Run("wait 4");
			Assert.Equal("MainMenu", Run("scene"));
			Assert.Equal("Ann", StatisticsManager.Instance.UserName);

			KongregatePage.user = null;
			Start("Splash");
			Run("wait 4");
			Assert.Equal("KongregateLoader", Run("scene"));
			// With no user, the loader is expected to time out within 32 seconds, then stay on its
			// scene until the player clicks.
			Run("wait 32");
			Assert.Contains("Kongregate sign in timed out.", Run("screen"));
			Run("wait 3");
			Assert.Equal("KongregateLoader", Run("scene"));
			Run("click 960 600");
			Run("wait 2");
			Assert.Equal("MainMenu", Run("scene"));
			Assert.False(StatisticsManager.Instance.IsOnKongregate);
		}
		finally
		{
			KongregatePage.user = user;
		}
	}

	[Fact]
	public void FirstTimeMenuButtonsOpenTheirScenesAndQuitAsksFirst()
	{
		// Each row pairs a menu click point with the scene it should open, and the menu is
		// restarted for each row.
		string[,] buttons = { { "960 135", "EnterName" }, { "750 480", "Options" }, { "1170 480", "Credits" }, { "750 600", "IntroMovie" } };
		for (int i = 0; i < buttons.GetLength(0); i++)
		{
			Start("MainMenu");
			Run("wait 2");
			Run("click " + buttons[i, 0]);
			Run("wait 1");
			Assert.Equal(buttons[i, 1], Run("scene"));
		}

		Start("MainMenu");
		Run("wait 2");
		Run("click 750 720");
		Run("wait 1");
		Assert.Contains("\"Do you really want to quit?\"", Run("screen"));
		// The quit dialog alone must not quit; only the confirming click sets Host.Quit.
		Assert.False(Host.Quit);
		Run("click 730 750");
		Assert.True(Host.Quit);
	}

	[Fact]
	public void ReturningPlayerIsWelcomedInTheirEnvironmentAndAskedBeforeANewGame()
	{
		PlayerPrefsManager.CreateNewPlayer("Ann");
		PlayerPrefsManager.CurrentEnv = 2;
		PlayerPrefsManager.justFinishedTutorial = true;
		Start("MainMenu");
		Run("wait 2");
		string screen = Run("screen");
		Assert.Contains("\"Welcome back,\"", screen);
		Assert.Contains("\"Ann\"", screen);
		Assert.NotNull(GameObject.Find("Stage 2(Clone)"));
		Assert.Equal(GameObject.Find("Background1").GetComponent<SetFogControl>().setFogColor, RenderSettings.fogColor);
		Assert.Equal(0.02f, RenderSettings.fogDensity, 4);
		Assert.Equal("Skybox 2", Camera.main.GetComponent<SetSkyboxControl>().skybox.name);

		Run("click 960 135");
		Run("wait 1");
		Assert.Contains("\"Start a new game? Your saved game will be deleted.\"", Run("screen"));
		Run("click 1190 750");
		Run("wait 1");
		Assert.DoesNotContain("Your saved game", Run("screen"));
		Run("click 580 135");
		Run("wait 1");
		Assert.True(Asked("LevelSelection 2"));
	}

	[Fact]
	public void ProfileBoxLoadsDeletesAndCancels()
	{
		PlayerPrefsManager.CreateNewPlayer("Ann");
		PlayerPrefsManager.CreateNewPlayer("Bob");
		Start("MainMenu");
		Run("wait 2");
		Run("click 960 695");
		Run("wait 1");
		Run("click 1010 215");
		Run("click 550 890");
		Run("wait 2");
		Assert.Equal(1, PlayerPrefsManager.PlayerIndex);
		Assert.Contains("\"Ann\"", Run("screen"));

		Run("click 960 695");
		Run("wait 1");
		Run("click 960 890"); // Ann, the current one, is selected: Bob, the first left, comes next
		Run("wait 2");
		Assert.Equal(1, PlayerPrefsManager.PlayerCount);
		Assert.Contains("\"Bob\"", Run("screen"));

		Run("click 960 695");
		Run("wait 1");
		Assert.Contains("\"Profile Box\"", Run("screen"));
		Run("click 1370 890");
		Run("wait 1");
		Assert.DoesNotContain("\"Profile Box\"", Run("screen"));
		Run("click 580 135");
		Run("wait 1");
		Assert.Equal("LevelSelection 1", Run("scene"));
		Assert.Contains("Label [30,38,24,16] \"Bob\"", Run("screen"));
	}

	[Fact]
	public void EnterNameRefusesAnEmptyNameAndCreatesATypedOne()
	{
		Start("EnterName");
		Run("wait 1");
		// Six backspaces, as many as the letters of "Player", should empty the name field before
		// the first confirm.
		for (int i = 0; i < "Player".Length; i++) Run("key Backspace");
		Run("click 1190 750");
		Run("wait 2");
		// The empty name is refused, so no player is created and the rule text is shown.
		Assert.Equal(0, PlayerPrefsManager.PlayerCount);
		Assert.Contains("\"Letters, digits and spaces only, up to 12.\"", Run("screen"));

		Run("type Bob");
		Run("click 1190 750");
		Run("wait 2");
		Assert.Equal(1, PlayerPrefsManager.PlayerCount);
		Assert.Equal("Bob", PlayerPrefsManager.Name);
		Assert.True(Asked("LevelSelection 1"));
	}

	[Fact]
	public void OptionsSlidersPreviewLiveOkKeepsBackRestores()
	{
		Start("Options");
		Run("wait 1");
		AudioSource music = GameObject.Find("BGM").audio;
		AudioSource preview = GameObject.Find("Options Screen").audio;
		Run("down 950 412");
		Run("up 950 412");
		// Pressing and releasing at this point of the music slider should set the music volume to
		// 0.25.
		Assert.Equal(0.25f, music.volume, 2);
		Run("down 1090 537");
		Run("move 1090 537");
		// While the sound slider is held, the preview source should play at the new volume of 0.5.
		Assert.Equal(0.5f, preview.volume, 2);
		Assert.True(preview.isPlaying);
		Run("up 1090 537");
		Run("click 760 900");
		Run("wait 1");
		Assert.Equal("MainMenu", Run("scene"));

		Start("Options");
		Run("wait 1");
		Run("down 810 412");
		Run("up 810 412");
		// The second visit drags music to 0. Leaving by the other button should bring back the
		// 0.25 and 0.5 that the first visit kept.
		Assert.Equal(0f, PlayerPrefsManager.VolumeBgm);
		Run("click 1160 900");
		Run("wait 1");
		Assert.Equal("MainMenu", Run("scene"));
		Assert.Equal(0.25f, PlayerPrefsManager.VolumeBgm, 2);
		Assert.Equal(0.5f, PlayerPrefsManager.VolumeSfx, 2);
	}

	[Fact]
	public void MoviesPlayThenLoadTheNextSceneAndAReplayedIntroIsSkipped()
	{
		string[,] movies = { { "IntroMovie", "LevelSelection 1" }, { "Credits", "MainMenu" }, { "Cutscene", "LevelTransition" }, { "Ending1", "LevelSelection 3" }, { "Ending2", "Credits" } };
		for (int i = 0; i < movies.GetLength(0); i++)
		{
			Start(movies[i, 0]);
			Run("wait 2.5");
			// Each movie must not have asked for its next scene at 2.5 seconds, but must have
			// asked by 3.5 seconds. The movie's name is the failure message.
			Assert.False(Asked(movies[i, 1]), movies[i, 0]);
			Run("wait 1");
			Assert.True(Asked(movies[i, 1]), movies[i, 0]);
		}

		Start("IntroMovie");
		Run("wait 0.5");
		Run("click 960 600");
		Run("wait 0.5");
		// The intro started directly does not react to a click at 0.5 seconds. When it is opened
		// from the menu, the same click should request level selection.
		Assert.False(Asked("LevelSelection 1"));
		Start("MainMenu");
		Run("wait 2");
		Run("click 750 600");
		Run("wait 1");
		Run("click 960 600");
		Run("wait 0.5");
		Assert.True(Asked("LevelSelection 1"));
	}
}
