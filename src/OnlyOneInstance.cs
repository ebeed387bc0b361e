/*
 * Keeps the first instance across scene loads and destroys the GameObject of any later one.
 */
using UnityEngine;

public class OnlyOneInstance : MonoBehaviour
{
    private static OnlyOneInstance instance;

    private void Awake()
    {
        DontDestroyOnLoad(this);
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            DestroyObject(gameObject);
        }
    }
}
