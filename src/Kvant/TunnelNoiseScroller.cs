/*
 * Scrolls the attached Tunnel's noise offset each frame. Rotation feeds the x component and speed
 * the y component, both as units per second scaled by frame time.
 */
using UnityEngine;

namespace Kvant
{
    [RequireComponent(typeof(Tunnel))]
    [AddComponentMenu("Kvant/Tunnel Noise Scroller")]
    public class TunnelNoiseScroller : MonoBehaviour
    {
		#region Editable properties

		[SerializeField] float _speed;
		public float speed { get { return _speed; } set { _speed = value; } }

		[SerializeField] float _rotation;
		public float rotation { get { return _rotation; } set { _rotation = value; } }

		#endregion
		
		#region MonoBehaviour functions

		void Update()
		{
			var effect = GetComponent<Tunnel>();
			effect.noiseOffset += new Vector2(_rotation, _speed) * Time.deltaTime;
		}

		#endregion
	}
}
