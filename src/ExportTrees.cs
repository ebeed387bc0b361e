using UnityEngine;

/// <summary>
/// Holds a terrain and a prefab but has no behaviour in its methods.
/// </summary>
public class ExportTrees : MonoBehaviour
{
    public Terrain terrain;
    public GameObject prefab;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
