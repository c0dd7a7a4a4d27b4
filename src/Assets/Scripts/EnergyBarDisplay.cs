/*
 * Animates the monster energy bar. An energy message stores the target and sets a flag, and the
 * next Update starts an animation from the current value. Each step converts the value to rounded
 * hit points and re-clips the sprite only when that count changes, so the bar moves in whole
 * steps. A danger message swaps to red materials and starts blinking, where the flash timer
 * toggles the tint between clear and grey.
 */
using UnityEngine;

public class EnergyBarDisplay : Animator 
{
	public GameObject emptyBar;
	
	public Material fillMaterialBlue;
	public Material fillMaterialRed;
	
	public Material emptyMaterialBlue;
	public Material emptyMaterialRed;
	
	private PlaneSpriteRenderer myRenderer;

	private TimedAction myBlinkTimer = new TimedAction();
	private TimedAction myFlashTimer = new TimedAction(0.1f);//gives us a flash of the bar

	private bool myFlash;

	private float myLastValue;
	private float myNextValue;
	private float myCurrValue;
	
	private float myCurrHp;
	
	private bool myValueChanged;

	/// <summary>
	/// Ending the blink also ends the flash, which puts the tint back to grey.
	/// </summary>
	public bool blink {
		get{ return myBlinkTimer.active; }
		set{ 
			myBlinkTimer.active = value;
			if(!value){
				this.flash = false;
			}
		}
	}
	
	public bool flash {
		get{ return myFlash; }
		set{
			myFlash = value;
			if(!value){
				this.renderer.material.SetColor("_TintColor", Color.grey);
			} else {
				this.renderer.material.SetColor("_TintColor", Color.clear);
			}
		}
	}

	void OnEnable() {
		Messenger.Listen(typeof(MonsterEnergyUpdateMessage), this.OnMonsterEnergyUpdate );		
		Messenger.Listen(typeof(MonsterInDangerMessage), this.OnMonsterInDanger );		
	}
	
	void OnDisable(){
		Messenger.Remove(typeof(MonsterEnergyUpdateMessage), this.OnMonsterEnergyUpdate );		
		Messenger.Remove(typeof(MonsterInDangerMessage), this.OnMonsterInDanger );		
	}
	
	void Awake(){
		this.myBlinkTimer.delay = 1f;
	}
	
	// Use this for initialization
	void Start () {
		this.myRenderer = (PlaneSpriteRenderer)this.GetComponent(typeof(PlaneSpriteRenderer));
		// The bar starts full; myCurrHp starts at 0, so the first display update always clips.
		this.myNextValue = 1.0f;
		this.myLastValue = 1.0f;
	}
	
	void OnMonsterEnergyUpdate( Message message ) {
		MonsterEnergyUpdateMessage msg = (MonsterEnergyUpdateMessage) message;
		
		this.myNextValue = msg.percentage;
		
		myValueChanged = true;
	}

	private float EnergyPercentageToPixelPercentage (float value) {
		return HitPointsToPixelsPercentage(EnergyPercentageToHitPoints(value));
	}
	
	private float EnergyPercentageToHitPoints(float value){
		// Zero gives an empty bar. Up to 12.5 percent gives a tiny nonzero value that
		// HitPointsToPixelsPercentage turns into about 0.107, so a low bar still shows a sliver.
		// Above that, 0.5 gives (50-9)/7 = 5.86, rounded to 6.
		if (value == 0.0f) return 0.0f;
		float percentage = value * 100.0f;
		if (percentage <= 12.5f) return 0.0001f;
		return Mathf.Round((percentage - 9f) / 7f);
	}
	
	private float HitPointsToPixelsPercentage(float value) {
		if (value == 0.0f) return 0.0f;
		// A full 1.0 is 13 hit points, giving (13*34+53)/495 = 1.0; 6 hit points give 257/495,
		// about 0.52.
		return (value * 34.0f + 53.0f)/495.0f;
	}
	
	private void OnMonsterInDanger( Message message ) {
		MonsterInDangerMessage msg = (MonsterInDangerMessage) message;
		
		if(msg.value){
			this.blink = true;
			this.renderer.material = this.fillMaterialRed;
			this.emptyBar.renderer.material = this.emptyMaterialRed;
		} else {
			this.blink = false;
			this.flash = false;
			this.renderer.material = this.fillMaterialBlue;
			this.emptyBar.renderer.material = this.emptyMaterialBlue;
		}
	}
	
	protected override void StartAnimation () {
		if(myLastValue == myNextValue && !this.isAnimating) return;
		
		// EndAnimation would snap the start to the target, so the interpolated value is kept as
		// the new start and a retargeted bar continues from where it was drawn.
		if(this.isAnimating){
			//keep our value where it's at so we can animate from there.
			float temp = myCurrValue;
			this.EndAnimation();
			myLastValue = temp;
		}
		// Duration equals the distance covered, so a drop from 1.0 to 0.4 gets 0.6.
		this.duration = Mathf.Abs(myNextValue - myLastValue) * 1.0f;
		base.StartAnimation();
	}
	
	protected override void UpdateAnimation () {
		myCurrValue = Mathf.Lerp(myLastValue, myNextValue, this.progress);
		this.UpdateDisplay(myCurrValue);
	}
	
	protected override void EndAnimation () {
		float temp = myNextValue;
		myLastValue = temp;
		myCurrValue = temp;
		this.UpdateDisplay(myCurrValue);
		//converting the percentage into health points (works with the shaders 0-100 range, which is silly but that's what we got)
		//the shader needs to know what our hidden percentage is, so we reverse convert the values into the machine
		//sloppy, but gets the job done for now
		base.EndAnimation();
	}
	
	private void UpdateDisplay (float value) {
		float hitPoints = EnergyPercentageToHitPoints(value);
		if(hitPoints != myCurrHp){
			myCurrHp = hitPoints;
			myRenderer.ClipVertical(HitPointsToPixelsPercentage(myCurrHp));
		}
	}
	
	
	protected override void Update () {
		base.Update();
		if(myValueChanged){
			myValueChanged = false;
			this.StartAnimation();
		}
		// While blinking, each time the 0.1 flash timer is ready the tint flips between clear and
		// grey.
		if(this.blink && this.myFlashTimer.Ready(Timer.deltaTime)){
			this.flash = !this.flash;
		}
	}
}
