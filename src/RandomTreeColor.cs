/*
 * Picks one random RGB tint at start and applies it to matching tree materials on every descendant
 * of this object, walking the hierarchy recursively.
 */
using UnityEngine;

public class RandomTreeColor : MonoBehaviour
{
    private Color _tint;

    void Awake()
    {
        
    }

    void Start()
    {
        _tint = new Color(Random.value, Random.value, Random.value);
        ExploreChildren(gameObject);
    }

    void Update()
    {
    }

    private void ExploreChildren(GameObject go)
    { 
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject newgo = go.transform.GetChild(i).gameObject;
            ExploreChildren(newgo);
            
            // This object's own renderer is never visited; only children and deeper descendants
            // are tinted.
            Renderer aRenderer = newgo.GetComponent<Renderer>();
            if (aRenderer != null)
            {
                // Reading materials yields per-renderer instances, which is why the names carry "
                // (Instance)" and why the shared asset keeps its color.
                foreach (Material mat in aRenderer.materials)
                {
                    if(mat.name == "Leaves (Instance)" || mat.name == "Tree (Instance)" || mat.name == "Tree 1 (Instance)")
                    {
                        // Each material keeps its own alpha, so only the RGB channels change.
                        _tint.a = mat.GetColor("_Color").a;
                        mat.SetColor("_Color", _tint);
                    }
                    
                }
            }
        }
    }
}
