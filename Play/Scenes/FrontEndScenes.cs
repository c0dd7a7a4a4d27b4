using UnityEngine;

public static partial class Scenes
{
	/// <summary>Splash: the logo on the main camera, which the Kongregate page answers; the texts load meanwhile.</summary>
	private static void Splash()
	{
		Gui();
		GameObject camera = MainCamera();
		Add<Splash>(camera, s =>
		{
			s._rect = new Rect(0, 0, 750, 310);
			s.gambitLogo = Tex("Gambit Logo", 750, 310);
			s.howLongIHaveToWait = 2f;
		});
		Add<LocalizationLoader>(Obj("Localization Loader"));
	}

	/// <summary>KongregateLoader: waits for the sign-in, with a bird and a text over a background.</summary>
	private static void KongregateLoader()
	{
		Gui();
		MainCamera();
		GameObject loader = Obj("Kongregate Loader");
		Add<KongregateLoader>(loader, k =>
		{
			k._rect = GUIX.fullScreenRect;
			k.backgroundImage = Tex("Kongregate Background", 1920, 1200);
			k.twitterBird = Sprite("Twitter Bird", loader.transform, 0, 0, 240, 200);
			k.textInfo = Label("Text Info", loader.transform, 585, 705, "");
		});
	}

	/// <summary>
	/// MainMenu: the menu's buttons (the first-time ones, or those of a returning player with the welcome-back box),
	/// the profile box, the choice and error popups, the stage backgrounds of the three environments (each with its
	/// fog) and their skyboxes, the monster tagged Player, the world map's music and the title music.
	/// Once placed by MainMenu: Continue and New Game at (390, 90) and (770, 90), 380x90; Options, Play Intro and
	/// Quit at x 560, y 440, 560 and 680, Credits beside Options at (980, 440), all 380x80; Change Profile at
	/// (770, 655, 380, 80). The profile box (1920x875) comes down to y 100, its slots at (900, 95 + 50 i, 220, 40)
	/// and Load, Delete and Cancel at x 380, 790 and 1200, y 750 (340x80) in it.
	/// </summary>
	private static void MainMenu()
	{
		Gui();
		GameObject camera = MainCamera();
		Add<SetSkyboxControl>(camera);
		Bgm();
		GameObject titleMusic = Obj("Title Music");
		titleMusic.tag = "Music";
		AudioSource music = Add<AudioSource>(titleMusic, a => a.loop = true);
		Obj("Monster").tag = "Player";
		Add<AudioVolumeSetter>(Obj("Audio Volume Setter"));

		Color[] fogs = { new Color(0.75f, 0.85f, 0.95f), new Color(0.55f, 0.55f, 0.6f), new Color(0.35f, 0.3f, 0.45f) };
		GameObject[] stages = new GameObject[fogs.Length];
		Material[] skyboxes = new Material[fogs.Length];
		for (int i = 0; i < fogs.Length; i++)
		{
			Color fog = fogs[i];
			stages[i] = Engine.NewPrefab("Stage " + (i + 1));
			Add<SetFogControl>(Obj("Background1", stages[i].transform), f =>
			{
				f.setFogColor = fog;
				f.setFogDensity = 0.01f * (i + 1);
			});
			skyboxes[i] = new Material { name = "Skybox " + (i + 1) };
		}

		GameObject box = Obj("Profile Box");
		Transform b = box.transform;
		Add<ProfileBox>(box, p =>
		{
			p._rect = new Rect(0, -900, 1920, 875);
			p.image = Tex("Profile Box", 1920, 875);
			p.overlayTexture = Tex("Overlay", 16, 16);
			p.title = Label("Title", b, 750, 30, "MENU_PROFILE_TITLE");
			p.buttonLoad = Button("Load", b, 380, 750, 340, 80, "MENU_PROFILE_LOAD");
			p.buttonDelete = Button("Delete", b, 790, 750, 340, 80, "MENU_PROFILE_DELETE");
			p.buttonCancel = Button("Cancel", b, 1200, 750, 340, 80, "MENU_BTN_CANCEL");
		});
		Add<GUIStuffMover>(box, m => m.duration = 0.5f);

		GameObject menu = Obj("Main Menu");
		Transform t = menu.transform;
		Add<AudioSource>(menu);
		Add<MainMenu>(menu, m =>
		{
			m._rect = GUIX.fullScreenRect;
			m.title = Sprite("Title", t, 490, 220, 940, 155);
			// Continue and New Game go up to a row at the top (y 90), one button width left of these
			m.buttonContinue = Button("Continue", t, 770, 0, 380, 90, "MENU_MAIN_CONTINUE");
			m.buttonNewGame = Button("New Game", t, 1150, 0, 380, 90, "MENU_MAIN_NEW_GAME");
			m.buttonOptions = Button("Options", t, 560, 440, 380, 80, "MENU_MAIN_OPTIONS");
			m.buttonCredits = Button("Credits", t, 980, 560, 380, 80, "MENU_MAIN_CREDITS"); // moves up beside Options
			m.buttonPlayIntro = Button("Play Intro", t, 560, 560, 380, 80, "MENU_MAIN_PLAY_INTRO");
			m.buttonQuit = Button("Quit", t, 560, 680, 380, 80, "MENU_BTN_QUIT");
			m.welcomeBackBox = Sprite("Welcome Back Box", t, 490, 420, 940, 345);
			m.txtWelcomeBack = Label("Welcome Back", t, 530, 455, "MENU_MAIN_WELCOME_BACK");
			m.txtName = Label("Player Name", t, 530, 500, "");
			m.monsterSprite = Sprite("Monster Sprite", t, 1230, 455, 160, 160);
			m.buttonChange = Button("Change Profile", t, 770, 655, 380, 80, "MENU_MAIN_CHANGE_PROFILE");
			m.profileBox = box.GetComponent<ProfileBox>();
			// the slots go to x 900 of the profile box, 50 apart
			m.buttonProfileTxtBase = Button("Profile Slot", t, 900, 95, 220, 40, "");
			m.buttonProfileTxtBase.textStyle.hover.textColor = Color.yellow;
			m.errorPopup = ErrorPopup();
			m.choicePopup = ChoicePopup();
			m.bgmMainMenu = music;
			m.sfxTitle = new AudioClip { name = "Title Music", myLength = 30f };
			m.stageBackgrounds = stages;
			m.skyboxes = skyboxes;
		});
	}

