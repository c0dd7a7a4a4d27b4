using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Test1: a TestSingleton, kept across loads; a click goes to Test2. It also holds the GUI widget test
	/// (TestGUIScript): a button, a static sprite, an animated sprite, an animated text label and a speech bubble
	/// over a speaker, all on GUI layer 0; the button at (190, 155, 240, 80).
	/// </summary>
	private static void Test1()
	{
		Obj("Singleton").AddComponent<TestSingleton>();
		Gui();
		MainCamera();
		GameObject speaker = Obj("Speaker");
		GameObject test = Obj("Test GUI");
		Transform t = test.transform;
		Add<TestGUIScript>(test, s =>
		{
			s.imageButton1 = Add<ImageButton>(Obj("Button", t), b =>
			{
				b._rect = new Rect(190, 155, 240, 80);
				b.normalImage = Tex("Button Normal", 240, 80);
				b.hoverImage = Tex("Button Hover", 240, 80);
				b.activeImage = Tex("Button Active", 240, 80);
				b.text = "Button";
				b.textRect = new Rect(0, 0, 240, 80);
				b.textStyle = new GUIStyle();
				b.buttonStyle = new GUIStyle();
			});
			s.staticSprite1 = Add<GUIStaticSprite>(Obj("Static Sprite", t), p =>
			{
				p._rect = new Rect(560, 155, 120, 100);
				p.image = Tex("Static Sprite", 120, 100);
			});
			s.animatedSprite1 = Add<GUIAnimatedSprite>(Obj("Animated Sprite", t), p =>
			{
				p._rect = new Rect(750, 155, 120, 100);
				p.packedSpritesSheet = Tex("Sprite Sheet", 240, 200);
				p.numberOfColumn = 2;
				p.numberOfFrames = 4;
				p.spriteWidth = 120;
				p.spriteHeight = 100;
				p.fps = 4;
				p.animate = true;
			});
			s.animatedTextLabel1 = Add<AnimatedTextLabel>(Obj("Animated Text Label", t), l =>
			{
				l._rect = new Rect(190, 310, 104, 16);
				l._text = "Animated text";
				l.textStyle = new GUIStyle();
				l.toPosition = new Vector2(560, 310);
			});
			s.speechBubbleA = Add<SpeechBubble>(Obj("Speech Bubble", t), b =>
			{
				b._rect = new Rect(0, 0, 200, 32);
				b.text = "Hello!";
				b.style = new GUIStyle();
				b.tailImage = Tex("Bubble Tail", 16, 16);
				b.source = speaker;
				b.sourceOffset = new Vector3(0, 1, 0);
			});
		});
	}

	/// <summary>Test2: a second TestSingleton, which destroys itself when one is already kept.</summary>
	private static void Test2()
	{
		Obj("Singleton").AddComponent<TestSingleton>();
	}
}
