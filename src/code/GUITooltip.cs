/*
 * Shows a text box that grows from minSize to fit its text and shrinks back again, using the
 * GUISizeAnimator that must sit on the same object. Expand measures the text and sends ResizeTo.
 * Reset sends minSize, or waits until the running animation ends and then does it. OnAnimationEnd
 * hides the box once a shrink ends, or runs the Reset that was waiting. Draw shows the box only
 * while visible is true.
 */
using UnityEngine;

[RequireComponent(typeof(GUISizeAnimator))]
public class GUITooltip : CustomGUIComponent
{
	public GUIStyle style;
	public string text;
	
	public Vector2 minSize;
	
	public float fixedWidth;
	
	private bool myVisible;
	private bool myShow;
	private bool myLateReset;
	
	private Animator myAnimator;
	
	public bool visible
	{
		get
		{
			return myVisible;
		}
		set
		{
			myVisible = value;
		}
	}
	
	public Animator animator
	{
		get
		{
			if(myAnimator == null){
				// The first Animator found is kept, so later reads skip the lookup.
				myAnimator = GetComponent<Animator>();
			}
			return myAnimator;
		}
	}
	
	public Vector2 center
	{
		get{
			// The centre is the midpoint of each pair of edges; for example, an x range of 10 to
			// 110 gives a centre x of 60.
			Vector2 r = new Vector2(rect.xMax + rect.xMin, rect.yMax + rect.yMin);
			return r*0.5f;
		}
	}
	
	public void Expand() {
		if(style == null) {
			Debug.Log("Warning: style == null for GUITooltip: "+name);
			return;
		}
		Vector2 pos = minSize;
		
		if(fixedWidth > 0) {
			// With a fixed width, only the height is measured, with the text wrapped to that
			// width. Otherwise CalcSize gives the text's natural size.
			float h = style.CalcHeight(new GUIContent(text),fixedWidth);
			pos.x = fixedWidth;
			pos.y = h;
		} else {
			Vector2 size = style.CalcSize(new GUIContent(text));
			pos.x = size.x;
			pos.y = size.y;
		}
		// myShow records that the box is open, so Reset will act and OnAnimationEnd won't hide it
		// after this growth.
		myShow = true;
		SendMessage("ResizeTo", pos);
	}
	
	public void Reset() {
		if(!myShow) return;
		// ResizeTo starts from the current rect, so resizing now would start from a half-way size;
		// the shrink waits for OnAnimationEnd instead.
		if(animator.IsAnimating()) {
			myLateReset = true;
			return;
		}
		myShow = false;
		SendMessage("ResizeTo", minSize);
	}
	
	void OnAnimationEnd()
	{
		if(!myShow) {
			visible = false;
		} else if(myLateReset) {
			myLateReset = false;
			Reset();
		}
	}
	
	public override void Draw()
	{
		if(!visible)return;
		if(style == null) {
			Debug.Log("Warning: style == null for GUITooltip: "+name);
			return;
		}
		GUI.Box(rect, text, style);
	}
}
