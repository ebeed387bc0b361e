// Stand-in for Unity's Animator: no clips play; the current state is the one last given to Play,
// by a script or by the host.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        string m_state = "";

        public void Play(string stateName) { m_state = stateName; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(layerIndex == 0 ? m_state : ""); }
    }

    public struct AnimatorStateInfo
    {
        readonly string m_Name;
        internal AnimatorStateInfo(string name) { m_Name = name; }

        public bool IsName(string name) { return name == m_Name; }
    }
}
