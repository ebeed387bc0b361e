/*
 * On Start, if the KFORCE manager exists and platforms are already found, reading begins.
 * Otherwise, unless it is already reading, the manager is stopped, flagged to read on start, and
 * set searching for platforms again.
 */
using UnityEngine;
using K = LorreNix.KFORCEPackage.KFORCE_Manager;

public class StartReadingOnStart : MonoBehaviour
{
    void Start()
    {
        Debug.Log("Start code here !!!");
        if (K.IsNotNull())
        {
            if (K.instance.state == K.State.PlatformsFound)
            {
                K.instance.StartListeningFromPlatforms();
            }
            else if (K.instance.state != K.State.Reading) {
                K.instance.ForceStop();
                K.instance.readPlatformsOnStart = true;
                K.instance.StartSearchingForPlatforms(false);
            }
        }   
    }
}
