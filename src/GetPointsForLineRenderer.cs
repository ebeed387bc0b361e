using UnityEngine;

/// <summary>
/// Draws the session's chosen path, through its points (the path object's children), in this
/// object's LineRenderer.
/// </summary>
public class GetPointsForLineRenderer : MonoBehaviour
{
    void Update()
    {
        Transform path = GameObject.Find("CibleVRManagerScene").GetComponent<CallCibleVrManager>().PathSelectionner.transform;
        LineRenderer line = GetComponent<LineRenderer>();
        line.positionCount = path.childCount;
        for (int i = 0; i < path.childCount; i++)
        {
            line.SetPosition(i, path.GetChild(i).position);
        }
    }
}
