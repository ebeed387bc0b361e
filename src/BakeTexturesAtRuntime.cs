/*
 * Draws an on-screen button that bakes a texture atlas into a new results asset and material on
 * the target, times only that atlas step, then rebuilds the child mesh baker's combined mesh from
 * the same objects.
 */
using UnityEngine;

public class BakeTexturesAtRuntime : MonoBehaviour {
	public GameObject target;
	private float elapsedTime;
	
	void OnGUI() {
		GUILayout.Label("Time to bake textures: " + elapsedTime);
		if (GUILayout.Button("Combine textures & build combined mesh")) {
			MB3_MeshBaker meshBaker = target.GetComponentInChildren<MB3_MeshBaker>();
			MB3_TextureBaker textureBaker = target.GetComponent<MB3_TextureBaker>();
			textureBaker.textureBakeResults = ScriptableObject.CreateInstance<MB2_TextureBakeResults>();	  //create a new texture bake result at run time
			textureBaker.resultMaterial = new Material(Shader.Find("Diffuse"));		
			float startTime = Time.realtimeSinceStartup;
			textureBaker.CreateAtlases();
			elapsedTime = Time.realtimeSinceStartup - startTime;
			meshBaker.ClearMesh();
			// The mesh baker must hold the new atlas results before objects are added, or their
			// UVs would not map to it.
			meshBaker.textureBakeResults = textureBaker.textureBakeResults;
			meshBaker.AddDeleteGameObjects(textureBaker.GetObjectsToCombine().ToArray(), null, true);
			meshBaker.Apply();
		}
	}
}
