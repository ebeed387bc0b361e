/*
 * Draws a LineRenderer guide from the direction of the Front transform to the first child of
 * Spawner, computed once for each new target. Update picks up a new child and clears the line when
 * Spawner is empty. ComputePath normally arcs over a sphere of radius CircleSize/2 around this
 * object. When the two points fall in opposite behind-cubes, it instead winds around a vertical
 * cylinder through a fixed side point. Line width follows path length, and SetOpacity sets the
 * line's alpha from a slider.
 */
using UnityEngine;
using UnityEngine.Assertions.Must;
public class ArrowDisplayer : MonoBehaviour
{
    /// <summary>
    /// Overwritten by ComputePath with the point count for the current path.
    /// </summary>
    public int nbPoints = 50;
    public float CircleSize=5f;
    public float CylinderSize=10f;

    /// <summary>
    /// Points per unit of path length. ratioW is width per unit, clamped between inf and sup.
    /// </summary>
    public float ratioP = 10f;
    public float ratioW = 0.1f;

    public float inf = 0.25f;
    public float sup = 0.35f;
    public Collider BehindCubeL;
    public Collider BehindCubeR;
    public Vector3[] points;

    public Transform Insect;
    public Transform Spawner;
    public Transform Front;
    public Transform CenterPoint;
    public LineRenderer LRender;

    public Vector3 FrontOnSphere;
    public Vector3 InsectOnSphere;
    public Vector3 ProjectedCenter;
    public Vector3 P3;
    public Vector3 pMiddle;
    public Vector3 Centered;

    public Vector3 localHeight;
    public Vector3 localHeight2;
    public Vector3 frontOnCylinder;
    public Vector3 insectOnCylinder;
    public Vector3 midPoint;

    public UnityEngine.UI.Slider OpacitySlider;

    public float Angle1;
    public float Angle2;

    /// <summary>
    /// True once the path for the current Insect is drawn. Cleared whenever a new target is picked
    /// or Spawner empties.
    /// </summary>
    public bool computed;

   

    public bool InsectInsideR,FrontInsideR,InsectInsideL, FrontInsideL;


    // Use this for initialization
    void Start()
    {
        LRender = this.GetComponent<LineRenderer>();
        Insect = null;
    }

    // Update is called once per frame
    void Update()
    {
        // A destroyed target compares equal to null in Unity, so the next child is picked up and
        // the path is recomputed.
        if (Insect==null && Spawner.childCount > 0)
        {
            Insect = Spawner.GetChild(0);
            computed = false;
        }
        ComputePath();

        if (Spawner.childCount <= 0)
        {
            computed = false;
            LRender.positionCount = 0;
        }


    }


