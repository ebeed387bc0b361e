using UnityEngine;

/// <summary>
/// Counts down the time given to place the reticle when the scene starts; the view may be turned by
/// hand once InitTimer reaches 0.
/// </summary>
public class ChangePositionViseur : MonoBehaviour
{
    public float InitTimer = 8;

    void Update()
    {
        if (InitTimer > 0)
        {
            InitTimer -= Time.deltaTime;
        }
    }
}
