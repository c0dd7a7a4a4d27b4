using UnityEngine;

/// <summary>
/// The fog of a piece of scenery: it sets the scene's fog to its colour and density when it comes in,
/// and keeps it so while it is there.
/// </summary>
public class SetFogControl : MonoBehaviour
{
	/// <summary>The fog colour.</summary>
	public Color setFogColor;

	/// <summary>The fog density.</summary>
	public float setFogDensity;

	void Awake()
	{
		Update();
	}

	void Update()
	{
		RenderSettings.fogColor = setFogColor;
		RenderSettings.fogDensity = setFogDensity;
	}
}
