using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Where the puzzle is: its world (far from the battlefield, so that neither camera sees the other's objects),
	/// and its camera on the left of the screen, 900 pixels wide, 93.75 pixels a world unit.
	/// </summary>
	internal const float PuzzleX = 100f, PuzzleViewWidth = 0.46875f;

	/// <summary>
	/// The puzzle half of a level: the puzzle camera, and the UFO ("Puzzle/Puzzle UFO") with the board (11 x 13 cells
	/// of 63.28 pixels: column c at x 133.59 + 63.28 c, row r at y 885.94 - 63.28 r on the screen), the stash under it
	/// (at 450, 966, with its hint arrows beside it), the power-up (x 192) and ability (x 708) icons and the monster's
	/// energy bar (x 450) at y 1097, their tooltips above them; the block pool, the ability and
	/// power-up meters and the power-up effects under "Managers". The UFO, the board and the stash start disabled:
	/// MainGame turns them on.
	/// </summary>
	private static void PuzzleHalf(int env, Transform managers)
	{
		GameObject cameraObject = Obj("Puzzle Camera", null, PuzzleX, 0f, -10f);
		Camera puzzleCamera = Add<Camera>(cameraObject, c =>
		{
			c.orthographic = true;
			c.orthographicSize = 6.4f;
			c.rect = new Rect(0f, 0f, PuzzleViewWidth, 1f);
			c.depth = 1f;
		});
		Add<PuzzleCamera>(cameraObject);

		Transform puzzle = Obj("Puzzle", null, PuzzleX).transform;
		GameObject ufoObject = Obj("Puzzle UFO", puzzle);
		Transform ufo = ufoObject.transform;
		Add<AudioSource>(ufoObject);
		Add<PuzzleUFO>(ufoObject, u =>
		{
			u.hoverRange = 0.05f;
			u.propulLeft = Sprite("Propulsion Left", ufo, -3f, -4.6f, 0.5f, true);
			u.propulRight = Sprite("Propulsion Right", ufo, 3f, -4.6f, 0.5f, true);
			u.dropLight1 = Hidden(Sprite("Drop Light 1", ufo, -1f, -6f, 0.5f));
			u.dropLight2 = Hidden(Sprite("Drop Light 2", ufo, 0f, -6f, 0.5f));
			u.dropLight3 = Hidden(Sprite("Drop Light 3", ufo, 1f, -6f, 0.5f));
			u.electrocutes = new[] { Hidden(Sprite("Electrocute Left", ufo, -3.5f, 1f, -2f, true)), Hidden(Sprite("Electrocute Right", ufo, 3.5f, 1f, -2f, true)) };
			u.electrocutedDuration = 2f;
			u.sfxPuzzleOverflow = Clip("Puzzle Overflow");
			u.sfxPuzzleSteam = Clip("Puzzle Steam");
			u.enabled = false;
		});

		GameObject[] explosions = new GameObject[4], trails = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			explosions[i] = OneShot("Block Explosion " + (Block.Type)i);
			trails[i] = Engine.NewPrefab("Block Trail " + (Block.Type)i);
			Add<Renderer>(trails[i]);
			Add<BlockTrail>(trails[i]);
		}

		GameObject boardObject = Obj("Puzzle Board", ufo, 0f, 1f, 0f);
		Add<AudioSource>(boardObject);
		Add<PuzzleBoardShaker>(boardObject, s => s.duration = 0.5f);
		PuzzleBoard board = Add<PuzzleBoard>(boardObject, b =>
		{
			b.puzzleCamera = puzzleCamera;
			b.offset = new Vector2(0.3375f, 0.3375f);
			b.blockSize = Block.blockSize;
			b.stopDuration = 3f;
			b.shakeDuration = 0.5f;
			b.minBlocksToCrash = 3;
			b.minBlocksToShake = 9;
			b.blockExplosion0Prefabs = explosions;
			b.blockExplosion1Prefab = OneShot("Big Explosion");
			b.trailPrefabs = trails;
			b.sfxPuzzleCrashBlock = new System.Collections.Generic.List<AudioClip> { Clip("Crash 1"), Clip("Crash 2"), Clip("Crash 3") };
			b.sfxPuzzleHighlightCrash = Clip("Highlight");
			b.sfxPuzzleBlockAppear = Clip("Block Appear");
			b.sfxBigCrashShake = Clip("Big Crash");
			b.sfxInfiniteCrash = Clip("Infinite Crash");
			b.enabled = false;
		});
		GameObject backlight = Plane("Grid Backlight", boardObject.transform, 0f, 0f, 0.5f);
		Add<LerpAlpha>(backlight, l => { l.startAlpha = 0f; l.endAlpha = 1f; l.duration = 0.5f; });
		Add<LerpBlink>(backlight, l => l.endAlpha = 1f);

		GameObject stashObject = Obj("Puzzle Stash", ufo, 0f, -3.9f, 0f);
		Box(stashObject, 7.425f, 0.675f, 0.2f, 0f, 0f, -1f);
		Add<PuzzleStash>(stashObject, s =>
		{
			s._rect = new Rect(46, 935, 56, 62);
			s.hintArrow = Tex("Stash Hint Arrow", 56, 62);
			s.blockSizeInStash = Block.blockSize;
			s.fillDelay = 0.5f;
			s.randomizedPatternEnabled = true;
			s.enabled = false;
		});

		// the power-up (token) and ability (booster) icons, with their sparkles, and the monster's energy bar
		var token = Icon("Token Container", ufo, -2.75f);
		Add<TokenIconDisplay>(token.icon, d =>
		{
			d.fillIcons = token.fill;
			d.emptyIcons = token.empty;
			d.lockIcon = Mat("Token Lock");
			d.emptyIconRenderer = token.emptyRenderer;
			d.explosionPrefabs = token.explosions;
			d.tooltip = token.tooltip;
		});
		var booster = Icon("Booster Container", ufo, 2.75f);
		booster.icon.tag = "BoosterCtr";
		Add<BoosterIconDisplay>(booster.icon, d =>
		{
			d.fillIcons = booster.fill;
			d.emptyIcons = booster.empty;
			d.lockIcon = Mat("Booster Lock");
			d.emptyIconRenderer = booster.emptyRenderer;
			d.explosionPrefabs = booster.explosions;
			d.tooltip = booster.tooltip;
		});
		GameObject bar = Plane("Energy Bar", ufo, 0f, -5.3f, 0f);
		Add<PlaneSpriteRenderer>(bar);
		Add<EnergyBarDisplay>(bar, e =>
		{
			e.emptyBar = Plane("Empty Bar", bar.transform, 0f, 0f, 0.1f);
			e.fillMaterialBlue = Mat("Energy Fill Blue");
			e.fillMaterialRed = Mat("Energy Fill Red");
			e.emptyMaterialBlue = Mat("Energy Empty Blue");
			e.emptyMaterialRed = Mat("Energy Empty Red");
		});

		// the block pool, whose sprites are cut from one sheet
		GameObject blockPrefab = Engine.NewPrefab("Block");
		Add<Renderer>(blockPrefab);
		Box(blockPrefab, Block.blockSize, Block.blockSize, 0.2f);
		Add<PositionAnimator>(blockPrefab);
		Block block = Add<Block>(blockPrefab);
		GameObject blocks = Obj("Block Manager", managers);
		Add<SpriteManager>(blocks, s => { s.material = Mat("Blocks"); s.material.mainTexture = Tex("Blocks", 256, 256); });
		Add<BlockManager>(blocks, m => { m.blockPrefab = block; m.numOfType = 4; });

		// the ability meters, one a block colour: crashes of the chosen colour charge it
		GameObject boosterEnergy = Obj("Booster Energy Manager", managers);
		Add<AudioSource>(boosterEnergy, a => a.clip = Clip("Booster Sparkle"));
		BoosterEnergy[] boosterMeters = new BoosterEnergy[4];
		for (int i = 0; i < 4; i++)
		{
			Block.Type type = (Block.Type)i;
			boosterMeters[i] = Add<BoosterEnergy>(Obj("Booster Energy " + type, boosterEnergy.transform), e => { e.blockType = type; e.maxEnergy = 30; });
		}
		Add<BoosterEnergyManager>(boosterEnergy, m => { m.containers = boosterMeters; m.trailPrefabs = trails; });

		// the power-up meters, one a token kind: collected tokens charge the chosen one
		GameObject tokenEnergy = Obj("Token Energy Manager", managers);
		Add<AudioSource>(tokenEnergy, a => a.clip = Clip("Token Sparkle"));
		TokenEnergy[] tokenMeters = new TokenEnergy[4];
		for (int i = 0; i < 4; i++)
		{
			Token.Type type = (Token.Type)i;
			tokenMeters[i] = Add<TokenEnergy>(Obj("Token Energy " + type, tokenEnergy.transform), e => { e.tokenType = type; e.maxEnergy = 3; });
		}
		Add<TokenEnergyManager>(tokenEnergy, m => m.containers = tokenMeters);

		// the power-up effects on the board
		GameObject fireBlast = Engine.NewPrefab("Fire Blast");
		Add<AudioSource>(fireBlast);
		GameObject infiniteCrash = Engine.NewPrefab("Infinite Crash");
		Add<AudioSource>(infiniteCrash);
		GameObject slowBoard = Engine.NewPrefab("Slow Puzzle Board");
		Add<AudioSource>(slowBoard);
		TokenEffect[] effects =
		{
			Add<FireBlast>(fireBlast, f =>
			{
				f.tokenType = Token.Type.FireBlast;
				f.explosion0Prefab = OneShot("Fire Explosion");
				f.explosion1Prefab = OneShot("Fire Smoke");
				f.sfxFireBlast = Clip("Fire Blast");
			}),
			Add<InfiniteCrash>(infiniteCrash, f =>
			{
				f.tokenType = Token.Type.InfiniteCrash;
				f.explosion0Prefab = OneShot("Infinite Explosion");
				f.explosion1Prefab = OneShot("Infinite Smoke");
				f.sfxInfiniteCrash = Clip("Infinite Crash");
				f.backlightMaterial = Mat("Backlight Infinite");
				f.boardMaterial = Mat("Backlight Board");
				f.durationInSeconds = 10f;
			}),
			Add<SlowPuzzleBoard>(slowBoard, f =>
			{
				f.tokenType = Token.Type.Slow;
				f.explosion0Prefab = OneShot("Slow Explosion");
				f.explosion1Prefab = OneShot("Slow Smoke");
				f.sfxSlowEffect = Clip("Slow Board");
				f.durationInSeconds = 10f;
			}),
		};
		Add<TokenEffectManager>(Obj("Token Effect Manager", managers), m => m.effectPrefabs = effects);
	}

	/// <summary>An icon of the UFO that fills with its meter: its sparkle, its empty icon, its tooltip, its materials and explosions.</summary>
	private static (GameObject icon, GUITooltip tooltip, Renderer emptyRenderer, Material[] fill, Material[] empty, GameObject[] explosions) Icon(string name, Transform ufo, float x)
	{
		GameObject icon = Plane(name, ufo, x, -5.3f, 0f);
		Transform t = icon.transform;
		Box(icon, 0.8f, 0.8f, 0.2f);
		Add<PlaneSpriteRenderer>(icon);
		Sprite("Sparkle Icon", t, 0f, 0f, -0.2f);
		Renderer emptyRenderer = Plane("Empty Icon", t, 0f, 0f, 0.1f).GetComponent<Renderer>();
		GUITooltip tooltip = Add<GUITooltip>(Obj("Tooltip", t), g =>
		{
			g._rect = new Rect(x < 0 ? 106 : 419, 969, 375, 0);   // grows to its text on hover, back to minSize when left
			g.style = new GUIStyle();
			g.minSize = new Vector2(375, 0);
			g.fixedWidth = 375;
		});
		Material[] fill = new Material[4], empty = new Material[4];
		GameObject[] explosions = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			fill[i] = Mat(name + " Fill " + i);
			empty[i] = Mat(name + " Empty " + i);
			explosions[i] = OneShot(name + " Explosion " + i);
		}
		return (icon, tooltip, emptyRenderer, fill, empty, explosions);
	}
}
