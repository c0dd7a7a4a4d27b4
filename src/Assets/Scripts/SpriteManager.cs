using UnityEngine;

/// <summary>
/// Hands out sprites cut from one texture, its material's, by UV or by pixels, so that many objects
/// (the puzzle's blocks) share one material.
/// </summary>
public class SpriteManager : MonoBehaviour
{
	/// <summary>The material whose texture the sprites are cut from.</summary>
	public Material material;

	/// <summary>A sprite on the client, of that size, cut from the texture by UV.</summary>
	public Sprite AddSprite(GameObject client, float width, float height, Vector2 lowerLeftUV, Vector2 uvDimensions)
	{
		return new Sprite(client, width, height, lowerLeftUV, uvDimensions);
	}

	/// <summary>A sprite on the client, of that size, cut from the texture by pixels from its lower left.</summary>
	public Sprite AddSprite(GameObject client, float width, float height, int leftPixelX, int bottomPixelY, int pixelWidth, int pixelHeight)
	{
		// The material needs a main texture. The float casts keep the integer division from
		// truncating to 0.
		Texture texture = material.mainTexture;
		// On a 512 by 256 texture, the pixels (128, 64) sized 64 by 32 give a corner of (0.25,
		// 0.25) and a size of (0.125, 0.125).
		return AddSprite(client, width, height,
			new Vector2((float)leftPixelX / texture.width, (float)bottomPixelY / texture.height),
			new Vector2((float)pixelWidth / texture.width, (float)pixelHeight / texture.height));
	}
}
