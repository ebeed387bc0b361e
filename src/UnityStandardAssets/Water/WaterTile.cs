/*
 * Lets each water tile tell its PlanarReflection and WaterBase when a camera is about to render
 * it, finding those components on the parent, or on itself, when they are not assigned.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    public class WaterTile : MonoBehaviour
    {
        public PlanarReflection reflection;
        public WaterBase waterBase;


        public void Start ()
        {
            AcquireComponents();
        }


        /// <summary>
        /// Fields set in the inspector are kept; otherwise the parent is searched, and the tile's
        /// own object only when it has no parent.
        /// </summary>
        void AcquireComponents()
        {
            if (!reflection)
            {
                if (transform.parent)
                {
                    reflection = transform.parent.GetComponent<PlanarReflection>();
                }
                else
                {
                    reflection = transform.GetComponent<PlanarReflection>();
                }
            }

            if (!waterBase)
            {
                if (transform.parent)
                {
                    waterBase = transform.parent.GetComponent<WaterBase>();
                }
                else
                {
                    waterBase = transform.GetComponent<WaterBase>();
                }
            }
        }

        public void OnWillRenderObject()
        {
            if (reflection)
            {
                // Unity calls this for each camera that renders the tile, so Camera.current is
                // that camera and each one gets its own notification.
                reflection.WaterTileBeingRendered(transform, Camera.current);
            }

            if (waterBase)
            {
                waterBase.WaterTileBeingRendered(transform, Camera.current);
            }
        }
    }
}
