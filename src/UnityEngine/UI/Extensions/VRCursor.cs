/*
 * Moves this object to the mouse position, scaled by xSens and ySens with y lowered by 1, and
 * publishes that position to VRInputModule. Trigger enter and exit forward pointer enter and exit,
 * and remember the entered collider. A left click submits to that collider.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
	[AddComponentMenu("UI/Extensions/VR Cursor")]
	public class VRCursor : MonoBehaviour
	{
		public float xSens;
		public float ySens;
		Collider currentCollider;

		
		void Update()
		{
			transform.position = new Vector3(Input.mousePosition.x * xSens, Input.mousePosition.y * ySens - 1, transform.position.z);
			VRInputModule.cursorPosition = transform.position;

			if (Input.GetMouseButtonDown(0))
			{
				// Nothing is submitted when no collider is currently entered.
				if (currentCollider)
				{
					VRInputModule.PointerSubmit(currentCollider.gameObject);
				}
			}
		}

		void OnTriggerEnter(Collider other)
		{
			VRInputModule.PointerEnter(other.gameObject);
			currentCollider = other;
		}

		void OnTriggerExit(Collider other)
		{
			VRInputModule.PointerExit(other.gameObject);
			// Any exit clears the current collider, even if another collider is still overlapping.
			currentCollider = null;
		}
	}
}
