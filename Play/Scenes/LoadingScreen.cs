using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// LevelTransition: the loading screen on GUI layer 3. It loads the current level additively under it, with the bar
	/// in a 750x124 box centred just below the middle of the screen (bar at (604, 708, 712, 32)), the level's number above it
	/// and a trivia line at (210, 875); a click anywhere goes on once the bar is full. It keeps the cursor, which the level uses.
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
			l.backgroundImage = Tex("Loading Background", 1920, 1200);
			l.loadingBox = MapSprite("Loading Box", t, new Rect(0, 0, 750, 124));
			l.loadingBar = MapSprite("Loading Bar", t, new Rect(19, 46, 712, 32));
			l.twitterBird = MapSprite("Twitter Bird", t, new Rect(0, 0, 120, 100));
			l.loadingBarText = MapLabel("Loading Text", t, 281, 9, "");
			l.levelNumber = MapLabel("Level Number", t, 0, 0, "");
			l.levelHint = MapLabel("Trivia", t, 210, 875, "");
			l.triviaKeys = new[] { "TRIVIA_1", "TRIVIA_2", "TRIVIA_3", "TRIVIA_4", "TRIVIA_5", "TRIVIA_6" };
		});
	}
}
