// Stand-in for Unity's renderers: what a renderer holds (materials, sorting, line points, sprite
// colour). Nothing is drawn; an enabled renderer on an active object gets the render callbacks.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_materials = new Material[0];
        readonly HashSet<Material> m_instances = new HashSet<Material>();

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            get { return m_materials.Length > 0 ? m_materials[0] : null; }
            set { m_materials = new[] { value }; }
        }

        // The renderer's own copies, made on first use, as Unity does: editing them leaves the
        // shared material alone.
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_materials.Length; i++)
                {
                    Material m = m_materials[i];
                    if (m == null || m_instances.Contains(m)) continue;
                    m_materials[i] = new Material(m, m.name + " (Instance)");
                    m_instances.Add(m_materials[i]);
                }
                return (Material[])m_materials.Clone();
            }
        }
        public Material material
        {
            get { Material[] all = materials; return all.Length > 0 ? all[0] : null; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_positions = new Vector3[0];

        public int positionCount
        {
            get { return m_positions.Length; }
            set { System.Array.Resize(ref m_positions, value); }
        }
        public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_positions[index]; }
        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < m_positions.Length && i < positions.Length; i++) m_positions[i] = positions[i];
        }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
    }
}