	/// <summary>
	/// EnterName: the name card (940x470), centred by EnterName at (490, 365) with Cancel and OK at (100, 345) and
	/// (560, 345) in it (280x80), and the error popup for a name already taken.
	/// </summary>
	private static void EnterName()
	{
		Gui();
		MainCamera();
		Bgm();
		GameObject enter = Obj("Enter Name");
		Transform t = enter.transform;
		Add<AudioSource>(enter);
		Add<EnterName>(enter, e =>
		{
			e.sfxWindow = new AudioClip { name = "Window" };
			e.errorPopup = ErrorPopup();
			GameObject card = Obj("Name Card", t);
			Transform c = card.transform;
			Add<AudioSource>(card);
			e.enterName = Add<PopUpEnterName>(card, p =>
			{
				p._rect = new Rect(0, 0, 940, 470);
				p.cardBox = Tex("Name Card", 940, 470);
				p.maxLength = 12;
				p.nameRect = new Rect(95, 140, 750, 60);
				p.caption = Label("Caption", c, 95, 45, "MENU_ENTERNAME_CAPTION");
				p.warning = Label("Warning", c, 95, 235, "MENU_ENTERNAME_WARNING");
				p.buttonCancel = Button("Cancel", c, 100, 345, 280, 80, "MENU_BTN_CANCEL");
				p.buttonOk = Button("OK", c, 560, 345, 280, 80, "MENU_BTN_OK");
				p.sfxTyping = new AudioClip { name = "Typing" };
				p.sfxError = new AudioClip { name = "Error" };
			});
		});
	}

