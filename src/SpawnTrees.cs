using UnityEngine;

/// <summary>
/// Roadside segment (tagged Side_O or Side_I). DirectionsFromCar tells it on which side of the car
/// it lies.
/// </summary>
public class SpawnTrees : MonoBehaviour
{
    public bool rightSide;

    public void SetSide(bool right)
    {
        rightSide = right;
    }
}
