/*
 * Holds the drawables of one GUI layer and draws them in the order they were added on each OnGUI
 * pass. They are drawn inside a group scaled by GUIManager's guiScale and shifted to its
 * screenStartX. Null entries are dropped when they are reached, and disabling the layer empties
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIStuffLayer : MonoBehaviour
{
	public int layerDepth;
	List<IDrawable> myStuff = new List<IDrawable>();
	public bool guiEnabled = true;
	
	void OnDisable() {
		myStuff.Clear();
	}
	
	void Start() {
		
	}
	
	public void Add(IDrawable stuff) {
		myStuff.Add(stuff);
	}
	
	public void Remove(IDrawable stuff) {
		myStuff.Remove(stuff);
	}
	
	void OnGUI()
	{
		// An empty layer returns before it touches the GUI matrix, depth or enabled state.
		if(myStuff.Count <= 0) return;
		
		float guiScale = GUIManager.Instance.guiScale;
		// Drawables give rects in default-screen units, and this uniform scale maps those units to
		// the real screen.
		GUI.matrix = Matrix4x4.Scale(Vector3.one*guiScale);
		float minX = GUIManager.Instance.screenStartX;
		Rect r = new Rect(minX, 0, GUIX.DefaultScreenWidth, GUIX.DefaultScreenHeight);
		GUI.depth = layerDepth;
		GUI.enabled = guiEnabled;
		GUI.BeginGroup(r);
			// The index only moves on after a draw, so removing a null entry doesn't skip the item
			// that slides into its place.
			for(int i = 0; i < myStuff.Count; ) {
				IDrawable stuff = myStuff[i];
				if(stuff == null) { 
					myStuff.RemoveAt(i);
					continue;
				}
				stuff.Draw();
				
				i += 1;
			}
		GUI.EndGroup();
	}
}
