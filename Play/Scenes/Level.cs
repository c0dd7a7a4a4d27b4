using UnityEngine;

public static partial class Scenes
{
	/// <summary>Layers of the level's objects, named as the project's tag manager did.</summary>
	internal const int MonsterLayer = 8, FriendLayer = 9, EnemyLayer = 10, BuildingLayer = 11, PortalLayer = 12;

	/// <summary>
	/// Registers the level scenes: "Prologue" (environment 0), "Level1-1" to "Level3-4" (the fourth level of each
	/// environment is its boss level) and "DemoInsaneLevel" (the insane demo, loaded directly).
	/// </summary>
	private static void RegisterLevels()
	{
		Engine.RegisterScene("Prologue", () => Level(0, 0, false));
		for (int env = 1; env <= 3; env++)
		{
			for (int lvl = 1; lvl <= 4; lvl++)
			{
				int e = env, l = lvl;
				Engine.RegisterScene("Level" + env + "-" + lvl, () => Level(e, l, false));
			}
		}
		Engine.RegisterScene("DemoInsaneLevel", () => Level(3, 4, true));
	}

	/// <summary>
	/// A level of the environment: its own GUI object and main camera (for when it is loaded on its own; the loading
	/// screen's duplicates win when it is loaded additively), the round (MainGame, or MainGameTutorial in the
	/// prologue and the insane demo), the music, the puzzle half on the left of the screen and the battlefield on the right.
	/// </summary>
	private static void Level(int env, int level, bool demo)
	{
		LayerMask.SetLayerName(MonsterLayer, "Monster");
		LayerMask.SetLayerName(FriendLayer, "Friend");
		LayerMask.SetLayerName(EnemyLayer, "Enemy");
		LayerMask.SetLayerName(BuildingLayer, "Building");
		LayerMask.SetLayerName(PortalLayer, "Portal");
		// characters walk through each other; they stand on the ground and go round the buildings
		int[] characters = { MonsterLayer, FriendLayer, EnemyLayer };
		foreach (int a in characters)
		{
			foreach (int b in characters) Physics.IgnoreLayerCollision(a, b);
			Physics.IgnoreLayerCollision(a, PortalLayer);
		}

		Gui();
		Add<CustomCursor>(Obj("Cursor"), c =>
		{
			c._rect = new Rect(0, 0, 32, 32);
			c.images = new[] { Tex("Cursor Up", 32, 32), Tex("Cursor Down", 32, 32), Tex("Cursor Special", 32, 32) };
		});
		Round(env == 0 || demo);
		GameObject bgm = Obj("BGM");
		bgm.tag = "Music";
		Add<AudioSource>(bgm, a => { a.clip = Clip("Music Level " + env, 60f); a.loop = true; });
		Add<BGM>(bgm);

		Transform managers = Obj("Managers").transform;
		PuzzleHalf(env, managers);
		Battlefield(env, level, demo, managers);
		LevelEvents(env, level, demo);
	}

	/// <summary>
	/// The round: MainGame with the objective text, the 3-2-1 countdown digits and the how-to popups of the ability and
	/// the power-up; the pause screen that it enables after the countdown.
	/// </summary>
	private static void Round(bool tutorial)
	{
		GameObject round = Obj("Main Game");
		Transform t = round.transform;
		Add<AudioSource>(round);
		TextLabel objective = Label("Friends To Save", t, new Rect(212, 300, 600, 24), "");
		GUIStaticSprite[] digits = new GUIStaticSprite[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject digit = Obj("Countdown " + (i + 1), t);
			int n = i + 1;
			digits[i] = Add<GUIStaticSpriteWithAlpha>(digit, d =>
			{
				d._rect = new Rect(448, 320, 128, 128);
				d.image = Tex("Countdown " + n, 128, 128);
				d._tint = Color.white;
			});
			Add<GUIRectAnimator>(digit, a => a.duration = 0.5f);
			Add<GUIAlphaAnimator>(digit, a => { a.duration = 0.5f; a.startAlpha = 0f; a.endAlpha = 1f; });
		}
		UsagePopup ability = Popup("Popup Ability", t, "INGAME_HOWTO_ABILITY", "HELP_ENTRY_SPECIAL_1");
		UsagePopup powerUp = Popup("Popup Power-up", t, "INGAME_HOWTO_POWERUP", "HELP_ENTRY_SPECIAL_2");
		System.Action<MainGame> init = m =>
		{
			m.textFriendsToSave = objective;
			m.countdownDigit = digits;
			m.sfxReady = Clip("Ready Go");
			m.sfxCount = Clip("Count");
			m.popupAbility = ability;
			m.popupPowerUp = powerUp;
		};
		if (tutorial) Add<MainGameTutorial>(round, init); else Add<MainGame>(round, init);
		Add<PauseScreen>(Obj("Pause Screen"), p => p.overlayTexture = Tex("Pause Overlay", 16, 16));
	}

