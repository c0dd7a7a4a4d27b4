using UnityEngine;

/// <summary>
/// A sprite of a SpriteManager: a rectangle of its client's size, cut from the manager's texture by UV
/// (lower left corner and size), that can be hidden.
/// </summary>
public class Sprite
{
	/// <summary>The lower left corner of its cut, in UV.</summary>
	public Vector2 lowerLeftUV;

	/// <summary>Whether it is not drawn.</summary>
	public bool hidden;

	/// <summary>
	/// Size is in the client's units; UV values run from 0 to 1 across the texture.
	/// </summary>
	private GameObject myClient;
	private Vector2 mySize;
	private Vector2 myUVDimensions;

	/// <summary>A sprite of that size on the client, cut at the UV corner and size.</summary>
	public Sprite(GameObject client, float width, float height, Vector2 lowerLeftUV, Vector2 uvDimensions)
	{
		myClient = client;
		mySize = new Vector2(width, height);
		this.lowerLeftUV = lowerLeftUV;
		myUVDimensions = uvDimensions;
	}
}
