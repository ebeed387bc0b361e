/*
 * Makes a target blink by switching its MeshRenderer on and off, when the session parameters on
 * the "CibleVrManager" object enable it. It stays visible for DisparitionIntervale seconds, then
 * hidden for DisparitionPendant seconds.
 */
using UnityEngine;

public class EnableDisableCible : MonoBehaviour {

    public GameObject GameManager;
    public float F_CurrentTime = 0;
    public GameObject Cible;
    public bool CibleActive = false;

    // Use this for initialization
    void Start () {
        GameManager = GameObject.Find("CibleVrManager").gameObject;
        CibleActive = true;
    }
	
	// Update is called once per frame
	void Update () {
        if(GameManager.GetComponent<SessionParameters>().Disparition)
        {  
            DisparitionFunction();
        }
	}

    /// <summary>
    /// Both durations are parsed from strings on every call, so a value that does not parse throws
    /// here.
    /// </summary>
    public void  DisparitionFunction()
    {
        // While stats are not being computed, the timer keeps resetting, so the first hide comes
        // one full interval after stats start.
        if(GameObject.Find("ScoreManager").GetComponent<ScoreCalculator>().DebutDuCalculDesStats)
        {
            if (Time.time > F_CurrentTime + float.Parse(GameManager.GetComponent<SessionParameters>().DisparitionIntervale) && CibleActive)
            {
                Cible.GetComponent<MeshRenderer>().enabled = false;
                CibleActive = false;
                F_CurrentTime = Time.time;
            }

            // With "2" and "1", the target shows for 2 s, then hides for 1 s. The check just above
            // resets the timer, so both toggles cannot fire in one frame.
            if (Time.time > F_CurrentTime + float.Parse(GameManager.GetComponent<SessionParameters>().DisparitionPendant) && !CibleActive)
            {
                Cible.GetComponent<MeshRenderer>().enabled = true;
                CibleActive = true;
                F_CurrentTime = Time.time;
            }
        }
        else
        {
            F_CurrentTime = Time.time;
        }
        
    }
}
