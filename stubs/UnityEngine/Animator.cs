// Stand-in for Unity's Animator: no clips play; the current state is the one last given to Play,
// by a script or by the host; float parameters are kept as set.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        string m_state = "";
        readonly System.Collections.Generic.Dictionary<string, float> m_floats = new System.Collections.Generic.Dictionary<string, float>();

        public void Play(string stateName) { m_state = stateName; }

        public void SetFloat(string name, float value) { m_floats[name] = value; }
        public float GetFloat(string name) { return m_floats.TryGetValue(name, out float value) ? value : 0f; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(layerIndex == 0 ? m_state : ""); }
    }

    public struct AnimatorStateInfo
    {
        readonly string m_Name;
        internal AnimatorStateInfo(string name) { m_Name = name; }

        public bool IsName(string name) { return name == m_Name; }
    }
}
