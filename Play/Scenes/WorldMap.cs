using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Where the world map's portals stand across, in world units; the camera shows 156.25 GUI pixels a unit.</summary>
	private static readonly float[] ourPortalX = { -3.84f, -1.28f, 1.28f, 3.84f };

	/// <summary>
	/// LevelSelection 1, 2 and 3: the world map of an environment, seen by an orthographic camera at 156.25 pixels a unit
	/// (world x = (gui x - 960) / 156.25, world y = (600 - gui y) / 156.25). Four portals stand on the ground line at GUI
	/// (360 + 400 i, 600), each under an invisible 200x200 level button, its go icon (290 + 400 i, 390, 140, 100), its
	/// tooltip (265 + 400 i, 344, 190, 44) and its new hint (300 + 400 i, 406, 120, 75), as LevelSelection moves them;
	/// the UFO hovers above them at GUI y 287.5. The bottom bar holds the three environment tabs at GUI
	/// (250 + 400 i, 950, 376, 88), under the new environment's hint at (778, 867) or (1180, 867), and the menu button at
	/// (1545, 950, 300, 88); the top bar the player's name, the restoration bar and the help button at (1780, 12, 110, 76).
	/// The loadout window (1120x690, centred at (400, 255)) and the unlock popup (940x530 at (490, 335)) go on layer 1.
	/// Under "Objects Layout FOR ARTISTS" each level has a 2D and a 3D set for each conversion step (0, 25, 50, 75, 100),
	/// and "Level All" one set for the whole map once it is restored; a 2D fly-by and a 3D one (off until then).
	/// </summary>
	private static void WorldMap(int env)
	{
		Gui();
		GameObject cameraObject = MainCamera();
		Camera camera = cameraObject.GetComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 3.84f;
		GameObject bgm = Obj("BGM");
		Add<AudioSource>(bgm, a => { a.clip = new AudioClip { name = "Map Music", myLength = 60f }; a.loop = true; });
		Add<BGM>(bgm);

		GameObject mapObject = Obj("Level Selection");
		Transform map = mapObject.transform;
		Add<AudioSource>(mapObject);
		LevelSelection selection = Add<LevelSelection>(mapObject, s =>
		{
			s._rect = GUIX.fullScreenRect;
			s.overlayTexture = Tex("Overlay", 16, 16);
			s.sfxLevelUnlocked = new AudioClip { name = "Level Unlocked" };
			s.sfxLevelConvert = new AudioClip { name = "Level Convert" };
			s.sfxNewUnlocked = new AudioClip { name = "New Unlocked" };
			s.sfxConvert = new List<AudioClip> { new AudioClip { name = "Convert 1" }, new AudioClip { name = "Convert 2" } };
			s.topUI = Add<GUIStaticSprite>(Obj("Top Bar", map), p => { p._rect = new Rect(0, 0, 1920, 100); p.image = Tex("Map Top Bar", 1920, 100); });
			s.nameText = MapLabel("Player Name", map, 30, 38, "");
			s.buttonHelp = MapButton("Help Button", map, new Rect(1780, 12, 110, 76), "Help");
			s.iconGo = MapSprite("Go Icon", map, new Rect(0, 390, 140, 100));
			s.toolTip = MapButton("Conversion Tooltip", map, new Rect(0, 344, 190, 44), "");
			s.newHintMain = MapSprite("New Hint", map, new Rect(0, 406, 120, 75));
			for (int i = 0; i < PlayerPrefsManager.MAX_ENV; i++)
			{
				ImageButton tab = MapButton("Environment Tab " + (i + 1), map, new Rect(250 + 400 * i, 950, 376, 88), "");
				tab.activeImage = Tex("Tab Active", 376, 88);
				tab.lockedImage = Tex("Tab Locked", 376, 88);
				s.buttonEnv.Add(tab);
				s.bottomLabel.Add(TabLabel("Environment Label " + (i + 1), map, tab.rect));
			}
			s.buttonMainMenu = MapButton("Main Menu Button", map, new Rect(1545, 950, 300, 88), "");
			s.bottomLabel.Add(TabLabel("Main Menu Label", map, s.buttonMainMenu.rect));
			for (int i = 0; i < PlayerPrefsManager.LEVELS_PER_ENV; i++)
			{
				ImageButton level = MapButton("Level Button " + (i + 1), map, new Rect(260 + 400 * i, 500, 200, 200), "");
				level.normalImage = null;
				level.lockedImage = Tex("Portal Locked", 200, 200);
				s.buttonLevel.Add(level);
			}
		});

		// the restoration bar in the top bar
		GameObject barObject = Obj("World Restoration Bar", map);
		Transform bar = barObject.transform;
		selection.worldBar = Add<WorldRestorationBar>(barObject, b =>
		{
			b._rect = new Rect(585, 12, 750, 120); // its group holds the tooltip under the bar
			b.progressBarTitle = MapLabel("Bar Title", bar, 0, 0, "World Restoration");
			b.effectFlash = MapSprite("Bar Flash", bar, new Rect(0, 25, 750, 50));
			b.effectBubble = MapSprite("Bar Bubble", bar, new Rect(0, 25, 60, 50));
			b.effectStar = MapSprite("Bar Star", bar, new Rect(690, 25, 60, 50));
			b.effectStar._animate = b.effectStar._playOnce = true; // played once, for a second, when the bar fills
			b.effectStar.fps = 1f;
			b.arrowBarYellow = Add<GUIStaticSprite>(Obj("Bar Full", bar), p => { p._rect = new Rect(0, 38, 750, 30); p.image = Tex("Bar Yellow", 750, 30); });
			b.arrowBarPurple = Tex("Bar Purple", 750, 30);
			b.tooltip = Add<GUITooltip>(Obj("Bar Tooltip", bar), t =>
			{
				t._rect = new Rect(0, 75, 0, 0);
				t.style = new GUIStyle();
				t.text = "Save friends to restore the world";
			});
		});

		selection.windowPopup = UnlockPopupWindow(env);
		selection.errorPopup = MapErrorPopup();
		selection.btsWindow = LoadoutWindow();

		// the UFO, the portals and the unlock effect
		GameObject ufo = Obj("UFO", null, ourPortalX[0], 2f, 0f);
		Add<MeshRenderer>(ufo);
		Add<AudioSource>(ufo, a => a.clip = new AudioClip { name = "UFO Fly", myLength = 1.5f });
		selection.ufo = ufo;
		for (int i = 0; i < PlayerPrefsManager.LEVELS_PER_ENV; i++)
		{
			GameObject portal = Obj("Portal " + (i + 1), null, ourPortalX[i], 0f, 0f);
			Add<MeshRenderer>(portal);
			Add<MeshRenderer>(Obj("Portal Glow", portal.transform));
			selection.portal.Add(portal);
		}
		GameObject fx = Obj("Portal Unlock FX", null, 0f, 0f, -0.5f);
		Add<MeshRenderer>(fx);
		Add<PlaneSpriteAnimator>(fx, a => { a.columns = 4; a.rows = 2; a.frameCount = 8; a.fps = 10f; });
		selection.portalUnlockFx = fx;
		selection.portalUnlockParticles = MapParticles("Portal Unlock Particles");
		selection.conversionParticles = MapParticles("Conversion Particles");
		selection.worldConversionParticles = MapParticles("World Conversion Particles");

		// the 2D and 3D sets, one pair for each level and conversion step, and one for the whole map
		Transform layout = Obj("Objects Layout FOR ARTISTS").transform;
		for (int i = 0; i <= PlayerPrefsManager.LEVELS_PER_ENV; i++)
		{
			Transform level = Obj("Level " + ProgressManager.SECTION[i], layout, i < PlayerPrefsManager.LEVELS_PER_ENV ? ourPortalX[i] : 0f, -1.5f, 0f).transform;
			if (i == PlayerPrefsManager.LEVELS_PER_ENV)
			{
				MapScenery(level, "Map");
				continue;
			}
			foreach (int step in ProgressManager.CompletionLimit)
			{
				MapScenery(Obj(step.ToString(), level, (step - 50) / 50f, 0f, 0f).transform, "Scenery " + (i + 1) + "-" + step);
			}
		}

		// the fly-bys: the 3D one flies once the map is restored
		selection.flyByObject2D.Add(MapFlyBy("Fly-by 2D", "Paper Plane"));
		GameObject flyBy3D = MapFlyBy("Fly-by 3D", "Jet");
		flyBy3D.active = false;
		selection.flyByObject3D.Add(flyBy3D);

		HelpOverlay();
	}

	/// <summary>A 2D and a 3D version of a piece of scenery under the folder.</summary>
	private static void MapScenery(Transform folder, string name)
	{
		Add<MeshRenderer>(Obj(name + " 2D", Obj("2D", folder).transform));
		Add<MeshRenderer>(Obj(name + " 3D", Obj("3D", folder).transform));
	}

	/// <summary>A prefab of a particle burst.</summary>
	private static GameObject MapParticles(string name)
	{
		GameObject prefab = Engine.NewPrefab(name);
		prefab.AddComponent<ParticleEmitter>();
		return prefab;
	}

	/// <summary>A fly-by that sends a plane across the sky now and then.</summary>
	private static GameObject MapFlyBy(string name, string plane)
	{
		GameObject prefab = Engine.NewPrefab(plane);
		prefab.AddComponent<MeshRenderer>();
		prefab.AddComponent<AudioSource>();
		GameObject flyBy = Obj(name);
		Add<FlyByObject>(flyBy, f =>
		{
			f.flyingObjectPrefab = prefab;
			f.minStartPosition = new Vector3(-7f, 2.5f, 1f);
			f.maxStartPosition = new Vector3(7f, 3.2f, 1f);
			f.minSpeed = 0.04f;
			f.maxSpeed = 0.08f;
			f.defaultImageFacing = FlyByObject.Direction.Left;
			f.flightDirection = FlyByObject.Direction.DoNotCare;
			f.startDelay = 2f;
			f.minWaitDelay = 4f;
			f.maxWaitDelay = 8f;
			f.sinMotionAmplitude = 0.2f;
		});
		return flyBy;
	}

	/// <summary>
	/// The popup that announces a new friend, ability, power-up or environment: 940x530 at (490, 335), its OK button
	/// at (810, 755, 300, 76) and its help button at (528, 755, 226, 76) on screen.
	/// </summary>
	private static UnlockPopup UnlockPopupWindow(int env)
	{
		GameObject popupObject = Obj("Unlock Popup");
		Transform popup = popupObject.transform;
		return Add<UnlockPopup>(popupObject, p =>
		{
			p._rect = new Rect(490, 335, 940, 530);
			p.window = Tex("Popup Window", 940, 530);
			p.lockGraphic = Tex("Popup Lock", 60, 50);
			foreach (string name in new[] { "Cow", "Cat", "Monkey", "Bear" }) p.friendIcon.Add(Tex("Friend " + name, 188, 156));
			foreach (string name in new[] { "Speed", "Attack", "Shield", "Heal Friends" }) p.boosterIcon.Add(Tex("Ability " + name, 188, 156));
			foreach (string name in new[] { "Fire Blast", "Wild Card", "Infinite", "Slow" }) p.skillIcon.Add(Tex("Power-up " + name, 188, 156));
			for (int i = 1; i <= PlayerPrefsManager.MAX_ENV; i++) p.stageIcon.Add(Tex("Environment " + i, 376, 188));
			p.buttonPopupOk = MapButton("OK Button", popup, new Rect(320, 420, 300, 76), "");
			p.buttonHelp = MapButton("Help Button", popup, new Rect(38, 420, 226, 76), "Help");
			p.textTitle = MapLabel("Title", popup, 38, 25, "");
			p.textTitle.autoSize = false;
			p.textTitle._rect = new Rect(38, 25, 864, 38);
			p.textDescription = MapLabel("Description", popup, 262, 94, "");
			p.textDescription.autoSize = false;
			p.textDescription._rect = new Rect(262, 94, 640, 282);
			p.textHelpHint = MapLabel("Help Hint", popup, 282, 375, "");
			p.overlayTexture = Tex("Overlay", 16, 16);
			p.inventoryRect = new Rect(38, 94, 188, 156);
			p.stageRect = new Rect(38, 94, 376, 188);
			p.lockRectLeft = new Rect(15, 13, 60, 50);
			p.lockRectRight = new Rect(865, 13, 60, 50);
		});
	}

	/// <summary>The error popup that the map keeps ready (it never shows it), at the y 460 that ErrorPopup slides it to.</summary>
	private static ErrorPopup MapErrorPopup()
	{
		GameObject popupObject = Obj("Error Popup");
		return Add<ErrorPopup>(popupObject, p =>
		{
			p._rect = new Rect(490, 460, 940, 376);
			p.windowBackground = Tex("Error Window", 940, 376);
			p.buttonOk = MapButton("OK Button", popupObject.transform, new Rect(320, 280, 300, 76), "MENU_BTN_OK");
			p.msgError = MapLabel("Message", popupObject.transform, 38, 62, "");
		});
	}

	/// <summary>
	/// The loadout window, 1120x690 and centred: abilities at window (56 + 120 i, 140, 104, 88), power-ups at
	/// (600 + 120 i, 140, 104, 88), each with its tooltip below, Cancel at (185, 562, 300, 76) and Start at (635, 562, 300, 76).
	/// On screen the abilities' centres are (508 + 120 i, 439), the power-ups' (1052 + 120 i, 439), Cancel (735, 855),
	/// Start (1185, 855); a new one's hint goes at window (x + 80, y - 50) of its button, as the window puts it.
	/// </summary>
	private static BoosterTokenSelectionWindow LoadoutWindow()
	{
		GameObject windowObject = Obj("Loadout Window");
		Transform window = windowObject.transform;
		Add<GUIStuffMover>(windowObject);
		string[] boosters = { "Speed", "Attack", "Shield", "Heal Friends" }, tokens = { "Fire Blast", "Wild Card", "Infinite", "Slow" };
		return Add<BoosterTokenSelectionWindow>(windowObject, w =>
		{
			w._rect = new Rect(0, 0, 1120, 690);
			w.windowBackground = Tex("Loadout Window", 1120, 690);
			w.overlayTexture = Tex("Overlay", 16, 16);
			w.windowTitle = MapLabel("Title", window, 38, 25, "");
			w.boosterLabel = MapLabel("Ability Label", window, 56, 100, "");
			w.tokenLabel = MapLabel("Power-up Label", window, 600, 100, "");
			w.boosterDescription = MapLabel("Ability Name", window, 56, 244, "");
			w.tokenDescription = MapLabel("Power-up Name", window, 600, 244, "");
			w.buttonCancel = MapButton("Cancel Button", window, new Rect(185, 562, 300, 76), "");
			w.buttonStart = MapButton("Start Button", window, new Rect(635, 562, 300, 76), "");
			w.tooltips = new BoosterTokenTooltip[8];
			for (int i = 0; i < 4; i++)
			{
				w.boosters[i] = LoadoutToggle("Ability " + boosters[i], window, new Rect(56 + 120 * i, 140, 104, 88));
				w.tokens[i] = LoadoutToggle("Power-up " + tokens[i], window, new Rect(600 + 120 * i, 140, 104, 88));
				w.tooltips[i] = LoadoutTooltip("Power-up Tooltip " + (i + 1), window, new Rect(580, 288, 526, 250));
				w.tooltips[i + 4] = LoadoutTooltip("Ability Tooltip " + (i + 1), window, new Rect(38, 288, 526, 250));
			}
			w.newHints[0] = MapSprite("Power-up New Hint", window, new Rect(0, 0, 76, 62));
			w.newHints[1] = MapSprite("Ability New Hint", window, new Rect(0, 0, 76, 62));
		});
	}

	/// <summary>An ability or power-up button that stays pressed when chosen.</summary>
	private static ToggleImageButton LoadoutToggle(string name, Transform parent, Rect rect)
	{
		return Add<ToggleImageButton>(Obj(name, parent), b =>
		{
			b._rect = rect;
			b.normalImage = Tex(name, 104, 88);
			b.hoverImage = Tex(name + " Hover", 104, 88);
			b.activeImage = Tex(name + " Chosen", 104, 88);
			b.lockedImage = Tex("Locked", 104, 88);
		});
	}

	/// <summary>The description that shows while the mouse is over an ability or a power-up.</summary>
	private static BoosterTokenTooltip LoadoutTooltip(string name, Transform parent, Rect rect)
	{
		GameObject tooltip = Obj(name, parent);
		return Add<BoosterTokenTooltip>(tooltip, t =>
		{
			t._rect = rect;
			t.background = Tex("Tooltip", 526, 250);
			t.text = MapLabel("Text", tooltip.transform, 15, 12, "");
			t.text.autoSize = false;
			t.text._rect = new Rect(15, 12, 496, 226);
		});
	}

	/// <summary>
	/// The help overlay (HelpUI, kept across scenes): three topics with two pages each, the entry buttons at
	/// (245, 250 + 235 i, 375, 60), previous and next at (675, 940) and (900, 940), Back at (1460, 970, 210, 60).
	/// </summary>
	internal static HelpUI HelpOverlay()
	{
		GameObject helpObject = Obj("Help UI");
		Transform help = helpObject.transform;
		return Add<HelpUI>(helpObject, h =>
		{
			h.overlayTexture = Tex("Overlay", 16, 16);
			h.topicBase = Tex("Help Base", 1500, 940);
			h.deco = Tex("Help Deco", 1500, 36);
			h.topicBaseRect = new Rect(210, 130, 1500, 940);
			h.pageImageRect = new Rect(675, 310, 975, 470);
			h.decoRect = new Rect(210, 94, 1500, 36);
			h.slidesBase = MapLabel("Entry Title", help, 675, 250, "");
			h.title = MapLabel("Title", help, 245, 155, "");
			h.topicBattlefield = MapLabel("Battlefield Topic", help, 245, 220, "");
			h.topicPuzzle = MapLabel("Puzzle Topic", help, 245, 455, "");
			h.topicMisc = MapLabel("Special Topic", help, 245, 690, "");
			h.prevButton = MapButton("Previous Button", help, new Rect(675, 940, 190, 60), "<");
			h.nextButton = MapButton("Next Button", help, new Rect(900, 940, 190, 60), ">");
			h.backButton = MapButton("Back Button", help, new Rect(1460, 970, 210, 60), "");
			string[] entries = { "BATTLE", "PUZZLE", "SPECIAL" };
			for (int i = 0; i < entries.Length; i++)
			{
				ImageButton topic = MapButton("Entry Button " + (i + 1), help, new Rect(245, 250 + 235 * i, 375, 60), "");
				topic.activeImage = Tex("Entry Button Active", 375, 60);   // the open topic's button
				h.entryButton.Add(topic);
				GameObject entryObject = Obj("Entry " + entries[i], help);
				HelpTopicEntry entry = Add<HelpTopicEntry>(entryObject, e => e.entryName = "HELP_ENTRY_" + entries[i]);
				for (int page = 1; page <= 2; page++)
				{
					HelpTopicPage p = new HelpTopicPage();
					p.textBox.Add(MapLabel("Page " + page, entryObject.transform, 675, 815, "HELP_ENTRY_" + entries[i] + "_" + page));
					p.image.Add(Add<GUIStaticSprite>(Obj("Page " + page + " Picture", entryObject.transform), s =>
					{
						s._rect = new Rect(675, 310, 975, 470);
						s.image = Tex("Help " + entries[i] + " " + page, 975, 470);
					}));
					entry.page.Add(p);
				}
				h.entry.Add(entry);
			}
		});
	}

	/// <summary>A text label at a place on its group.</summary>
	private static TextLabel MapLabel(string name, Transform parent, float x, float y, string text)
	{
		return Add<TextLabel>(Obj(name, parent), l => { l._rect = new Rect(x, y, 0, 0); l._text = text; });
	}

	/// <summary>A button with blank normal, hover and pressed pictures and a text across it.</summary>
	private static ImageButton MapButton(string name, Transform parent, Rect rect, string text)
	{
		return Add<ImageButton>(Obj(name, parent), b =>
		{
			b._rect = rect;
			b.normalImage = Tex(name, (int)rect.width, (int)rect.height);
			b.hoverImage = Tex(name + " Hover", (int)rect.width, (int)rect.height);
			b.text = text;
			b.textRect = new Rect(0, 0, rect.width, rect.height);
		});
	}

	/// <summary>The name written across a tab of the bottom bar (a button without pictures, under the tab's own).</summary>
	private static ImageButton TabLabel(string name, Transform parent, Rect rect)
	{
		ImageButton label = MapButton(name, parent, rect, "");
		label.normalImage = label.hoverImage = null;
		label.textRect = new Rect(20, 18, rect.width - 40, 20);
		return label;
	}

	/// <summary>A one-frame sprite.</summary>
	private static GUIAnimatedSprite MapSprite(string name, Transform parent, Rect rect)
	{
		return Add<GUIAnimatedSprite>(Obj(name, parent), s =>
		{
			s._rect = rect;
			s.packedSpritesSheet = Tex(name, (int)rect.width, (int)rect.height);
		});
	}
}
