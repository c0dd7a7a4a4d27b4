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
			s._rect = new Rect(0, 0, 400, 200);
			s.gambitLogo = Tex("Gambit Logo", 400, 200);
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
			k.backgroundImage = Tex("Kongregate Background", 1024, 768);
			k.twitterBird = Sprite("Twitter Bird", loader.transform, 0, 0, 128, 128);
			k.textInfo = Label("Text Info", loader.transform, 312, 450, "");
		});
	}

	/// <summary>
	/// MainMenu: the menu's buttons (the first-time ones, or those of a returning player with the welcome-back box),
	/// the profile box, the choice and error popups, the stage backgrounds of the three environments (each with its
	/// fog) and their skyboxes, the monster tagged Player, the world map's music and the title music.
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
			p._rect = new Rect(0, -900, 1024, 560);
			p.image = Tex("Profile Box", 1024, 560);
			p.overlayTexture = Tex("Overlay", 16, 16);
			p.title = Label("Title", b, 400, 20, "MENU_PROFILE_TITLE");
			p.buttonLoad = Button("Load", b, 200, 480, 180, 50, "MENU_PROFILE_LOAD");
			p.buttonDelete = Button("Delete", b, 420, 480, 180, 50, "MENU_PROFILE_DELETE");
			p.buttonCancel = Button("Cancel", b, 640, 480, 180, 50, "MENU_BTN_CANCEL");
		});
		Add<GUIStuffMover>(box, m => m.duration = 0.5f);

		GameObject menu = Obj("Main Menu");
		Transform t = menu.transform;
		Add<AudioSource>(menu);
		Add<MainMenu>(menu, m =>
		{
			m._rect = GUIX.fullScreenRect;
			m.title = Sprite("Title", t, 262, 140, 500, 100);
			// Continue and New Game go up to a row at the top, one button width left of these
			m.buttonContinue = Button("Continue", t, 412, 0, 200, 60, "MENU_MAIN_CONTINUE");
			m.buttonNewGame = Button("New Game", t, 612, 0, 200, 60, "MENU_MAIN_NEW_GAME");
			m.buttonOptions = Button("Options", t, 300, 280, 200, 50, "MENU_MAIN_OPTIONS");
			m.buttonCredits = Button("Credits", t, 524, 360, 200, 50, "MENU_MAIN_CREDITS"); // moves up beside Options
			m.buttonPlayIntro = Button("Play Intro", t, 300, 360, 200, 50, "MENU_MAIN_PLAY_INTRO");
			m.buttonQuit = Button("Quit", t, 300, 440, 200, 50, "MENU_BTN_QUIT");
			m.welcomeBackBox = Sprite("Welcome Back Box", t, 262, 270, 500, 220);
			m.txtWelcomeBack = Label("Welcome Back", t, 282, 290, "MENU_MAIN_WELCOME_BACK");
			m.txtName = Label("Player Name", t, 282, 320, "");
			m.monsterSprite = Sprite("Monster Sprite", t, 642, 290, 100, 100);
			m.buttonChange = Button("Change Profile", t, 412, 420, 200, 50, "MENU_MAIN_CHANGE_PROFILE");
			m.profileBox = box.GetComponent<ProfileBox>();
			m.buttonProfileTxtBase = Button("Profile Slot", t, 900, 60, 120, 40, "");
			m.buttonProfileTxtBase.textStyle.hover.textColor = Color.yellow;
			m.errorPopup = ErrorPopup();
			m.choicePopup = ChoicePopup();
			m.bgmMainMenu = music;
			m.sfxTitle = new AudioClip { name = "Title Music", myLength = 30f };
			m.stageBackgrounds = stages;
			m.skyboxes = skyboxes;
		});
	}

	/// <summary>EnterName: the name card in the middle, and the error popup for a name already taken.</summary>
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
				p._rect = new Rect(0, 0, 500, 300);
				p.cardBox = Tex("Name Card", 500, 300);
				p.maxLength = 12;
				p.nameRect = new Rect(50, 90, 400, 40);
				p.caption = Label("Caption", c, 50, 30, "MENU_ENTERNAME_CAPTION");
				p.warning = Label("Warning", c, 50, 150, "MENU_ENTERNAME_WARNING");
				p.buttonCancel = Button("Cancel", c, 50, 220, 150, 50, "MENU_BTN_CANCEL");
				p.buttonOk = Button("OK", c, 300, 220, 150, 50, "MENU_BTN_OK");
				p.sfxTyping = new AudioClip { name = "Typing" };
				p.sfxError = new AudioClip { name = "Error" };
			});
		});
	}

	/// <summary>Options: the music and sound sliders with the sound to preview, OK and Back, and the music.</summary>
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
				s.background = Tex("Options Background", 1024, 768);
				s.slider = Tex("Slider", 300, 30);
				s.titleRect = new Rect(412, 100, 200, 40);
				s.musicRect = new Rect(262, 250, 150, 30);
				s.musicSliderRect = s.musicSliderInvisibleRect = new Rect(432, 250, 300, 30);
				s.sfxRect = new Rect(262, 330, 150, 30);
				s.sfxSliderRect = s.sfxSliderInvisibleRect = new Rect(432, 330, 300, 30);
			});
			o.okBtn = Button("OK", t, 312, 550, 180, 50, "MENU_BTN_OK");
			o.backBtn = Button("Back", t, 532, 550, 180, 50, "MENU_BTN_BACK");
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

	/// <summary>The yes / no popup; it drops in to y 460.</summary>
	private static ChoicePopup ChoicePopup()
	{
		GameObject popup = Obj("Choice Popup");
		Transform t = popup.transform;
		ChoicePopup c = Add<ChoicePopup>(popup, p =>
		{
			p._rect = new Rect(262, -850, 500, 250);
			p.windowBackground = Tex("Choice Window", 500, 250);
			p.overlayTexture = Tex("Overlay", 16, 16);
			p.message = Label("Message", t, 20, 40, "");
			p.buttonYes = Button("Yes", t, 50, 180, 150, 50, "MENU_BTN_YES");
			p.buttonNo = Button("No", t, 300, 180, 150, 50, "MENU_BTN_NO");
		});
		popup.GetComponent<GUIStuffMover>().duration = 0.5f;
		return c;
	}

	/// <summary>The error popup with its OK button; it drops in to y 460.</summary>
	private static ErrorPopup ErrorPopup()
	{
		GameObject popup = Obj("Error Popup");
		Transform t = popup.transform;
		ErrorPopup e = Add<ErrorPopup>(popup, p =>
		{
			p._rect = new Rect(262, -350, 500, 250);
			p.windowBackground = Tex("Error Window", 500, 250);
			p.overlayTexture = Tex("Overlay", 16, 16);
			p.msgError = Label("Message", t, 20, 40, "");
			p.buttonOk = Button("OK", t, 175, 180, 150, 50, "MENU_BTN_OK");
		});
		popup.GetComponent<GUIStuffMover>().duration = 0.5f;
		return e;
	}
}
