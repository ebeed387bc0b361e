// Stand-in for Oculus OVR's pointer event data (the VR pointer's ray and swipe start) and the OVR
// Lint fix callback, whose signature follows its record (target object, chosen button).
using UnityEngine;
using UnityEngine.EventSystems;

public class OVRPointerEventData : PointerEventData
{
    public Ray worldSpaceRay;
    public Vector2 swipeStart;
}

public delegate void FixMethodDelegate(Object target, int selectedButton);
