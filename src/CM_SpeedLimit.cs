/*
 * Caps the vehicle's speed indirectly by setting its Rigidbody drag from the configured limit each
 * frame. Lower limits map to higher drag, and a limit of 0 keeps the base drag of 0.1.
 */
using UnityEngine;

public class CM_SpeedLimit : MonoBehaviour
{
    private Config_SimulationAutoroute config_SimulationAutoroute;
    Rigidbody m_rigidbody;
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
        m_rigidbody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if (config_SimulationAutoroute == null)
        {
            Debug.LogError("Can't find config GameObject");
            return;
        }
        if (config_SimulationAutoroute != null)
        {
            if(config_SimulationAutoroute.clientSpeedLimitation == 0){
                m_rigidbody.drag = 0.1f;
            } else {
                m_rigidbody.drag = getDragFromSpeedLimit(config_SimulationAutoroute.clientSpeedLimitation);
            }
        }
    }

    /// <summary>
    /// Walks the limit through bands from the top down. Limits above 150 or below 50 give 0.1, and
    /// 120 falls in the over-110 band and returns 0.23. Exactly 50 passes the over-50 test and
    /// lands in the over-30 band, returning 0.60.
    /// </summary>
    private float getDragFromSpeedLimit(float speedLimit){
        if(speedLimit > 150 || speedLimit  < 50 ){
            return 0.1f;
        }
        if(speedLimit  > 130){
            return 0.13f;
        }
        if(speedLimit  > 110){
            return 0.23f;
        }
        if(speedLimit > 90){
            return 0.30f;
        }
        if (speedLimit  > 70){
            return 0.40f;
        }
        if (speedLimit  > 50){
            return 0.50f;
        }
        if (speedLimit > 30){
            return 0.60f;
        }
        return 0.1f;
    }
}
