/*
 * Shows the male or female avatar object to match the config's gender, or neither when the
 * config's avatar flag is off. Start applies the choice unconditionally, and Update reapplies it
 * only when either value changes.
 */
using UnityEngine;

public class ChooseAvatar : MonoBehaviour
{
    public Gender gender;
    private Config_SimulationAutoroute config_SimulationAutoroute;
    [Space(10)]
    public GameObject avatar_male;
    public GameObject avatar_female;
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
        gender = config_SimulationAutoroute.avatarGender;
        // force is needed because prevgender and prevavatar start at their default values. If
        // these equal the config, the first apply would otherwise be skipped.
        ChooseGender(true);
    }
    private Gender prevgender;
    private bool prevavatar;
    // Update is called once per frame
    void Update()
    {
        if (config_SimulationAutoroute == null)
        {
            Debug.LogError("Can't find config GameObject");
            return;
        }
        gender = config_SimulationAutoroute.avatarGender;
        ChooseGender();

    }

    void ChooseGender(bool force=false){
        if(force || prevgender != gender || prevavatar != config_SimulationAutoroute.avatar){
            prevgender = gender;
            prevavatar = config_SimulationAutoroute.avatar;
            avatar_male.SetActive(gender == Gender.Male && config_SimulationAutoroute.avatar);
            avatar_female.SetActive(gender == Gender.Female && config_SimulationAutoroute.avatar);
        }
    }

}
