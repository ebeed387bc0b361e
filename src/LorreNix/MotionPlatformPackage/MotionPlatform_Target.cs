/*
 * Registers its own transform on Start as the manager's tracked object, which the controller
 * follows when neither user input nor custom modifiers apply.
 */
using UnityEngine;

namespace LorreNix.MotionPlatformPackage
{
    public class MotionPlatform_Target : MonoBehaviour
    {
        void Start()
        {
            MotionPlatform_Manager.instance.trackedObject = transform;
        }
    }
}
