/*
 * A camera path point holding a tilt value, defaulting to 60.
 */
using UnityEngine;

public class CameraPathTilt : CameraPathPoint
{
	public float		tilt	= 60f;
};
