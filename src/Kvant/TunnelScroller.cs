/*
 * Advances the attached Tunnel's offset each frame by speed times frame time, so speed is offset
 * per second and a negative value decreases it.
 */
using UnityEngine;

namespace Kvant
{
    [RequireComponent(typeof(Tunnel))]
    [AddComponentMenu("Kvant/Tunnel Scroller")]
    public class TunnelScroller : MonoBehaviour
    {
		#region Editable properties

		[SerializeField] float _speed;
		public float speed { get { return _speed; } set { _speed = value; } }

		#endregion
		
		#region MonoBehaviour functions

		void Update()
		{
			var effect = GetComponent<Tunnel>();
			effect.offset += _speed * Time.deltaTime;
		}

		#endregion
	}
}
