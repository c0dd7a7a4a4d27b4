/*
 * Drives the booster icon. Start locks or unlocks it from PlayerPrefsManager.boosterLastUsed and
 * sets its tooltip. Energy messages set a fill target, and Update eases toward it by clipping the
 * sprite vertically, blinking the tint once the icon is full. Listeners are added in OnEnable and
 * removed in OnDisable, so the icon reacts only while enabled, and the tooltip stays off until a
 * GameStartMessage and while paused.
 */
using UnityEngine;
using System.Collections;

public class BoosterIconDisplay : MonoBehaviour 
{
	public Material lockIcon;
	public Material[] fillIcons = new Material[4];
	public Material[] emptyIcons = new Material[4];
	public Renderer emptyIconRenderer;
	public Renderer containerRenderer;
	public GameObject[] explosionPrefabs = new GameObject[4];
	public Color glowColor;
	public GUITooltip tooltip;
	
	private PlaneSpriteRenderer myRenderer;
	private float glowSpeed = 15.0f;
	private float lerpSpeed = 5.0f;
	
	private bool myBlink;
	private Color myOriginalColor;
	private float myColorTime;

	private float myLastValue;
	private float myNextValue;
	private float myCurrValue;
	private float myLerpTime;
	
	/// <summary>
	/// Turning blink off restores the tint saved in Awake; turning it on restarts the ping-pong
	/// phase from clear.
	/// </summary>
	protected bool blink {
		get {
			return myBlink;
		}
		set {
			myBlink = value;
			if (!myBlink) {
				if(myRenderer) myRenderer.material.SetColor("_TintColor", myOriginalColor);
			} else {
				myColorTime = 0.0f;
			}
		}
	}

	private void OnMouseEnter()
	{
		if (!tooltip.enabled) return;

		tooltip.visible = true;
		tooltip.Expand();
	}
	
	private void OnMouseExit()
	{
		if (!tooltip.enabled) return;

		tooltip.Reset();
	}
	
	public void LockIcon()
	{
		renderer.material = lockIcon;
		myRenderer.ClipVertical(1f);
	}
	
	public void UnlockIcon(int index)
	{
		index = Mathf.Clamp(index, 0, fillIcons.Length);
		
		if (fillIcons[index]) renderer.material = fillIcons[index];
		if (emptyIcons[index] && emptyIconRenderer) emptyIconRenderer.material = emptyIcons[index];
		
		myRenderer.ClipVertical(0f);
	}
	
	void OnEnable()
	{
		Messenger.Listen( typeof( BoosterEnergyUpdateMessage ), OnBoosterEnergyUpdate );		
		Messenger.Listen( typeof( GameStartMessage), OnGameStart);
		Messenger.Listen( typeof( GamePauseMessage), OnGamePause);
	}

	void OnDisable()
	{
		Messenger.Remove( typeof( BoosterEnergyUpdateMessage ), OnBoosterEnergyUpdate );		
		Messenger.Remove( typeof( GameStartMessage), OnGameStart);
		Messenger.Remove( typeof( GamePauseMessage), OnGamePause);
		blink = false;
	}

	void OnGameStart(Message message)
	{
		tooltip.enabled = true;
	}

	void OnGamePause(Message message)
	{
		GamePauseMessage msg = (GamePauseMessage)message;
		
		tooltip.enabled = !msg.paused;
	}

	void OnBoosterEnergyUpdate( Message message ) {
		BoosterEnergyUpdateMessage msg = (BoosterEnergyUpdateMessage) message;
		
		myLerpTime = 0.0f;
		// If the previous target was full, the new fill starts from empty: with a last target of
		// 1.0 and a new value of 0.3, the icon animates from 0 to 0.3 instead of draining from
		// 1.0.
		myLastValue = (myNextValue >= 1.0f) ? 0.0f : myNextValue;
		myNextValue = msg.normalizedValue;

		if (myNextValue <= 1.0f) {
			blink = false;
			if (myNextValue == 0.0f) {
				myRenderer.ClipVertical(0.0f);
			}
		}

		// Only a rise in energy spawns the explosion for the reporting block type, one unit along
		// -forward from the icon; types without a prefab slot are skipped.
		if (myNextValue > myLastValue)
		{
			int index = (int)msg.blockType;
			
			if (index < explosionPrefabs.Length)
			{
				Instantiate(explosionPrefabs[index], transform.position - Vector3.forward, Quaternion.identity);
			}
		}
	}
	
	// Use this for initialization
	void Awake () 
	{
		myRenderer = (PlaneSpriteRenderer) GetComponent (typeof (PlaneSpriteRenderer));

		// Saved before any blink changes the tint, so turning blink off can restore it.
		myOriginalColor = myRenderer.material.GetColor("_TintColor");
	}

	IEnumerator Start()
	{
		tooltip.enabled = false;
		
		int index = PlayerPrefsManager.boosterLastUsed;
		
		yield return 0;
		
		if (index < 0) LockIcon();
		else
		{
			UnlockIcon(index);
			yield return 0;
		}
		
		string tooltipStr = Localization.GetTranslation("HUD_BOOSTER_LOCKED");
		
		if (index >= 0)
		{
			// The tooltip names the booster by the Block.Type enum name at that index.
			string blockType = System.Enum.GetNames(typeof(Block.Type))[index];
			tooltipStr = string.Format(Localization.GetTranslation("HUD_BOOSTER_TOOLTIP"), blockType);
		}

		tooltip.text = tooltipStr;
		
		GUIManager.Instance.Add(tooltip, tooltip.guiLayer);
	}
	
	void Update()
	{
		if (blink && myRenderer) {
			// With glowSpeed 15, PingPong runs clear to glow to clear every 2/15 of accumulated
			// Timer.deltaTime.
			myColorTime += Timer.deltaTime * glowSpeed;
			float amt = Mathf.PingPong(myColorTime, 1.0f);
			myRenderer.material.SetColor("_TintColor", Color.Lerp(Color.clear, glowColor, amt));
		}
		
		// With lerpSpeed 5, myLerpTime reaches 1 after 0.2 of accumulated Timer.deltaTime; the
		// lerp then equals the target, last is set to it, and easing stops.
		if(myLastValue != myNextValue)
		{
			myLerpTime += Timer.deltaTime * lerpSpeed;
			myCurrValue = Mathf.Lerp(myLastValue, myNextValue, myLerpTime);
			if (myCurrValue == myNextValue) {
				myLerpTime = 0.0f;
				myLastValue = myNextValue;
			}
			myRenderer.ClipVertical(myCurrValue);
			if (myCurrValue >= 1.0f) {
				blink = true;
			}
		}
		
	}
}
