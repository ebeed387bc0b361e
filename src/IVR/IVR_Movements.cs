/*
 * Base movement component: StartMovements stores the given InstantVR in ivr, and UpdateMovements
 * is an empty virtual hook for subclasses.
 */
using UnityEngine;

namespace IVR
{
    public class IVR_Movements : MonoBehaviour
    {
        // Reference to parent controller setup
        [HideInInspector]
        public InstantVR ivr;

        public virtual void StartMovements(InstantVR _ivr)
        {
            ivr = _ivr;

        }

        public virtual void UpdateMovements()
        {

        }

    }
}
