/*
 * On Awake, deactivates one list of objects and then activates another, skipping null entries; an
 * object in both lists ends up active.
 */
using UnityEngine;

public class OnAwakeActivations : MonoBehaviour
{
    public GameObject[] activeOnAwake;
    public GameObject[] desactiveOnAwake;

    void Awake()
    {
        foreach (GameObject go in desactiveOnAwake)
        {
            if (go != null)
            {
                go.SetActive(false);
            }
        }
        foreach (GameObject go in activeOnAwake)
        {
            if (go != null)
            {
                go.SetActive(true);
            }
        }
    }
}
