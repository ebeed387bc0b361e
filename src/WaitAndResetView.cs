using UnityEngine;
using UnityEngine.XR;
using UnityEngine.SceneManagement;

public class WaitAndResetView : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
        // The headset view is recentered when the scene starts, so the head roll is measured from
        // this pose.
        InputTracking.Recenter();
    }


}
