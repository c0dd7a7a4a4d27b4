/*
 * Requires a MeshFilter on its object and holds a material.
 */
using UnityEngine;

[RequireComponent (typeof (MeshFilter))]
public class CubeUVMapping : MonoBehaviour {

	public Material material;
	private Mesh myMesh;
}
