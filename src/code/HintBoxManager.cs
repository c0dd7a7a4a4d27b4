/*
 * A singleton for the scene that keeps pools of HintBox and SpeechBubble objects as children of
 * its own object. The Create methods reuse the first inactive object in the pool, or make a new
 * one from the prefab, and set its text. The Add methods also place and set up the object,
 * register it with GUIManager on its layer and, for hints, expand it. The Remove methods
 * unregister the object and deactivate it, which returns it to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class HintBoxManager : MonoBehaviour
{
	private static HintBoxManager instance;
	public HintBox hintPrefab;
	public SpeechBubble bubblePrefab;
	private List<HintBox> hints;
	private List<SpeechBubble> bubbles;
	
	void Awake()
	{
		// A second manager destroys its own game object, so the first one stays the instance.
		if(instance != null) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		Init();
	}
	
	public static HintBoxManager Instance
	{
		get
		{
			// Only a log line is written; callers still get null.
			if (instance == null)
				Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
			return instance;
		}
	}
	
	public void OnApplicationQuit() {
		// The static reference is cleared when the application quits.
		instance = null;
	}
	
	private void Init()
	{
		
	}
	
	void Start()
	{
		
	}
	
	public HintBox CreateHint(string text)
	{
		// The pool list is made on first use.
		if(hints == null) {
			hints = new List<HintBox>();
		}
		
		HintBox hint = null;
		for(int i = 0; i < hints.Count; i++) {
			// The first inactive hint is reactivated and reused; a new one is made only if none is
			// free.
			if(!hints[i].gameObject.active) {
				hint = hints[i];
				hint.gameObject.active = true;
				break;
			}
		}
		if(hint == null) {
			hint = (HintBox)GameObject.Instantiate(hintPrefab);
			hint.transform.parent = transform;
			hints.Add(hint);
		}
		hint.text = text;
		return hint;
	}
	public SpeechBubble CreateBubble(string text)
	{
		if(bubbles == null) {
			bubbles = new List<SpeechBubble>();
		}
		
		SpeechBubble bubble = null;
		// Bubbles whose objects have been destroyed compare equal to null and are taken out of the
		// list; the index moves on only past a bubble that is kept.
		for(int i = 0; i < bubbles.Count; ) {
			if(bubbles[i] == null) {
				bubbles.RemoveAt(i);
				continue;
			}
			if(!bubbles[i].gameObject.active) {
				bubble = bubbles[i];
				bubble.gameObject.active = true;
				break;
			}
			i+=1;
		}
		if(bubble == null) {
			bubble = (SpeechBubble)GameObject.Instantiate(bubblePrefab);
			bubble.transform.parent = transform;
			bubbles.Add(bubble);
		}
		bubble.text = text;
		return bubble;
	}
	
	public HintBox AddHint(string text, Vector2 position, Vector2 pointTo, int guiLayer)
	{
		// A width of 0 makes HintBox measure its width from the text.
		return AddHint(text, position, pointTo, guiLayer, 0);
	}
	
	public HintBox AddHint(string text, Vector2 position, Vector2 pointTo, int guiLayer, float width)
	{
		HintBox hint = CreateHint(text);
		hint.SetPosition(position.x, position.y);
		hint.pointTo = pointTo;
		hint.guiLayer = guiLayer;
		hint.fixedWidth = width;
		GUIManager.Instance.Add(hint, hint.guiLayer);
		hint.Expand();
		return hint;
	}
	
	public SpeechBubble AddBubble(string text, GameObject source, float width, int guiLayer)
	{
		SpeechBubble bubble = CreateBubble(text);
		bubble.fixedWidth = width;
		bubble.source = source;
		bubble.guiLayer = guiLayer;
		bubble.Refresh();
		// Setting alpha to 1 makes a reused bubble start fully opaque.
		bubble.alpha = 1;
		GUIManager.Instance.Add(bubble, bubble.guiLayer);
		return bubble;
	}
	
	public void RemoveBubble(SpeechBubble bubble)
	{
		if(bubble == null) return;
		GUIManager.Instance.Remove(bubble, bubble.guiLayer);
		bubble.gameObject.active = false;
	}

	public void RemoveHint(HintBox hint)
	{
		if(hint == null) return;
		// Reset puts the hint back at 50 by 50 and visible, so the next time it is used it opens
		// from the collapsed size.
		hint.Reset();
		GUIManager.Instance.Remove(hint, hint.guiLayer);
		hint.gameObject.active = false;
	}

	/// <summary>
	/// Removes every hint box that is showing.
	/// </summary>
	public void RemoveAllHints()
	{
		if(hints == null) return;
		foreach(HintBox hint in hints) {
			// RemoveHint doesn't change the list, so this loop can call it; hints that are already
			// inactive are left alone.
			if(hint.gameObject.active) RemoveHint(hint);
		}
	}
}
