/*
 * Each frame, casts rays up to 100 units to the left and right of centre and tells each newly hit
 * side object which side it is on. A hit counts only if its collider is tagged Side_O or Side_I.
 * SpawnTrees.SetSide gets true for the right ray and false for the left.
 */
using UnityEngine;

public class DirectionsFromCar : MonoBehaviour {

    public Transform centre;
    public bool Inside;
    Vector3 Forward;
    Vector3 Backward;
    Vector3 Left;
    Vector3 Right;

    GameObject SideLeft;
    GameObject SideRight;

    void Start()
    {
        CalculateDirections();
    }

    void Update()
    {
        CalculateDirections();
        DrawDirections();

        Ray RayRight = new Ray(centre.position, Right);
        RaycastHit Hit;

        if (Physics.Raycast(RayRight, out Hit, 100))
        {
            if (Hit.collider.tag == "Side_O" || Hit.collider.tag == "Side_I")
            {
                // Remembers the last object hit on each side, so SetSide is called once per change
                // of object, not every frame.
                if (SideRight != Hit.transform.gameObject)
                {
                    SideRight = Hit.transform.gameObject;
                    Hit.collider.gameObject.GetComponent<SpawnTrees>().SetSide(true);
                }
            }
        }

        Ray RayLeft = new Ray(centre.position, Left);

        if (Physics.Raycast(RayLeft, out Hit, 100))
        {
            if (Hit.collider.tag == "Side_O" || Hit.collider.tag == "Side_I")
            {
                if (SideLeft != Hit.transform.gameObject)
                {
                    SideLeft = Hit.transform.gameObject;
                    Hit.collider.gameObject.GetComponent<SpawnTrees>().SetSide(false);
                }
            }
        }
    }

    void CalculateDirections()
    {
        Forward = 100 * centre.up;
        Backward = 100 * -centre.up;
        // Right uses centre's negative right axis and Left its positive one.
        Right = 100 * -centre.right;
        Left = 100 * centre.right;
    }


    void DrawDirections()
    {
        // Drawn from this object's position rather than centre's.
        Debug.DrawRay(transform.position, Right, Color.green, 0.1f);
        Debug.DrawRay(transform.position, Left, Color.yellow, 0.1f);
    }
}
