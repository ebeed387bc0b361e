/*
 * Raises or lowers the alpha of the reticule Image's material by one whole unit per call, keeping
 * it between 0 and 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeReticule : MonoBehaviour {

    public GameObject Reticule;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void FadeIn()
    {
        // Starting from 0, three FadeIn calls reach 3, and a fourth call does nothing.
        if (Reticule.GetComponent<Image>().material.color.a < 3f)
        {
            Color tmp = Reticule.GetComponent<Image>().material.color;
            tmp.a++;
            Reticule.GetComponent<Image>().material.color = tmp;
        }
    }

    public void FadeOut()
    {
        if (Reticule.GetComponent<Image>().material.color.a > 0f)
        {
            Color tmp = Reticule.GetComponent<Image>().material.color;
            tmp.a--;
            Reticule.GetComponent<Image>().material.color = tmp;
        }
    }
}