	/// <summary>
	/// Options: the music and sound sliders (810 to 1370 across, at y 390 and 515) with the sound to preview, OK and
	/// Back at (590, 860) and (990, 860) (340x80), and the music.
	/// </summary>
	private static void Options()
	{
		Gui();
		MainCamera();
		Bgm();
		GameObject options = Obj("Options");
		Transform t = options.transform;
		Add<Options>(options, o =>
		{
			GameObject screen = Obj("Options Screen", t);
			Add<AudioSource>(screen, a => a.clip = new AudioClip { name = "Sound Preview" });
			o.optionsScreen = Add<OptionsScreen>(screen, s =>
			{
				s.background = Tex("Options Background", 1920, 1200);
				s.slider = Tex("Slider", 560, 45);
				s.titleRect = new Rect(770, 155, 380, 60);
				s.musicRect = new Rect(490, 390, 280, 45);
				s.musicSliderRect = s.musicSliderInvisibleRect = new Rect(810, 390, 560, 45);
				s.sfxRect = new Rect(490, 515, 280, 45);
				s.sfxSliderRect = s.sfxSliderInvisibleRect = new Rect(810, 515, 560, 45);
			});
			o.okBtn = Button("OK", t, 590, 860, 340, 80, "MENU_BTN_OK");
			o.backBtn = Button("Back", t, 990, 860, 340, 80, "MENU_BTN_BACK");
		});
	}

	/// <summary>The background music, tagged Music, kept across scenes by BGM.</summary>
	private static void Bgm()
	{
		GameObject bgm = Obj("BGM");
		bgm.tag = "Music";
		Add<AudioSource>(bgm, a =>
		{
			a.clip = new AudioClip { name = "World Music", myLength = 60f };
			a.loop = true;
		});
		Add<BGM>(bgm);
	}

	/// <summary>A button with its text (a Localization key where the code translates it), at a rect of its parent's GUI group.</summary>
	private static ImageButton Button(string name, Transform parent, float x, float y, float width, float height, string text)
	{
		return Add<ImageButton>(Obj(name, parent), b =>
		{
			b._rect = new Rect(x, y, width, height);
			b.normalImage = Tex(name + " Button", (int)width, (int)height);
			b.hoverImage = Tex(name + " Button Hover", (int)width, (int)height);
			b.activeImage = Tex(name + " Button Active", (int)width, (int)height);
			b.text = text;
			b.textRect = new Rect(0, 0, width, height);
		});
	}

	/// <summary>A text label (its text a Localization key where the code translates it).</summary>
	private static TextLabel Label(string name, Transform parent, float x, float y, string text)
	{
		return Add<TextLabel>(Obj(name, parent), l =>
		{
			l._rect = new Rect(x, y, 0, 0);
			l._text = text;
		});
	}

	/// <summary>A one-frame sprite.</summary>
	private static GUIAnimatedSprite Sprite(string name, Transform parent, float x, float y, float width, float height)
	{
		return Add<GUIAnimatedSprite>(Obj(name, parent), s =>
		{
			s._rect = new Rect(x, y, width, height);
			s.packedSpritesSheet = Tex(name, (int)width, (int)height);
		});
	}

	/// <summary>The yes / no popup (940x350 at x 490); it drops in to y 460, Yes and No at (100, 250) and (560, 250) in it (280x80).</summary>
	private static ChoicePopup ChoicePopup()
	{
		GameObject popup = Obj("Choice Popup");
		Transform t = popup.transform;
		ChoicePopup c = Add<ChoicePopup>(popup, p =>
		{
			p._rect = new Rect(490, -850, 940, 350);
			p.windowBackground = Tex("Choice Window", 940, 350);
			p.overlayTexture = Tex("Overlay", 16, 16);
			p.message = Label("Message", t, 40, 60, "");
			p.buttonYes = Button("Yes", t, 100, 250, 280, 80, "MENU_BTN_YES");
			p.buttonNo = Button("No", t, 560, 250, 280, 80, "MENU_BTN_NO");
		});
		popup.GetComponent<GUIStuffMover>().duration = 0.5f;
		return c;
	}

	/// <summary>The error popup (940x350 at x 490, waiting off screen above); it drops in to y 460, OK at (330, 250) in it (280x80).</summary>
	private static ErrorPopup ErrorPopup()
	{
		GameObject popup = Obj("Error Popup");
		Transform t = popup.transform;
		ErrorPopup e = Add<ErrorPopup>(popup, p =>
		{
			p._rect = new Rect(490, -350, 940, 350);
			p.windowBackground = Tex("Error Window", 940, 350);
			p.overlayTexture = Tex("Overlay", 16, 16);
			p.msgError = Label("Message", t, 40, 60, "");
			p.buttonOk = Button("OK", t, 330, 250, 280, 80, "MENU_BTN_OK");
		});
		popup.GetComponent<GUIStuffMover>().duration = 0.5f;
		return e;
	}
}
