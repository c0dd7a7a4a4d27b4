using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// LevelTransition: the loading screen on GUI layer 3. It loads the current level additively under it, with the bar
	/// in a 400x80 box centred just below the middle of the screen (bar at (322, 454, 380, 20)), the level's number above it
	/// and a trivia line at (112, 560); a click anywhere goes on once the bar is full. It keeps the cursor, which the level uses.
	/// </summary>
	private static void LoadingScreen()
	{
		Gui();
		MainCamera();
		Add<CustomCursor>(Obj("Cursor"), c =>
		{
			c._rect = new Rect(0, 0, 32, 32);
			c.images = new[] { Tex("Cursor", 32, 32), Tex("Cursor Down", 32, 32) };
		});
		GameObject loading = Obj("Level Transition");
		Transform t = loading.transform;
		Add<LevelTransition>(loading, l =>
		{
			l.backgroundImage = Tex("Loading Background", 1024, 768);
			l.loadingBox = MapSprite("Loading Box", t, new Rect(0, 0, 400, 80));
			l.loadingBar = MapSprite("Loading Bar", t, new Rect(10, 30, 380, 20));
			l.twitterBird = MapSprite("Twitter Bird", t, new Rect(0, 0, 64, 64));
			l.loadingBarText = MapLabel("Loading Text", t, 150, 6, "");
			l.levelNumber = MapLabel("Level Number", t, 0, 0, "");
			l.levelHint = MapLabel("Trivia", t, 112, 560, "");
			l.triviaKeys = new[] { "TRIVIA_1", "TRIVIA_2", "TRIVIA_3", "TRIVIA_4", "TRIVIA_5", "TRIVIA_6" };
		});
	}
}
