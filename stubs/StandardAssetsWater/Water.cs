// Stand-in for Standard Assets Water's WaterBase and PlanarReflection: they hold the water material
// and take note of the water tile each camera is about to draw (the tile and the camera).
using UnityEngine;

namespace UnityStandardAssets.Water
{
    public class WaterBase : MonoBehaviour
    {
        public Material sharedMaterial;

        public Transform RenderedTile { get; private set; }
        public Camera RenderedBy { get; private set; }

        public void WaterTileBeingRendered(Transform tr, Camera currentCam)
        {
            RenderedTile = tr;
            RenderedBy = currentCam;
        }
    }

    public class PlanarReflection : MonoBehaviour
    {
        public Transform RenderedTile { get; private set; }
        public Camera RenderedBy { get; private set; }

        public void WaterTileBeingRendered(Transform tr, Camera currentCam)
        {
            RenderedTile = tr;
            RenderedBy = currentCam;
        }
    }
}
