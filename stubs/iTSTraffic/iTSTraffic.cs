// Stand-in for the iTS traffic system: the spawner's car count, the AI's update hooks and a wheel's anti-roll data.
using UnityEngine;

public class TSTrafficSpawner : MonoBehaviour
{
    public int amount;
}

public class TSTrafficAI : MonoBehaviour
{
    public delegate void UpdateAIHandler(float steering, float brake, float throttle, bool isUpSideDown);
    public delegate void CarSpeedHandler(out float speed);

    public UpdateAIHandler OnUpdateAI;
    public CarSpeedHandler UpdateCarSpeed;
}

public class TSSimpleCar_Wheel : MonoBehaviour
{
    public float compression;
    public float AntiRollBarForce;
}
