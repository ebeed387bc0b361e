using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds an eye reference and has no per-frame behaviour.
/// </summary>
public class MirrorBallManager : MonoBehaviour
{
    [SerializeField]
    private Transform m_cam_eye = null;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
