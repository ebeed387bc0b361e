// Stand-in for Kvant's Tunnel effect: the scroll offsets that its scrollers drive. Nothing is drawn.
using UnityEngine;

namespace Kvant
{
    public class Tunnel : MonoBehaviour
    {
        public float offset { get; set; }
        public Vector2 noiseOffset { get; set; }
    }
}
