/*
 * Scrolls the water's normal maps each frame, in edit mode too, by writing a time-based offset
 * into the shared material, which changes every renderer that uses it.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    public class WaterBasic : MonoBehaviour
    {
        // Just add a WaveOffset to scroll the normal maps (for water movement).

        void Update ()
        {
            Renderer r = GetComponent<Renderer>();
            if (!r)
            {
                return;
            }
            Material mat = r.sharedMaterial;
            if (!mat)
            {
                return;
            }

            Vector4 v = mat.GetVector ("WaveSpeed");
            float scale = mat.GetFloat ("_WaveScale");
            float t = Time.time / 20.0f;
            Vector4 offset4 = v * (t * scale);
            // Each component wraps into [0,1): with WaveSpeed.x 1, _WaveScale 1 and 30 s elapsed,
            // t is 1.5 and the offset is 0.5.
            Vector4 offsetClamped = new Vector4(
                Mathf.Repeat(offset4.x, 1.0f),
                Mathf.Repeat(offset4.y, 1.0f),
                Mathf.Repeat(offset4.z, 1.0f),
                Mathf.Repeat(offset4.w, 1.0f)
                );

            mat.SetVector("_WaveOffset", offsetClamped);
        }
    }
}
