using UnityEngine;

public static partial class Scenes
{
	/// <summary>IntroMovie: the story after the prologue, then the first world map; skippable only when replayed from the menu.</summary>
	private static void IntroMovie()
	{
		Movie("Intro Movie", "LevelSelection 1", false);
	}

	/// <summary>Credits: then the main menu.</summary>
	private static void Credits()
	{
		Movie("Credits Movie", "MainMenu", true);
	}

	/// <summary>Cutscene: the boss's entrance, then the loading screen of the boss level.</summary>
	private static void Cutscene()
	{
		Movie("Boss Cutscene", "LevelTransition", true);
	}

	/// <summary>Ending1: after the last boss, back to the last world map to restore the rest.</summary>
	private static void Ending1()
	{
		Movie("Ending 1", "LevelSelection 3", true);
	}

	/// <summary>Ending2: once the whole world is restored, then the credits.</summary>
	private static void Ending2()
	{
		Movie("Ending 2", "Credits", true);
	}

	/// <summary>A movie scene: the movie over the whole screen with its sound, its music half a second in, then the next scene.</summary>
	private static void Movie(string name, string next, bool allowSkipping)
	{
		Gui();
		MainCamera();
		GameObject screen = Obj("Movie");
		Add<AudioSource>(screen);
		GUIMovie movie = Add<GUIMovie>(screen, m =>
		{
			m._rect = GUIX.fullScreenRect;
			m.movie = new MovieTexture { name = name, duration = 3f, audioClip = new AudioClip { name = name + " Sound", myLength = 3f } };
		});
		GameObject player = Obj("Movie Player");
		Add<AudioSource>(player, a => a.clip = new AudioClip { name = name + " Music", myLength = 2f });
		Add<PlayMovie>(player, p =>
		{
			p.movie = movie;
			p.musicDelay = 0.5f;
			p.nextLevelName = next;
			p.allowSkipping = allowSkipping;
		});
	}
}
