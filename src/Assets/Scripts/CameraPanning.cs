/*
 * Pans the camera sideways while the mouse is near the left or right screen edge, and stops once
 * the camera's x passes plus or minus boundaryLimit.
 */
using UnityEngine;

public class CameraPanning : MonoBehaviour {

	public float panSpeed = 0.1f;
	public float boundaryLimit = 2.0f;
	public float mouseOverAreaWidth = 0.25f;
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Viewport x runs from 0 to 1, so with a width of 0.25 the left band is x below 0.25 and
		// the right band is x above 0.75.
		Vector3 mousePos = camera.ScreenToViewportPoint(Input.mousePosition);
		
		if(mousePos.x >= 0 && mousePos.x < mouseOverAreaWidth && camera.transform.position.x > -boundaryLimit)
		{
			camera.transform.Translate(-panSpeed, 0, 0);
		}
		else if(mousePos.x > 1 - mouseOverAreaWidth && mousePos.x <= 1)
		{
			if(camera.transform.position.x < boundaryLimit)
				camera.transform.Translate(panSpeed, 0, 0);
		}
	}
}
