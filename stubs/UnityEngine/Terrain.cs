// Stand-in for Unity's Terrain component: scripts only hold a reference to it.
namespace UnityEngine
{
    public sealed class Terrain : Behaviour { }
}
