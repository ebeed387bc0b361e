// Stand-in for Curved World (VacuumShaders.CurvedWorld): its controller component, which bends nothing here.
using UnityEngine;

namespace VacuumShaders.CurvedWorld
{
    public class CurvedWorld_Controller : MonoBehaviour
    {
    }
}