    //  Dessine la courbe pour se diriger vers le Insect
    public void ComputePath()
    {
        if (this.Insect != null && !computed)
        {
            // Both directions are scaled to the sphere radius. With CircleSize 5, the points lie
            // 2.5 units from this object.
            FrontOnSphere = (Front.position - this.transform.position).normalized * CircleSize / 2f;
            InsectOnSphere = (Insect.position - this.transform.position).normalized * CircleSize / 2f;
            float dist = 0;

    
            // Bounds.Contains tests world-space axis-aligned boxes, so the collider's rotation is
            // ignored.
            FrontInsideL = BehindCubeL.bounds.Contains(this.transform.position + FrontOnSphere);
            InsectInsideL = BehindCubeL.bounds.Contains(this.transform.position + InsectOnSphere);

            FrontInsideR = BehindCubeR.bounds.Contains(this.transform.position + FrontOnSphere);
            InsectInsideR = BehindCubeR.bounds.Contains(this.transform.position + InsectOnSphere);

            // Front in one box and target in the other means the guide must pass behind.
            if ((FrontInsideR && InsectInsideL) || (FrontInsideL && InsectInsideR))
            {
                //Cas ou on passe derriere
                Vector3 mSpawn = this.transform.position;

                localHeight = new Vector3(mSpawn.x, Front.position.y, mSpawn.z);
                // The axis point shares Front's height, so the projection onto the cylinder of
                // radius CylinderSize/2 is horizontal.
                frontOnCylinder = ((Front.position - localHeight).normalized) * CylinderSize / 2f + localHeight;

                localHeight2 = new Vector3(mSpawn.x, Insect.position.y, mSpawn.z);
                insectOnCylinder = ((Insect.position - localHeight2).normalized) * CylinderSize / 2f + localHeight2;

                // The route passes through a point one radius along negative world X from the
                // axis, at the average height of the two ends.
                midPoint = new Vector3(mSpawn.x - CylinderSize / 2f, (frontOnCylinder.y + insectOnCylinder.y) / 2f, mSpawn.z);

                // The second half is weighted by 0.75. With dist 12.4 and ratioP 10, 124 points
                // are used.
                dist = (Vector3.Distance(frontOnCylinder, midPoint) + .75f * Vector3.Distance(insectOnCylinder, midPoint));
                nbPoints = (int)(dist * ratioP);
                points = new Vector3[nbPoints];

                for (int i = 0; i < nbPoints; i++)
                {
                    // t runs from 0 up to (n-1)/n, so the last point stops just short of the
                    // target.
                    float t = (float)i / (float)nbPoints;
                    Vector3 projPoint = Vector3.zero;
                    Vector3 finalP = Vector3.zero;

                    // Each half is interpolated in a straight line and then pushed back onto the
                    // cylinder at that point's own height.
                    if (t <= 0.5f)
                    {
                         projPoint = Vector3.Lerp(frontOnCylinder, midPoint, t / .5f);
                        Vector3 currentLocalHeight = new Vector3(mSpawn.x, projPoint.y, mSpawn.z);
                       
                         finalP = (projPoint - currentLocalHeight).normalized * CylinderSize / 2f + currentLocalHeight;

                       

                    }
                    else
                    {
                        projPoint = Vector3.Lerp(midPoint, insectOnCylinder, (t-.5f) / .5f);
                        Vector3 currentLocalHeight = new Vector3(mSpawn.x, projPoint.y, mSpawn.z);
                      
                        finalP = (projPoint - currentLocalHeight).normalized * CylinderSize / 2f + currentLocalHeight;

                     

                    } 
                    points[i] = finalP;
                }
            }
            else
            {
                //Cas manière classique
                dist = Vector3.Distance(this.transform.position + InsectOnSphere, this.transform.position + FrontOnSphere);
                // If dist × ratioP is below 1, no points are created and the line is empty.
                nbPoints = (int)(dist * ratioP);
                points = new Vector3[nbPoints];

                for (int i = 0; i < nbPoints; i++)
                {
                    float t = (float)i / (float)nbPoints;
                    // These locals hide the pMiddle and P3 fields, which stay unchanged. The chord
                    // point is normalised onto the sphere, so the points follow the arc.
                    Vector3 pMiddle = t * (this.transform.position + InsectOnSphere) + (1 - t) * (this.transform.position + FrontOnSphere);
                    Vector3 P3 = (pMiddle - this.transform.position).normalized * CircleSize / 2f;

                    points[i] = this.transform.position + P3;
                }
            }


            LRender.positionCount = nbPoints;
            LRender.SetPositions(points);


            // With ratioW 0.1, a dist of 3 gives 0.3, while a dist of 10 is clamped to sup, 0.35.
            float newW = ratioW * dist;
            newW = Mathf.Clamp(newW, inf, sup);
            LRender.startWidth = newW;
            LRender.endWidth = newW;

            computed = true;
        }
    }

    // Fait pivoter un point dans l'espace 
    Vector3 RotatePointAroundAxis(Vector3 point, Vector3 center, Vector3 axis, float angle)
    {
        // Rotates the offset from center by angle degrees about axis, then adds center back.
        return Quaternion.AngleAxis(angle, axis) * (point - center) + center;
    }
    public void SetOpacity()
    {
        float opac = OpacitySlider.value;
        // White with the slider's value as alpha, applied to both ends of the line.
        Color newColor = new Color(1f, 1f, 1f, opac);
        LRender.startColor = newColor;
        LRender.endColor = newColor;
    }

    public void OnDrawGizmos()
    {
    }
}
