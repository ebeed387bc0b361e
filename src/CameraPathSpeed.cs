using UnityEngine;

/// <summary>
/// Speed value for one camera-path point.
/// </summary>
public class CameraPathSpeed : CameraPathPoint
{
	public float			_speed	= 1f;			// don't want this to be zero - so we init to 1

	public float speed
	{
		get
		{
			return _speed;
		}
		set
		{
			// Clamped to a tiny positive minimum, so the setter never stores zero.
			_speed	= Mathf.Max( value, 0.0000001f );
		}
	}
};
