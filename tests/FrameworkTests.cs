/*
 * Checks the widget test scene and the timing rules that other screens rely on, by running scene
 * Test1 through the host. Some tests pause game time with Timer.pause to show that animators and
 * camera fades still move on, and they clear the pause in a finally block. AnimationLog sits
 * beside an animator so that its start and end messages can be compared in order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The GUI widget scene and the rules the screens stand on: animators and the camera's fades.</summary>
public class FrameworkTests : Driver
{
	/// <summary>Logs the animator messages that its object gets, and whether the animator was running then.</summary>
	public class AnimationLog : MonoBehaviour
	{
		public readonly List<string> calls = new List<string>();

		/// <summary>
		/// This records whether the animator was already running when the start message arrived.
		/// That tells a fresh start from a restart that interrupts a running animation.
		/// </summary>
		void OnAnimationStart() { calls.Add("start, running " + GetComponent<Animator>().IsAnimating()); }

		void OnAnimationEnd() { calls.Add("end"); }
	}

	[Fact]
	public void WidgetSceneDrawsItsWidgetsAndItsButtonTellsOfAClick()
	{
		Start("Test1");
		Run("wait 1.5");
		string screen = Run("screen");
		foreach (string drawn in new[] { "Texture [190,155,240,80] \"Button Normal\"", "Texture [560,155,120,100] \"Static Sprite\"",
			"\"Sprite Sheet\"", "Label [190,310,104,16] \"Animated text\"", "Box [960,448,200,32] \"Hello!\"" })
		{
			Assert.Contains(drawn, screen);
		}

		ImageButton button = ((TestGUIScript)Object.FindObjectOfType(typeof(TestGUIScript))).imageButton1;
		List<Message> clicks = new List<Message>();
		Messenger.ReceiveMessageDelegate listener = clicks.Add;
		Messenger.Listen(typeof(ButtonClickedMessage), listener);
		try
		{
			// The singleton's scene switch takes any press; hold it off so that the button sees the release.
			TestSingleton.Instance.enabled = false;
			// The button is expected to send exactly one ButtonClickedMessage with itself as
			// source. The listener is removed in finally so that it doesn't outlive the test.
			Run("click 310 195");
		}
		finally
		{
			Messenger.Remove(typeof(ButtonClickedMessage), listener);
		}
		Assert.Same(button, ((ButtonClickedMessage)clicks.Single()).source);
	}

	[Fact]
	public void AnimatorRunsItsDurationInRealTimeEndsOnItsTargetAndTellsOfStartAndEnd()
	{
		Start("Test1");
		GameObject go = new GameObject("Mover");
		PositionAnimator mover = go.AddComponent<PositionAnimator>();
		AnimationLog log = go.AddComponent<AnimationLog>();
		Timer.pause = true;
		try
		{
			// The move covers 10 units in 1 second, so after 0.5 seconds of real time x should be
			// near 5, and the test accepts 4 to 6.
			mover.StartFixedDurationAnimation(new Vector3(10, 0, 0), 1f);
			Run("wait 0.5");
			Assert.True(mover.IsAnimating());
			Assert.InRange(go.transform.position.x, 4f, 6f);
			// At 10 units per second, the way back from about x 5 takes about 0.5 seconds, so a
			// 0.6-second wait should see it finished.
			mover.StartFixedSpeedAnimation(new Vector3(0, 0, 0), 10f);
			Run("wait 0.6");
		}
		finally
		{
			Timer.pause = false;
		}
		Assert.False(mover.IsAnimating());
		Assert.Equal(Vector3.zero, go.transform.position);
		// The two starts and a single end show that a restart while running sends another start
		// but no end for the interrupted move.
		Assert.Equal(new[] { "start, running False", "start, running True", "end" }, log.calls);
	}

	[Fact]
	public void FadesEndFullyDarkOrFullyClearInFrontOfTheGuiEvenWhileTheGameIsPaused()
	{
		Start("Test1");
		Run("wait 1.5");
		Assert.DoesNotContain("Fade", Run("screen"));
		Timer.pause = true;
		try
		{
			Camera.main.SendMessage("FadeOut", 1f);
			Run("wait 1.5");
			// The fade texture is expected as the last drawn line, covering the full 1920 by 1200
			// screen, which puts it in front of every GUI element.
			Assert.Equal("Texture [0,0,1920,1200] \"Fade Black\"", Run("screen").Split('\n').Last());
			Camera.main.SendMessage("WhiteIn", 1f);
			Run("wait 1.5");
			Assert.DoesNotContain("Fade", Run("screen"));
		}
		finally
		{
			Timer.pause = false;
		}
	}
}
