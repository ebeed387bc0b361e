// Stand-in for Mesh Baker: the texture baker packs the objects' main textures side by side into
// one atlas on the result material; the mesh baker combines the objects' meshes into one mesh on
// its own object, moving their UVs into the atlas, and can disable the source renderers.
using System.Collections.Generic;
using DigitalOpus.MB.Core;
using UnityEngine;

// Stands for a ScriptableObject asset in Mesh Baker.
public class MB2_TextureBakeResults : ScriptableObject
{
    public Material resultMaterial;
    internal readonly Dictionary<Material, Rect> m_atlasRects = new Dictionary<Material, Rect>();
}

public class MB3_TextureBaker : MonoBehaviour
{
    public List<GameObject> objectsToCombine = new List<GameObject>();
    public MB2_TextureBakeResults textureBakeResults;
    public Material resultMaterial;

    public List<GameObject> GetObjectsToCombine() { return objectsToCombine; }

    public void CreateAtlases()
    {
        textureBakeResults.resultMaterial = resultMaterial;
        MB3_Combiner.Atlas(objectsToCombine, textureBakeResults);
    }
}

public class MB3_MeshBaker : MonoBehaviour
{
    readonly List<GameObject> m_objects = new List<GameObject>();
    public MB2_TextureBakeResults textureBakeResults;

    public void ClearMesh()
    {
        m_objects.Clear();
        MeshFilter filter = GetComponent<MeshFilter>();
        if (filter != null) filter.sharedMesh = new Mesh();
    }

    public void AddDeleteGameObjects(GameObject[] gos, GameObject[] deleteGOs, bool disableRendererInSource)
    {
        if (deleteGOs != null) m_objects.RemoveAll(go => System.Array.IndexOf(deleteGOs, go) >= 0);
        foreach (GameObject go in gos ?? new GameObject[0])
        {
            if (m_objects.Contains(go)) continue;
            m_objects.Add(go);
            if (disableRendererInSource) go.GetComponent<Renderer>().enabled = false;
        }
    }

    public void Apply()
    {
        MeshFilter filter = GetComponent<MeshFilter>() ?? gameObject.AddComponent<MeshFilter>();
        MeshRenderer renderer = GetComponent<MeshRenderer>() ?? gameObject.AddComponent<MeshRenderer>();
        filter.sharedMesh = MB3_Combiner.Combine(m_objects, transform, textureBakeResults);
        renderer.sharedMaterial = textureBakeResults.resultMaterial;
    }
}

namespace DigitalOpus.MB.Core
{
    internal static class MB3_Combiner
    {
        /// <summary>
        /// Only _MainTex is packed here, and the textures sit in one row with no padding or
        /// resizing; Mesh Baker packs each of its texture properties with a rectangle packer and
        /// padding between textures.
        /// </summary>
        internal static void Atlas(List<GameObject> objects, MB2_TextureBakeResults results)
        {
            var textures = new List<KeyValuePair<Material, Texture2D>>();
            int width = 0, height = 0;
            foreach (GameObject go in objects)
            {
                Material m = go.GetComponent<Renderer>().sharedMaterial;
                if (textures.Exists(p => p.Key == m)) continue;
                var t = m.GetTexture("_MainTex") as Texture2D ?? new Texture2D(1, 1, TextureFormat.RGBA32, false);
                textures.Add(new KeyValuePair<Material, Texture2D>(m, t));
                width += t.m_width;
                height = Mathf.Max(height, t.m_height);
            }
            var atlas = new Texture2D(width, height, TextureFormat.RGBA32, false);
            results.m_atlasRects.Clear();
            int x0 = 0;
            foreach (var p in textures)
            {
                Texture2D t = p.Value;
                for (int y = 0; y < t.m_height; y++)
                    for (int x = 0; x < t.m_width; x++)
                        atlas.m_pixels[y * width + x0 + x] = t.m_pixels[y * t.m_width + x];
                results.m_atlasRects[p.Key] = new Rect((float)x0 / width, 0f, (float)t.m_width / width, (float)t.m_height / height);
                x0 += t.m_width;
            }
            results.resultMaterial.SetTexture("_MainTex", atlas);
        }

        // Vertices and normals in the space of the baker's transform.
        internal static Mesh Combine(List<GameObject> objects, Transform space, MB2_TextureBakeResults results)
        {
            var vertices = new List<Vector3>();
            var normals = new List<Vector3>();
            var uv = new List<Vector2>();
            var triangles = new List<int>();
            foreach (GameObject go in objects)
            {
                Mesh mesh = go.GetComponent<MeshFilter>().sharedMesh;
                Rect r = results.m_atlasRects[go.GetComponent<Renderer>().sharedMaterial];
                foreach (int i in mesh.triangles) triangles.Add(vertices.Count + i);
                foreach (Vector3 v in mesh.vertices) vertices.Add(space.InverseTransformPoint(go.transform.TransformPoint(v)));
                foreach (Vector3 n in mesh.normals) normals.Add(space.InverseTransformDirection(go.transform.TransformDirection(n)));
                foreach (Vector2 t in mesh.uv) uv.Add(new Vector2(r.x + t.x * r.width, r.y + t.y * r.height));
            }
            return new Mesh { vertices = vertices.ToArray(), normals = normals.ToArray(), uv = uv.ToArray(), triangles = triangles.ToArray() };
        }
    }
}
