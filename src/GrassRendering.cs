/*
 * Plain data holders: a static layer number and inspector settings for a grass component that
 * requires a MeshFilter on its object; no behaviour is defined here.
 */
using UnityEngine;

public class GrassRenderingReservedLayer {
	public static int layer_num = 31;
}

[AddComponentMenu("Volume Grass/Components for grass/Volume Grass on custom mesh")]
[RequireComponent(typeof(MeshFilter))]
public class VolumeGrass_CustomMesh : MonoBehaviour {
	public Mesh originalMesh;
	public int slices_num = 4;
	public float plane_num = 8.0f;
	public float extrudeHeight = 0.15f;
	public bool init_colors = true;
	public string save_path_material = string.Empty;
}
