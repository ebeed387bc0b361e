using UnityEngine;

/// <summary>
/// Per-ray hit flag, set by the tracers and cleared after analysis.
/// </summary>
public class RaycastCibleBool : MonoBehaviour {
public bool RaycastTouchCible;

// Use this for initialization
void Start () {

}

// Update is called once per frame
void Update () {

}
}
