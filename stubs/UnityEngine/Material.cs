// Stand-in for Unity's Material and Shader: named properties held by the material, and the global
// shader keywords. Nothing is drawn.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public class Material : Object
    {
        // Colours and vectors share one table, as in Unity (a colour reads back as a vector).
        Dictionary<string, Vector4> m_vectors = new Dictionary<string, Vector4>();
        Dictionary<string, float> m_floats = new Dictionary<string, float>();
        internal Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

        public Material(Shader shader) { this.shader = shader; }
        internal Material(Material source, string name)
        {
            this.name = name;
            shader = source.shader;
            CopyPropertiesFromMaterial(source);
        }
        // A material made from shader source: one pass per "Pass" block.
        public Material(string contents)
        {
            Match m = Regex.Match(contents, "Shader\\s*\"([^\"]*)\"");
            shader = new Shader(m.Success ? m.Groups[1].Value : "", Regex.Matches(contents, "\\bPass\\s*\\{").Count);
        }

        public Shader shader { get; set; }
        public int passCount { get { return shader == null ? 0 : shader.m_passes; } }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetFloat(string name, float value) { m_floats[name] = value; }
        public float GetFloat(string name) { return m_floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetColor(string name, Color value) { m_vectors[name] = new Vector4(value.r, value.g, value.b, value.a); }
        public Color GetColor(string name)
        {
            Vector4 v = GetVector(name);
            return new Color(v.x, v.y, v.z, v.w);
        }
        public void SetVector(string name, Vector4 value) { m_vectors[name] = value; }
        public Vector4 GetVector(string name) { return m_vectors.TryGetValue(name, out Vector4 v) ? v : Vector4.zero; }
        public void SetTexture(string name, Texture value) { m_textures[name] = value; }
        public Texture GetTexture(string name) { return m_textures.TryGetValue(name, out Texture t) ? t : null; }

        public void CopyPropertiesFromMaterial(Material source)
        {
            m_vectors = new Dictionary<string, Vector4>(source.m_vectors);
            m_floats = new Dictionary<string, float>(source.m_floats);
            m_textures = new Dictionary<string, Texture>(source.m_textures);
        }

        // Makes the given pass current for the GL calls that follow.
        public bool SetPass(int pass)
        {
            GL.Record("SetPass(" + pass + ")");
            return pass >= 0 && pass < passCount;
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_found = new Dictionary<string, Shader>();
        static readonly HashSet<string> s_keywords = new HashSet<string>();
        internal readonly int m_passes;

        static Shader() { Player.ResetHooks += s_keywords.Clear; }

        internal Shader(string name, int passes)
        {
            this.name = name;
            m_passes = passes;
        }

        // Every shader named is taken to be in the build; one instance per name.
        public static Shader Find(string name)
        {
            if (!s_found.TryGetValue(name, out Shader s)) s_found[name] = s = new Shader(name, 1);
            return s;
        }

        public static void EnableKeyword(string keyword) { s_keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { s_keywords.Remove(keyword); }
        public static bool IsKeywordEnabled(string keyword) { return s_keywords.Contains(keyword); }
    }
}
