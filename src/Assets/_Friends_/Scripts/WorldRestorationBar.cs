/*
 * Draws a restoration progress bar and animates it from the previous percentage to the current
 * one. Start reads both values from PlayerPrefsManager and turns them into horizontal offsets.
 * StartAnimation lets Update slide the bar and a bubble effect over about one unit of Timer time.
 * The state then settles in Idle, or, at exactly 100, plays the star effect and settles in
 * IdleFull. Draw chooses what to paint from the same state and shows the tooltip on hover only
 * while nothing animates.
 */
using UnityEngine;
using System.Collections;

public class WorldRestorationBar : CustomGUIComponent
{
	public enum State
	{
		Idle,
		Animating,
		AnimatingFull,
		IdleFull
	}

	public TextLabel progressBarTitle;
	public GUIAnimatedSprite effectFlash;
	public GUIAnimatedSprite effectBubble;
	public GUIAnimatedSprite effectStar;
	public GUIStaticSprite arrowBarYellow;
	public GUITooltip tooltip;
	public Texture2D arrowBarPurple;

	private float myPrevConversion;
	private float myCurrConversion;

	private State myState = State.Idle;
	private float myBarMoveProgress = 1f;
	private float myBarMoveStart;
	private float myBarMoveEnd;
	private Rect myBarRect;
	private Rect myMovingBarRect;
	private bool myShowingTooltip = false;

	private void OnEnable() {
	}
	
	private void OnDisable() {
	}

	void Awake() {
		// the purple bar slides in the yellow one's place, its right end at the restoration
		myBarRect = arrowBarYellow.rect;
		myMovingBarRect = new Rect(0, 0, myBarRect.width, myBarRect.height);
	}

	IEnumerator Start() {
		// the environment's restoration, and before the growth that the world map has yet to show
		myCurrConversion = PlayerPrefsManager.GetTotalCompletion();
		myPrevConversion = myCurrConversion;
		if(PlayerPrefsManager.DoConvert > 0) {
			// Dividing the change in conversion by LEVELS_PER_ENV gives percentage points, and the
			// clamp keeps the start at or above empty. For example, a current value of 60 with a
			// growth of 20 starts the bar at 40.
			float growth = (PlayerPrefsManager.GetConversionNewAmount() - PlayerPrefsManager.GetConversionOldAmount()) / (float)PlayerPrefsManager.LEVELS_PER_ENV;
			myPrevConversion = Mathf.Max(0f, myCurrConversion - growth);
		}

		// A percentage p becomes an offset of (p/100 - 1) times the width, so with a width of 200,
		// 40% gives -120 and 100% gives 0. The group in DrawArrowBar clips the part left of zero.
		myBarMoveStart = (myPrevConversion / 100f - 1f) * myBarRect.width;
		myBarMoveEnd = (myCurrConversion / 100f - 1f) * myBarRect.width;
		myMovingBarRect.x = myBarMoveStart;
		if(myPrevConversion == 100f) {
			myState = State.IdleFull;
		}
		yield break;
	}

	void Update() {
		switch(myState) {
			case State.Idle:
			break;
			case State.Animating:
				if(myBarMoveProgress <= 1f) {
					myMovingBarRect.x = Mathf.Lerp(myBarMoveStart, myBarMoveEnd, myBarMoveProgress);

					Rect bubbleRect = effectBubble.rect;
					bubbleRect.x = myBarRect.x + myMovingBarRect.x + myMovingBarRect.width - effectBubble.rect.width + 25;
					effectBubble.rect = bubbleRect;

					myBarMoveProgress += 1f*Timer.deltaTime;
					if(myBarMoveProgress > 1f) {
						// Only an exact 100 leads to the full-bar effects.
						if(myCurrConversion == 100f) {
							myState = State.AnimatingFull;
						}
						else {
							myState = State.Idle;
						}
					}
				}
			break;
			case State.AnimatingFull:
				if(!effectStar.animate) {
					myState = State.IdleFull;
				}
			break;
			case State.IdleFull:
			break;
		}
	}

	private void DrawArrowBar() {
		GUI.BeginGroup(myBarRect);
		GUI.DrawTexture(myMovingBarRect, arrowBarPurple);
		GUI.EndGroup();
	}
	
	public void StartAnimation() {
		myBarMoveProgress = 0;
		myState = State.Animating;
	}
	
	public bool IsAnimating() {
		return (myState == State.Animating || myState == State.AnimatingFull);
	}

	public void EnableTooltip(bool enable) {
		tooltip.enabled = enable;
	}

	public override void Draw() {
		GUI.BeginGroup(rect);

		if(tooltip.enabled && !IsAnimating()) {
			if(arrowBarYellow.OnHover && !myShowingTooltip) {
				myShowingTooltip = true;
				tooltip.visible = true;
				tooltip.Expand();
			}
			else if(!arrowBarYellow.OnHover && myShowingTooltip) {
				myShowingTooltip = false;
				tooltip.Reset();
			}
		}

		//Draw Title
		progressBarTitle.Draw();

		//Draw tooltip
		tooltip.Draw();

		switch(myState) {
			case State.Idle:
				DrawArrowBar();
			break;
			case State.Animating:
				if(myBarMoveProgress <= 1f) {
					DrawArrowBar();
					effectBubble.Draw();
				}
			break;
			case State.AnimatingFull:
				effectFlash.Draw();
				arrowBarYellow.Draw();
				effectStar.Draw();
			break;
			case State.IdleFull:
				arrowBarYellow.Draw();
			break;
		}

		GUI.EndGroup();
	}
}
