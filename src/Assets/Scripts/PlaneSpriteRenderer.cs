using UnityEngine;

/// <summary>
/// Draws a sprite on a textured plane and can clip it from the top, for fill bars and charging icons:
/// its shader cuts off the part of the sprite above the shown fraction.
/// </summary>
public class PlaneSpriteRenderer : MonoBehaviour
{
	/// <summary>The plane's material.</summary>
	public Material material
	{
		// Reading renderer.material gives this renderer its own copy, so the cutoff affects this
		// plane only.
		get { return renderer.material; }
	}

	/// <summary>Shows the lower part of the sprite, that fraction (0 to 1) of its height.</summary>
	public void ClipVertical(float amount)
	{
		// An amount of 0.25 gives a cutoff of 0.75. Amounts outside 0 to 1 are clamped.
		material.SetFloat("_Cutoff", 1.0f - Mathf.Clamp01(amount));
	}
}
