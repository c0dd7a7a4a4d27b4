using UnityEngine;

public static partial class Scenes
{
	/// <summary>Layers of the level's objects, named as the project's tag manager did.</summary>
	internal const int MonsterLayer = 8, FriendLayer = 9, EnemyLayer = 10, BuildingLayer = 11, PortalLayer = 12;

	/// <summary>The layer of the ground's edges, which the clicks' rays do not look for.</summary>
	internal const int EdgeLayer = 13;

	/// <summary>
	/// Registers the level scenes: "Prologue" (environment 0), "Level1-1" to "Level3-4" (the fourth level of each
	/// environment is its boss level) and "DemoInsaneLevel" (the insane demo, loaded directly).
	/// </summary>
	private static void RegisterLevels()
	{
		// The prologue is environment 0, level 0, which Battlefield never treats as a boss level.
		Engine.RegisterScene("Prologue", () => Level(0, 0, false));
		for (int env = 1; env <= PlayerPrefsManager.MAX_ENV; env++)
		{
			for (int lvl = 1; lvl <= PlayerPrefsManager.LEVELS_PER_ENV; lvl++)
			{
				// The loop variables are copied because the lambdas run later, when the scene
				// loads, and would otherwise all see the values the loops end with.
				int e = env, l = lvl;
				Engine.RegisterScene("Level" + env + "-" + lvl, () => Level(e, l, false));
			}
		}
		// The insane demo reuses environment 3's fourth level, with demo set.
		Engine.RegisterScene("DemoInsaneLevel", () => Level(3, 4, true));
	}

	/// <summary>
	/// A level of the environment: its own GUI object and main camera (for when it is loaded on its own; the loading
	/// screen's duplicates win when it is loaded additively), the round (MainGame, or MainGameTutorial in the
	/// prologue and the insane demo), the music, the puzzle half on the left of the screen and the battlefield on the right.
	/// </summary>
	private static void Level(int env, int level, bool demo)
	{
		// The names are given before anything of the level uses these layers.
		LayerMask.SetLayerName(MonsterLayer, "Monster");
		LayerMask.SetLayerName(FriendLayer, "Friend");
		LayerMask.SetLayerName(EnemyLayer, "Enemy");
		LayerMask.SetLayerName(BuildingLayer, "Building");
		LayerMask.SetLayerName(PortalLayer, "Portal");
		// characters walk through each other and the wrecks; they stand on the ground and go round the buildings
		int[] characters = { MonsterLayer, FriendLayer, EnemyLayer };
		foreach (int a in characters)
		{
			// Same-layer pairs are included, so monsters, friends and enemies each pass through
			// their own kind too.
			foreach (int b in characters) Physics.IgnoreLayerCollision(a, b);
			Physics.IgnoreLayerCollision(a, PortalLayer);
			// Characters ignore the Ignore Raycast layer, so building zones, wrecks, tokens and
			// bullets do not block them.
			Physics.IgnoreLayerCollision(a, Physics.IgnoreRaycastLayer);
		}

		Gui();
		Add<CustomCursor>(Obj("Cursor"), c =>
		{
			c._rect = new Rect(0, 0, 32, 32);
			c.images = new[] { Tex("Cursor Up", 32, 32), Tex("Cursor Down", 32, 32), Tex("Cursor Special", 32, 32) };
		});
		// The third argument picks the tutorial round, used by the prologue and the insane demo.
		Round(env, level, env == 0 || demo);
		GameObject bgm = Obj("BGM");
		bgm.tag = "Music";
		Add<AudioSource>(bgm, a => { a.clip = Clip("Music Level " + env, 60f); a.loop = true; });
		Add<BGM>(bgm);

		Transform managers = Obj("Managers").transform;
		PuzzleHalf(env, managers);
		Battlefield(env, level, demo, managers);
		// This runs last, when every object built above already exists.
		LevelEvents(env, level, demo);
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
			// Four columns by two rows make the eight frames, so frameCount covers the whole
			// sheet.
			a.columns = 4;
			a.rows = 2;
			a.frameCount = 8;
			a.loop = loop;
		});
	}

	/// <summary>Hides the sprite until its script shows it.</summary>
	private static PlaneSpriteAnimator Hidden(PlaneSpriteAnimator sprite)
	{
		// A disabled renderer is listed as "(off)" by Host.Objects.
		sprite.renderer.enabled = false;
		return sprite;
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

	/// <summary>A prefab of a thing that its scripts bring in and keep or take away themselves (tokens, the hit feedback, the particles that follow the monster, trails, wrecks, the scenery's runners).</summary>
	private static GameObject Effect(string name)
	{
		GameObject prefab = Engine.NewPrefab(name);
		Add<Renderer>(prefab);
		return prefab;
	}

	/// <summary>A prefab of an effect that plays once and goes (explosions, smoke, notes): particles of a second whose animator auto-destructs.</summary>
	private static GameObject OneShot(string name)
	{
		GameObject prefab = Effect(name);
		Add<ParticleEmitter>(prefab);
		Add<ParticleAnimator>(prefab, a => a.autodestruct = true);
		return prefab;
	}
}
