using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The round of a level: MainGame (or MainGameTutorial) with the objective text, the 3-2-1 countdown digits (which
	/// shrink from 700x700 to 200x200, both centred on the screen) and the how-to popups of the ability and the power-up
	/// (1120x560, centred: OK at (960, 796), Help at (535, 682) on screen); the timer at the top of the battlefield
	/// (1380, 25, 285, 62); the pause button at (928, 24, 80, 80) with the level's name beside it, and the pause screen
	/// that MainGame enables after the countdown; the scoring page; the help overlay; the hint boxes and speech bubbles
	/// of the level's events.
	/// </summary>
	private static void Round(int env, int level, bool tutorial)
	{
		GameObject round = Obj("Main Game");
		Transform t = round.transform;
		Add<AudioSource>(round);
		TextLabel objective = Label("Friends To Save", t, new Rect(360, 470, 1200, 38), "");
		GUIStaticSprite[] digits = new GUIStaticSprite[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject digit = Obj("Countdown " + (i + 1), t);
			int n = i + 1;
			digits[i] = Add<GUIStaticSpriteWithAlpha>(digit, d =>
			{
				d._rect = new Rect(860, 500, 200, 200);
				d.image = Tex("Countdown " + n, 200, 200);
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
		Add<GameTimer>(round, g =>
		{
			g.m_rect = new Rect(1380, 25, 285, 62);
			g.m_timerDisplay = Tex("Timer", 285, 62);
			g.m_style = new GUIStyle();
		});
		ScoringPage(t);

		Add<PauseScreen>(Obj("Pause Screen"), p => p.overlayTexture = Tex("Pause Overlay", 16, 16));
		Add<PauseScreenButton>(Obj("Pause Button"), b =>
		{
			b.buttonImage = Tex("Pause Button", 80, 80);
			b.buttonRect = new Rect(928, 24, 80, 80);
			b.labelText = env == 0 ? "Prologue" : "Level " + env + "-" + level;
			b.labelRect = new Rect(1020, 44, 300, 38);
		});
		HelpOverlay();
		HintBoxes();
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

	/// <summary>A how-to popup: title and description keys, the help button with its hint, an OK button; it slides in from above the screen and out below it.</summary>
	private static UsagePopup Popup(string name, Transform parent, string title, string description)
	{
		GameObject popup = Obj(name, parent);
		Transform p = popup.transform;
		return Add<UsagePopup>(popup, u =>
		{
			u._rect = new Rect(0, 0, 1120, 560);
			u.windowBackground = Tex(name, 1120, 560);
			u.overlayTexture = Tex("Popup Overlay", 16, 16);
			u.arrowImage = Tex("Popup Arrow", 50, 50);
			u.arrowRect = new Rect(20, 235, 50, 50);
			u.title = Label("Title", p, new Rect(75, 30, 970, 38), title);
			u.subtitle = Label("Subtitle", p, new Rect(75, 78, 970, 38), "");
			u.description = Label("Description", p, new Rect(75, 156, 970, 150), description);
			u.helpHint = Label("Help Hint", p, new Rect(245, 347, 800, 38), "COMMON_USE_HELP_HINT");
			u.buttonOk = PopupButton("Button OK", p, new Rect(440, 440, 240, 72), "");
			u.buttonHelp = PopupButton("Button Help", p, new Rect(45, 331, 180, 62), "Help");
			popup.GetComponent<GUIStuffMover>().duration = 0.5f;
		});
	}

	/// <summary>A button of a popup, with its normal, hover and pressed pictures.</summary>
	private static ImageButton PopupButton(string name, Transform parent, Rect rect, string text)
	{
		int w = (int)rect.width, h = (int)rect.height;
		return Add<ImageButton>(Obj(name, parent), b =>
		{
			b._rect = rect;
			b.normalImage = Tex(name, w, h);
			b.hoverImage = Tex(name + " Hover", w, h);
			b.activeImage = Tex(name + " Active", w, h);
			b.text = text;
			b.textRect = new Rect(0, 0, w, h);
			b.textStyle = new GUIStyle();
			b.buttonStyle = new GUIStyle();
		});
	}

	/// <summary>
	/// The scoring page, under the object with the timer: it drops from above the screen when the round ends, with the
	/// win or lose stamp, the time taken, a saved, missed or lost icon for each friend, a comment and the grade stamp;
	/// then Replay at (540, 875, 380, 88) and Next at (1000, 875, 380, 88) after a win, Return and Retry there after a loss.
	/// </summary>
	private static void ScoringPage(Transform round)
	{
		GameObject page = Obj("Scoring Page", round);
		Transform p = page.transform;
		Add<AudioSource>(page, a => a.clip = Clip("Scoring Drum", 2f));
		Add<GUIStuffMover>(page, m => m.duration = 1f);
		Add<ScoringPage>(page, s =>
		{
			s._rect = new Rect(0, -1200, 1920, 1200);
			s.saveFriendBox = Tex("Friends Box", 1050, 203);
			s.textBox = Tex("Text Box", 1050, 78);
			s.gradeStampRect = new Rect(1200, 390, 220, 220);
			s.timeRect = new Rect(435, 297, 1050, 78);
			s.saveFriendRect = new Rect(435, 406, 1050, 203);
			s.textRect = new Rect(435, 641, 1050, 94);
			s.winStamp = MapSprite("Stage Clear", p, new Rect(585, 94, 750, 156));
			s.loseStamp = MapSprite("Game Over", p, new Rect(585, 94, 750, 156));
			s.savedIconPrefab = ScoringIcon("Friend Saved", 594, 469);
			s.ripIconPrefab = ScoringIcon("Friend Lost", 594, 469);
			s.missIconPrefab = ScoringIcon("Friend Missed", 594, 469);
			s.timeTakenText = Label("Time Taken", p, new Rect(473, 319, 0, 0), "");
			s.timeText = Label("Time", p, new Rect(1125, 319, 0, 0), "");
			s.friendText = Label("Friends Saved", p, new Rect(473, 419, 0, 0), "");
			s.commentText = Label("Comment", p, new Rect(473, 672, 0, 0), "");
			s.buttonReplay = PopupButton("Button Replay", p, new Rect(540, 875, 380, 88), "");
			s.buttonNext = PopupButton("Button Next", p, new Rect(1000, 875, 380, 88), "");
			s.buttonReturn = PopupButton("Button Return", p, new Rect(540, 875, 380, 88), "");
			s.buttonRetry = PopupButton("Button Retry", p, new Rect(1000, 875, 380, 88), "");
			s.delayBeforeShowing = 0.5f;
			s.sfxGameWin = Clip("Game Win");
			s.sfxGameLose = Clip("Game Lose");
			s.sfxFriendStamp = Clip("Friend Stamp");
			s.sfxScore = Clip("Score");
			s.sfxGradeStamp = Clip("Grade Stamp");
			s.sfxApplause = Clip("Applause");
		});
	}

	/// <summary>A friend's icon on the scoring page, one made for each friend.</summary>
	private static GUIAnimatedSprite ScoringIcon(string name, float x, float y)
	{
		return Add<GUIAnimatedSprite>(Engine.NewPrefab(name), s =>
		{
			s._rect = new Rect(x, y, 100, 100);
			s.packedSpritesSheet = Tex(name, 100, 100);
		});
	}

	/// <summary>The HintBoxManager that hands out the hint boxes (pointing with a blinking arrow) and the speech bubbles of the level's events.</summary>
	private static void HintBoxes()
	{
		GameObject hint = Engine.NewPrefab("Hint Box");
		Add<AudioSource>(hint);
		HintBox hintBox = Add<HintBox>(hint, h =>
		{
			h._rect = new Rect(0, 0, 50, 50);
			h.style = new GUIStyle();
			h.backgroundImage = Tex("Hint Box", 64, 64);
			string[] arrows = { "Up", "Right", "Down", "Left" };
			for (int i = 0; i < 4; i++) h.arrowImage[i] = Tex("Hint Arrow " + arrows[i], 50, 50);
			h.popupSound = Clip("Hint Popup");
		});
		hint.GetComponent<GUISizeAnimator>().duration = 0.3f;
		GameObject bubble = Engine.NewPrefab("Speech Bubble");
		SpeechBubble speechBubble = Add<SpeechBubble>(bubble, b =>
		{
			b.style = new GUIStyle();
			b.tailImage = Tex("Bubble Tail", 50, 38);
			// the box reaches left from its speaker, so that one at the right of the field keeps it on the screen
			b.tail = SpeechBubble.BubbleTail.BottomRight;
			b.sourceOffset = new Vector3(0f, 2f, 0f);
		});
		Add<HintBoxManager>(Obj("Hint Box Manager"), m =>
		{
			m.hintPrefab = hintBox;
			m.bubblePrefab = speechBubble;
		});
	}
}
