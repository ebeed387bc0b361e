/*
 * Keeps a mesh alongside working arrays of its vertices and normals. Callers edit the arrays in
 * place and call Update to write both back into the mesh.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
	public class MeshContainer
    {
		public MeshContainer(Mesh m)
        {
			this.mesh = m;
			// Unity's Mesh.vertices and normals getters return copies, so edits reach the mesh
			// only through Update.
			this.vertices = m.vertices;
			this.normals = m.normals;
		}

		public void Update()
        {
			this.mesh.vertices = this.vertices;
			this.mesh.normals = this.normals;
		}

		public Mesh mesh;
		public Vector3[] vertices;
		public Vector3[] normals;
	}
}
