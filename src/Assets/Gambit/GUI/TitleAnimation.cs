/*
 * One second after starting, moves this object's GUI component down by its own height through its
 * GUIStuffMover.
 */
using UnityEngine;
using System.Collections;

public class TitleAnimation : MonoBehaviour {
	private IEnumerator Start()
	{
		yield return new WaitForSeconds(1.0f);
		
		CustomGUIComponent titleCGUIC = (CustomGUIComponent)GetComponent(typeof(CustomGUIComponent));
		GUIStuffMover myGUIMover = (GUIStuffMover)GetComponent(typeof(GUIStuffMover));
		
		myGUIMover.Move(new Vector3(titleCGUIC.rect.x, titleCGUIC.rect.y + titleCGUIC.rect.height));
	}
}
