/*
 * Shows or hides the tunnel geometry when the config's tunnel flag changes. All children of this
 * object and the enabledWithTunnels objects follow the flag, while the disabledWithTunnels objects
 * take the opposite state. Children are collected once into an array, and the last applied flag is
 * kept so objects are only toggled on a change.
 */
using UnityEngine;

public class CM_Tunnels : MonoBehaviour
{
    public GameObject[] enabledWithTunnels;
    public GameObject[] disabledWithTunnels;

    private Config_SimulationAutoroute config_SimulationAutoroute;
    private GameObject[] children;
    private bool prev;
    // Start is called before the first frame update
    void Start()
    {
        GameObject cfg = GameObject.Find("Config_SimulationAutoroute");
        if (cfg != null)
        {
            config_SimulationAutoroute = cfg.GetComponent<Config_SimulationAutoroute>();
        }
        if (config_SimulationAutoroute == null)
        {
            Debug.LogError("Can't find config GameObject");
            return;
        }
        // With no children the array stays null; Update then builds it on its first run from the
        // children present at that point.
        if(this.transform.childCount!=0){
            children = new GameObject[this.transform.childCount];
            for (int i = 0; i < this.transform.childCount; i++){
                children[i] = this.transform.GetChild(i).gameObject;
            }
        }
        // Starting opposite to the current flag forces the first Update to apply the tunnel state,
        // whichever it is.
        prev = !config_SimulationAutoroute.enableTunnels;
    }

    // Update is called once per frame
    void Update()
    {
        if (config_SimulationAutoroute == null)
        {
            Debug.LogError("Can't find config GameObject");
            return;
        }
        if(children == null){
            children = new GameObject[this.transform.childCount];
            for (int i = 0; i < this.transform.childCount; i++)
            {
                children[i] = this.transform.GetChild(i).gameObject;
            }
        }
        if(config_SimulationAutoroute != null && config_SimulationAutoroute.enableTunnels!=prev){
            prev = config_SimulationAutoroute.enableTunnels;
            for (int i = 0; i < children.Length; i++)
            {
                children[i].SetActive(config_SimulationAutoroute.enableTunnels);
            }
            foreach (GameObject ewt in enabledWithTunnels)
            {
                ewt.SetActive(config_SimulationAutoroute.enableTunnels);
            }
            foreach(GameObject dwt in disabledWithTunnels)
            {
                dwt.SetActive(!config_SimulationAutoroute.enableTunnels);
            }
        }
    }
}
