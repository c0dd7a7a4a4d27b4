/*
 * Shows token energy on an icon. Each TokenEnergyUpdateMessage sets a new target, and Update eases
 * the value passed to ClipVertical toward it, pulsing a tint glow once the value reaches 1. Start
 * shows the locked or unlocked icon from PlayerPrefsManager.tokenLastUsed and registers the
 * tooltip, which game start enables and a pause disables.
 */
using UnityEngine;
using System.Collections;

public class TokenIconDisplay : MonoBehaviour
{
	public Material[] fillIcons = new Material[4];
	public Material[] emptyIcons = new Material[4];
	public Material lockIcon;
	public Renderer emptyIconRenderer;
	public Renderer containerRenderer;
	public GameObject[] explosionPrefabs = new GameObject[4];
	public Color glowColor;
	public GUITooltip tooltip;
	
	private PlaneSpriteRenderer myRenderer;
	
	private bool myBlink = false;
	private Color myOriginalColor;
	private float myColorTime = 0;
	private float glowSpeed = 15f;
	
	// 충전속도
	private float lerpSpeed = 5f;
	private float myLastValue = 0;
	private float myNextValue = 0;
	private float myCurrValue = 0;
	private float myLerpTime = 0;
	
	/// <summary>
	/// Turning blink off restores the tint read in Awake; turning it on restarts the pulse at a
	/// clear tint.
	/// </summary>
	protected bool blink
	{
		get { return myBlink; }
		set { myBlink = value;
			
		    if(!myBlink)
			{
				if(myRenderer)
					myRenderer.material.SetColor("_TintColor", myOriginalColor);
			}
			else {
				myColorTime = 0;
			}
		}
	}

	private void OnMouseEnter()
	{
		if(!tooltip.enabled)
			return;

		tooltip.visible = true;
		tooltip.Expand();
	}

	private void OnMouseExit()
	{
		if(!tooltip.enabled)
			return;
		
		tooltip.Reset();
	}

	public void LockIcon() 
	{
		renderer.material = lockIcon;
		myRenderer.ClipVertical(1f);
	}

	public void UnlockIcon(int index) 
	{
		// Null material slots are skipped, and the same index selects both icons.
		index = Mathf.Clamp(index, 0, fillIcons.Length);
		
		if(fillIcons[index])
			renderer.material = fillIcons[index];
		if(emptyIcons[index] && emptyIconRenderer)
			emptyIconRenderer.material = emptyIcons[index];
		myRenderer.ClipVertical(0f);
	}

	private void OnEnable()
	{
		Messenger.Listen(typeof(TokenEnergyUpdateMessage), OnTokenEnergyUpdate);		
		Messenger.Listen(typeof(GameStartMessage), OnGameStart);		
		Messenger.Listen(typeof(GamePauseMessage), OnGamePause);		
	}
	
	private void OnDisable()
	{
		Messenger.Remove(typeof(TokenEnergyUpdateMessage), OnTokenEnergyUpdate);		
		Messenger.Remove(typeof(GameStartMessage), OnGameStart);		
		Messenger.Remove(typeof(GamePauseMessage), OnGamePause);
		
		blink = false;
	}
	
	private void OnGameStart(Message message)
	{
		tooltip.enabled = true;
	}
	
	private void OnGamePause(Message message)
	{
		GamePauseMessage gamePauseMessage = (GamePauseMessage)message;
		tooltip.enabled = !gamePauseMessage.paused;
	}
	
	private void OnTokenEnergyUpdate(Message message)
	{
		TokenEnergyUpdateMessage energyMessage = (TokenEnergyUpdateMessage)message;		
		
		myLerpTime = 0;
		
		// After a full bar the next ease starts from 0: a target of 1 followed by 0.3 eases from 0
		// to 0.3.
		myLastValue = (myNextValue >= 1f) ? 0f : myNextValue;

		myNextValue = energyMessage.normalizedValue;		
		
		// A target at or below 1 stops the glow, and a target of exactly 0 clips at once.
		if(myNextValue <= 1f)
		{
			blink = false;
			if(myNextValue == 0f)
				myRenderer.ClipVertical(0f);
		}
		
		// Only a rise spawns the effect, placed one unit lower in world z; token types past the
		// end of the prefab array spawn nothing.
		if(myNextValue > myLastValue) // 값 증가
		{				
			int index = (int)energyMessage.tokenType;
		
			if(index < explosionPrefabs.Length)
				Instantiate(explosionPrefabs[index], transform.position - Vector3.forward, Quaternion.identity);
		}
	}
	
	private void Awake()
	{
		myRenderer = (PlaneSpriteRenderer) GetComponent(typeof(PlaneSpriteRenderer));
		myOriginalColor = myRenderer.material.GetColor("_TintColor");
	}
	
	private IEnumerator Start() 
	{
		tooltip.enabled = false;
		
		int type = PlayerPrefsManager.tokenLastUsed;
		
		if(type < 0)
		{
			LockIcon();
		} else
		{
			UnlockIcon(type);
			
			// Only the unlocked path waits a frame before setting the tooltip text.
			yield return 0;
		}
		
		string text = Localization.GetTranslation("HUD_TOKEN_LOCKED");
		
		if(type >= 0)
			text = Localization.GetTranslation("HUD_TOKEN_TOOLTIP");
		
		tooltip.text = text;
		GUIManager.Instance.Add(tooltip, tooltip.guiLayer);
	}

	private void Update() 
	{
		if(blink && myRenderer)
		{
			// myColorTime grows by 15 per second and PingPong repeats every 2 units, so one glow
			// cycle lasts about 0.13 s.
			myColorTime += Timer.deltaTime * glowSpeed;
			float t = Mathf.PingPong(myColorTime, 1f);			
			myRenderer.material.SetColor("_TintColor", Color.Lerp(Color.clear, glowColor, t));
		}
		
		if(myLastValue != myNextValue)
		{
			// The ease lasts 1/lerpSpeed, or 0.2 s, and Lerp clamps t at 1, so the value lands
			// exactly on the target; for example, easing from 0.2 to 0.6 reads 0.4 after 0.1 s.
			myLerpTime += Timer.deltaTime * lerpSpeed;
			myCurrValue = Mathf.Lerp(myLastValue, myNextValue, myLerpTime);
			
			if(myCurrValue == myNextValue)
			{
				myLerpTime = 0;
				myLastValue = myNextValue;
			}
			
			myRenderer.ClipVertical(myCurrValue);
			
			if(myCurrValue >= 1f)
				blink = true;		
		}
	}
}
