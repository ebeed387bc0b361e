using UnityEngine;

/// <summary>
/// Ensures a MeshFilter is present on the same object as this component.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
public class SgtDebugMesh : MonoBehaviour
{
	[System.NonSerialized]
	private MeshFilter meshFilter;

	// Amount to scale debug drawing by
	public float DrawScale = 1.0f;

	// Normal color
	public Color NormalsColor = Color.red;

	// Tangent color
	public Color TangentsColor = Color.green;
}
