// Stand-in for Camera Path's CameraPathPoint: the base of the path's point components.
using UnityEngine;

public class CameraPathPoint : MonoBehaviour { }
