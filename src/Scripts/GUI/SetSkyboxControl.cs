using UnityEngine;

/// <summary>
/// The skybox that a camera draws behind the scene.
/// </summary>
public class SetSkyboxControl : MonoBehaviour
{
	/// <summary>The skybox material.</summary>
	public Material skybox;
}