	/// <summary>A text label of the GUI, its text a Localization key or blank.</summary>
	private static TextLabel Label(string name, Transform parent, Rect rect, string text)
	{
		return Add<TextLabel>(Obj(name, parent), l =>
		{
			l._rect = rect;
			l._text = text;
			l.textStyle = new GUIStyle();
		});
	}

	/// <summary>A how-to popup: title and description keys, an OK button; it slides in from above the screen.</summary>
	private static UsagePopup Popup(string name, Transform parent, string title, string description)
	{
		GameObject popup = Obj(name, parent);
		Transform p = popup.transform;
		return Add<UsagePopup>(popup, u =>
		{
			u._rect = new Rect(0, 0, 600, 360);
			u.windowBackground = Tex(name, 600, 360);
			u.overlayTexture = Tex("Popup Overlay", 16, 16);
			u.arrowImage = Tex("Popup Arrow", 32, 32);
			u.arrowRect = new Rect(10, 150, 32, 32);
			u.title = Label("Title", p, new Rect(40, 20, 520, 24), title);
			u.subtitle = Label("Subtitle", p, new Rect(40, 50, 520, 24), "");
			u.description = Label("Description", p, new Rect(40, 100, 520, 96), description);
			u.helpHint = Label("Help Hint", p, new Rect(40, 220, 520, 24), "COMMON_USE_HELP_HINT");
			u.buttonOk = Add<ImageButton>(Obj("Button OK", p), b =>
			{
				b._rect = new Rect(236, 280, 128, 48);
				b.normalImage = Tex("Button OK", 128, 48);
				b.hoverImage = Tex("Button OK Hover", 128, 48);
				b.activeImage = Tex("Button OK Active", 128, 48);
				b.textRect = new Rect(0, 0, 128, 48);
				b.textStyle = new GUIStyle();
				b.buttonStyle = new GUIStyle();
			});
			popup.GetComponent<GUIStuffMover>().duration = 0.5f;
		});
	}

	/// <summary>A blank placeholder sound of that length.</summary>
	private static AudioClip Clip(string name, float length = 1f)
	{
		return new AudioClip { name = name, myLength = length };
	}

	/// <summary>A blank placeholder material.</summary>
	private static Material Mat(string name)
	{
		return new Material { name = name };
	}

	/// <summary>An object with a renderer (a textured plane of the original).</summary>
	private static GameObject Plane(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = Obj(name, parent, x, y, z);
		Add<Renderer>(go);
		return go;
	}

	/// <summary>A sprite animation on a plane.</summary>
	private static PlaneSpriteAnimator Sprite(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f, bool loop = false)
	{
		return Add<PlaneSpriteAnimator>(Plane(name, parent, x, y, z), a =>
		{
			a.columns = 4;
			a.rows = 2;
			a.frameCount = 8;
			a.loop = loop;
		});
	}

	/// <summary>A box collider of that size and centre.</summary>
	private static BoxCollider Box(GameObject go, float sx, float sy, float sz, float cx = 0f, float cy = 0f, float cz = 0f, bool trigger = false)
	{
		return Add<BoxCollider>(go, b =>
		{
			b.size = new Vector3(sx, sy, sz);
			b.center = new Vector3(cx, cy, cz);
			b.isTrigger = trigger;
		});
	}

	/// <summary>A prefab of an effect that plays once (explosions, smoke, trails, notes).</summary>
	private static GameObject Effect(string name)
	{
		GameObject prefab = Engine.NewPrefab(name);
		Add<Renderer>(prefab);
		return prefab;
	}
}
