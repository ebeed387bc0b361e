/*
 * Reuses Displace's global displacement keyword switching unchanged, requiring a WaterBase on the
 * same object.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
	[ExecuteInEditMode]
	[RequireComponent(typeof(WaterBase))]
	public class GerstnerDisplace : Displace
    {
    }
}
