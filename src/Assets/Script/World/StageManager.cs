/*
 * Scene singleton that can retile the stage and keep destination points inside a box. With
 * autoTiling, Init picks space tiles when CurrentEnv is 3 and town tiles otherwise, then swaps
 * each child MeshRenderer's material for the tile with the same base name. ValidateDestPoint
 * clamps x and z into the bounds, while IsValidDestPoint checks x only.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StageManager : MonoBehaviour
{
	/// <summary>
	/// Singleton
	/// </summary>
	
	private static StageManager instance;
	
	public bool autoTiling;
	public Material[] spaceTiles;
	public Material[] townTiles;
	
	public float xMin = -7.5f;
	public float xMax = 7.5f;
	public float zMin = -0.5f;
	public float zMax = 4.5f;
	
	private Dictionary<string, Material> myTileMap = new Dictionary<string, Material>();

	public static StageManager Instance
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
		if (autoTiling) {
			Material[] tiles = null;
			
			int env = PlayerPrefsManager.CurrentEnv;
			
			switch(env)
			{
				case 3:
					tiles = spaceTiles;
					break;
				default:
					tiles = townTiles;
					break;
			}			
			
			for(int i = 0; i < tiles.Length; i++)
			{
				if(!tiles[i])
					continue;
				
				// Drops any '(' suffix, so 'Road (Instance)' is keyed as 'Road'; a later tile with
				// the same base name replaces an earlier one.
				string tileName = tiles[i].name.Split(new char[]{'('})[0].Trim();
				myTileMap[tileName] = tiles[i];
			}
			
			ChangeTileSet();
		}
		
		// 아이폰의 경우 가로 폭이 13으로 고정
		if(!Application.isEditor)
		{
			Resolution res = Screen.currentResolution;
		    // This is the aspect ratio times ten, truncated: 1024x768 gives 13, which narrows the
		    // x bounds by one unit on each side.
		    int xwidth = (int)((float)res.width/(float)res.height*10);
			if(xwidth==13)
			{
				xMin ++;
				xMax --;
			}
		}
		
	}
	
	private void Start()
	{
	}
	
	public void ChangeTileSet()
	{
		Renderer[] renderers = GetComponentsInChildren<MeshRenderer>();
		
		for(int i=0; i<renderers.Length; i++)
		{
			string mapIndex = renderers[i].material.name.Split(new char[]{'('})[0].Trim();
			
			// Each child's base material name must be a key in myTileMap, or the lookup throws.
			renderers[i].material = myTileMap[mapIndex];
		}
	}
	
	public Vector3 ValidateDestPoint(Vector3 point)
	{
		Vector3 dest = point;
		
		if(point.x < xMin)
			dest.x = xMin;
		else if(point.x > xMax)
			dest.x = xMax;

		if(point.z < zMin)
			dest.z = zMin;
		else if(point.z > zMax)
			dest.z = zMax;

		// The result always takes this object's y, whatever the input y is.
		dest.y = transform.position.y;
		
		return dest;
	}
	
	public bool IsValidDestPoint(Vector3 point)
	{
		bool valid = true; 
		
		if(point.x < xMin)
			valid = false;
		else if(point.x > xMax)
			valid = false;
		
		return valid;
	}
}
