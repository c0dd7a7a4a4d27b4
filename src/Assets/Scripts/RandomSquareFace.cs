using UnityEngine;

/// <summary>
/// A square whose face is picked at random from a set of face materials.
/// </summary>
public class RandomSquareFace : MonoBehaviour
{
	/// <summary>The faces to pick from.</summary>
	public Material[] faces;

	/// <summary>
	/// Starts at -1, so the first pick is never shifted. The faces array must not be empty.
	/// </summary>
	private int myFaceIndex = -1;

	/// <summary>
	/// Shows a random face other than the one shown now.
	/// </summary>
	public void DoSmartRand()
	{
		int index = Random.Range(0, faces.Length);
		// A repeat of the current face takes the next one, wrapping to 0. With a single face it
		// stays the same.
		if (index == myFaceIndex && faces.Length > 1)
			index = (index + 1) % faces.Length;

		myFaceIndex = index;
		renderer.material = faces[index];
	}
}
