/*
 * Each physics step pushes equal and opposite forces onto two wheels, e.g. a 0.1 compression
 * difference gives ±600.
 */
using UnityEngine;

public class TSAntiRollBar : MonoBehaviour {

    public TSSimpleCar_Wheel wheel1;

    public TSSimpleCar_Wheel wheel2;

    public float coefficient = 6000;

    void FixedUpdate()
    {
        var antiRollForce = (wheel1.compression - wheel2.compression) * coefficient;
        wheel1.AntiRollBarForce = antiRollForce;
        wheel2.AntiRollBarForce = -antiRollForce;
    }
}
