/*
 * Keeps one scene-wide PuzzleCamera reachable through Instance and caches the Camera component on
 * the same GameObject. Awake keeps the first instance and destroys the GameObject of any later
 * duplicate, and Instance logs and returns null before that.
 */
using UnityEngine;

public class PuzzleCamera : MonoBehaviour 
{
	private static PuzzleCamera instance;
	
	public static PuzzleCamera Instance
	{
		get
		{
			if(instance == null)
				Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
			
			return instance;
		}
	}
	
	public void OnApplicationQuit()
	{
		instance = null;
	}
	
	private Camera myCamera;
	
	public Camera cameraComponent
	{
		get { return myCamera; }
	}	
	
	private void Awake()
	{
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		
		Init();
	}
	
	private void Init()
	{
		myCamera = (Camera) GetComponent(typeof(Camera));
	}
}
