/*
 * Builds a curved path around a centre point and then moves a target back and forth, or round,
 * along it. Start reads SessionParameters on the CibleVrManager object, disables this component
 * unless FormeType is 4, and calls Initialisation to set orientation, sweep direction, angle range
 * and wave size. After a two-second delay, Update calls CreatePath every frame; each call has
 * Parabola_Path step the sweep angle, place the target on a sphere around Center and record that
 * point, until the angle passes its bound. The points then go to the ShipContainer's LineRenderer,
 * the target is parented to ShipContainer, and Update moves it along the points with Parabola.
 */
using System.Collections.Generic;
using UnityEngine;

public class Curve_CibleVR : MonoBehaviour
{
    [SerializeField]
    private ChangePositionViseur ChangePositionViseur_script;

    /// <summary>
    /// Deactivated and destroyed in Start only when FormeType is 4.
    /// </summary>
    [SerializeField]
    private GameObject lastSystemPath;

    /// <summary>
    /// Activated in Start only when FormeType is 2, 3 or 5.
    /// </summary>
    [SerializeField]
    private GameObject sphereForLoop;

    /// <summary>
    /// Looked up by name and hidden only when FormeType is 4; GameObject.Find returns active
    /// objects only, so it must be active when Start runs.
    /// </summary>
    private GameObject CercleDalignement;
    /// <summary>
    /// Found by name in Start; every session setting is read from its SessionParameters component.
    /// </summary>
    private GameObject GameManager;
    private LineRenderer Line_Renderer;
    /// <summary>
    /// World positions sampled by Parabola_Path, in sweep order.
    /// </summary>
    private List<Vector3> PathPoints;
    /// <summary>
    /// False while points are being sampled; Parabola_Path sets it when the angle reaches its
    /// bound, which switches Update from building the path to moving along it.
    /// </summary>
    private bool StopPath = false;
    /// <summary>
    /// Index in PathPoints of the point the target is heading for.
    /// </summary>
    private int tabValue;
    /// <summary>
    /// Overwritten from SessionParameters.Circuit: true runs the target to the end and back, false
    /// jumps it from the last point to the first and keeps going forward.
    /// </summary>
    public bool Loop = true;
    /// <summary>
    /// Parent of the target during movement, so rotating it turns the path and the target together.
    /// </summary>
    private GameObject ShipContainer;

    [SerializeField]
    private GetPointsForLineRenderer getPointsForLineRenderer;

    /// <summary>
    /// Centre of the sphere the points lie on; during movement it is subtracted from each stored
    /// point to get the target's local position.
    /// </summary>
    [SerializeField]
    private Transform Center;

    [Header("GLOBAL")]
    public float Speed;
    public Direction_Enum Direction;
    public Orientation_Enum Orientation;

    [Header("CIRCLE")]
    public float Circle_Ray = 12f;

    /// <summary>
    /// Sweep angle in degrees, changed by 60 degrees per second while sampling.
    /// </summary>
    private float Circle_Angle;
    public float Circle_Angle_Max = 180f;
    public float Circle_Angle_Min;
    /// <summary>
    /// During movement, false walks toward higher indices and true toward lower ones; with Loop on,
    /// the path ends flip it.
    /// </summary>
    private bool Circle_Direction;
    /// <summary>
    /// Degrees added to the angle for the circle position only; the wave term uses the plain angle.
    /// </summary>
    public float Recenter_Circle;

    [Header("PARABOLA")]
    public float Parabola_Period = 5f;
    public float Parabola_Amplitude = 3f;

    [Header("EIGHT")]
    public float Eight_Rayon = 1f;
    public float Eight_Tangeante;
    public float Eight_Amplitude = 5f;

    /// <summary>
    /// Not reset once it runs out, so CreatePath then runs on every frame until StopPath is set.
    /// </summary>
    private float Timer = 2f;

    public void Restart()
    {
    }
	
	/// <summary>
	/// Orientation false gives Horizontal and true Vertical; Sens false gives DG or HB and true GD
	/// or BH. It then sets the starting angle and clears PathPoints, so it must run before the
	/// first CreatePath.
	/// </summary>
	public void Initialisation()
    {
        if (GameManager.GetComponent<SessionParameters>().Orientation == false)
        {
            this.Orientation = Orientation_Enum.Horizontal;
            if (GameManager.GetComponent<SessionParameters>().Sens == false)
            {
                this.Direction = Direction_Enum.DG;
            }
            else
            {
                this.Direction = Direction_Enum.GD;
            }
        }
        else
        {
            this.Orientation = Orientation_Enum.Vertical;
            if (GameManager.GetComponent<SessionParameters>().Sens == false)
            {
                this.Direction = Direction_Enum.HB;
            }
            else
            {
                this.Direction = Direction_Enum.BH;
            }
        }

        // Taille 16, 12, 8, 4 or 2 becomes the amplitude; any other value keeps the current one.
        if (GameManager.GetComponent<SessionParameters>().Taille == 16)
        {
            Parabola_Amplitude = 16 ;
        }
        else if (GameManager.GetComponent<SessionParameters>().Taille == 12)
        {
            Parabola_Amplitude = 12 ;
        }
        else if (GameManager.GetComponent<SessionParameters>().Taille == 8)
        {
            Parabola_Amplitude = 8 ;
        }
        else if (GameManager.GetComponent<SessionParameters>().Taille == 4)
        {
            Parabola_Amplitude = 4 ;
        }
        else if (GameManager.GetComponent<SessionParameters>().Taille == 2)
        {
            Parabola_Amplitude = 2 ;
        }

        // For example, Periode 3 sweeps 30 to 150 degrees, about two seconds of sampling at 60
        // degrees per second; any other Periode keeps the current range.
        if (GameManager.GetComponent<SessionParameters>().Periode == 3)
        {
            Parabola_Period = 9f;
            Circle_Angle_Max = 150;
            Circle_Angle_Min = 30;
        }
        else if (GameManager.GetComponent<SessionParameters>().Periode == 2)
        {
            Parabola_Period = 9f;
            Circle_Angle_Max = 110;
            Circle_Angle_Min = 30;
            // Only this case shifts the circle, so the 30 to 110 sweep lands at 60 to 140 degrees
            // on it.
            Recenter_Circle = 30;
        }
        else if (GameManager.GetComponent<SessionParameters>().Periode == 1)
        {
            Parabola_Period = 9f;
            Circle_Angle_Max = 110;
            Circle_Angle_Min = 70;
        }

        // GLOBAL
        Speed = 0;
        Loop = GameManager.GetComponent<SessionParameters>().Circuit;

        // DG and HB start at the minimum and sweep upward; GD and BH start at the maximum and
        // sweep downward.
        if ((this.Direction == Direction_Enum.DG) || (this.Direction == Direction_Enum.HB))
        {
            this.Circle_Direction = false;
            this.Circle_Angle = Circle_Angle_Min;
        }
        else if ((this.Direction == Direction_Enum.GD) || (this.Direction == Direction_Enum.BH))
        {
            this.Circle_Direction = true;
            this.Circle_Angle = Circle_Angle_Max;
        }

        PathPoints = new List<Vector3>();
    }

    /// <summary>
    /// Disabling the component stops Update, but the rest of Start and Initialisation still run.
    /// Objects named CibleVrManager and ShipContainer must exist, with a LineRenderer on
    /// ShipContainer's first child.
    /// </summary>
    private void Start()
    {
        GameManager = GameObject.Find("CibleVrManager");
        if (GameManager.GetComponent<SessionParameters>().FormeType != 4)
        {
            this.enabled = false;
            if (GameManager.GetComponent<SessionParameters>().FormeType == 2 || GameManager.GetComponent<SessionParameters>().FormeType == 3 || GameManager.GetComponent<SessionParameters>().FormeType == 5)
            {
                sphereForLoop.SetActive(true);
            }
        }
        else
        {
            getPointsForLineRenderer.enabled = false ;
            CercleDalignement = GameObject.Find("CercleDalignement");
            CercleDalignement.SetActive(false);
            lastSystemPath.SetActive(false);
            Destroy(lastSystemPath);
        }
        ShipContainer = GameObject.Find("ShipContainer");

        Line_Renderer = ShipContainer.transform.GetChild(0).GetComponent<LineRenderer>();

        Initialisation();
    }
    /// <summary>
    /// Edits the x and y components of ShipContainer's rotation quaternion directly. The step is
    /// 0.002 per frame, not scaled by deltaTime, so the turn rate follows the frame rate, and
    /// opposite inputs on one frame cancel.
    /// </summary>
    public void MouvementCameraManuel()
    {
        Quaternion a = ShipContainer.transform.rotation;

        if (Input.GetKey(KeyCode.UpArrow) || UnityEngine.Input.GetAxis("Vertical360PAD") > 0.0f)
        {
            a.x = a.x - 0.002f;
        }
        if (Input.GetKey(KeyCode.DownArrow) || Input.GetAxis("Vertical360PAD") < 0.0f)
        {
            a.x = a.x + 0.002f;
        }
        if (Input.GetKey(KeyCode.RightArrow) || Input.GetAxis("Horizontal360PAD") > 0.0f)
        {
            a.y = a.y + 0.002f;
        }
        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetAxis("Horizontal360PAD") < 0.0f)
        {
            a.y = a.y - 0.002f;
        }
        ShipContainer.transform.rotation = a;
    }
    /// <summary>
    /// Manual tilt is allowed only once ChangePositionViseur_script.InitTimer has reached zero.
    /// </summary>
    private void Update()
    {
        if (StopPath == false)
        {
            Timer -= Time.deltaTime;
            if (Timer <= 0)
            {
                CreatePath();
            }
        }
        else
        {   Parabola();
            if (ChangePositionViseur_script.InitTimer <= 0f)
            {
                MouvementCameraManuel();
            }
        }
    }

    /// <summary>
    /// Moves the target Speed × deltaTime along the recorded polyline in ShipContainer's local
    /// space. If the step falls short of the next point it just moves; if it overshoots, it snaps
    /// to that point and spends the leftover on later segments, at most 20 per frame. Update calls
    /// it only after CreatePath has filled PathPoints and set tabValue.
    /// </summary>
    public void Parabola()
    {
        if (Loop == true)
        {
            if (Circle_Direction == false)
            {
                //gestion distance
                Vector3 posTmp = transform.localPosition;
                Vector3 VectotMissing = PathPoints[tabValue] - Center.position - transform.localPosition;
                float distanceToWall = VectotMissing.magnitude;
                Vector3 forwardToWall = VectotMissing;
                forwardToWall.Normalize();

                Vector3 pos = transform.localPosition + forwardToWall * (Speed * Time.deltaTime);
                float distance = (pos - transform.localPosition).magnitude;
                // Step length minus the distance still to go; a negative value means the point is
                // not reached this frame. Example: Speed 3 and deltaTime 0.02 give a step of 0.06,
                // so a point 0.04 away leaves 0.02 to carry on.
                distance = distance - distanceToWall;

                if (distance < 0)
                {
                    transform.localPosition = pos;
                   
                    // Distance is already negative here, so this only catches arrivals within
                    // 0.00001 of the point.
                    if (distance >= -0.00001f && distance <= 0.00001f)
                    {
                        tabValue++;
                        if (tabValue >= PathPoints.Count)
                        {
                            // Past the last point: snap onto it, reverse, and aim at the second to
                            // last.
                            tabValue = PathPoints.Count - 2;
                            transform.localPosition = PathPoints[PathPoints.Count - 1] - Center.position;
                            this.Circle_Direction = true;
                        }
                    }
                

                }
                else
                {
                    int test = 0;
                    do
                    {
                        // Snaps onto the point just passed, then spends the leftover toward the
                        // next one.
                        transform.localPosition = PathPoints[tabValue] - Center.position;
                        tabValue++;
                        if (tabValue >= PathPoints.Count)
                        {
                            tabValue = PathPoints.Count - 2;
                            transform.localPosition = PathPoints[PathPoints.Count - 1] - Center.position;
                            this.Circle_Direction = true;
                            // Any leftover beyond the path's end is dropped.
                            distance = 0;
                        }
                        else
                        {
                            VectotMissing = PathPoints[tabValue] - Center.position - transform.localPosition;

                            //calcul de direction
                            //normalisation

                            forwardToWall = VectotMissing;
                            forwardToWall.Normalize();
                            //distance to new target
                            distanceToWall = VectotMissing.magnitude;

                            transform.localPosition = transform.localPosition + forwardToWall * (distance);

                            // Continuing the example: if the next point is 0.05 away, the target
                            // moves 0.02 and distance becomes -0.03, which ends the loop.
                            distance = distance - distanceToWall;

                        }
                        test++;
                        if(test>=20)
                        {
                            break;
                        }
                    } while (distance>0);
                }
            }
            else if (Circle_Direction == true)
            {
                Vector3 posTmp = transform.localPosition;
                Vector3 VectotMissing = PathPoints[tabValue] - Center.position - transform.localPosition;
                float distanceToWall = VectotMissing.magnitude;
                Vector3 forwardToWall = VectotMissing;
                forwardToWall.Normalize();

                Vector3 pos = transform.localPosition + forwardToWall * (Speed * Time.deltaTime);
                float distance = (pos - transform.localPosition).magnitude;
                distance = distance - distanceToWall;

                if (distance < 0)
                {
                    transform.localPosition = pos;

                    if (distance >= -0.00001f && distance <= 0.00001f)
                    {
                        tabValue--;
                        if (tabValue <= -1)
                        {
                            // Back at point 0: aim at point 1 and go forward again.
                            tabValue = 1;
                            transform.localPosition = PathPoints[0] - Center.position;
                            this.Circle_Direction = false;
                        }
                    }

                }
                else
                {
                    int test = 0;

                    do
                    {
                        transform.localPosition = PathPoints[tabValue] - Center.position;
                        tabValue--;
                        if (tabValue <= -1)
                        {
                            tabValue = 1;
                            transform.localPosition = PathPoints[0] - Center.position;
                            this.Circle_Direction = false;
                            distance = 0;
                        }
                        else
                        {
                            VectotMissing = PathPoints[tabValue] - Center.position - transform.localPosition;

                            //calcul de direction
                            //normalisation

                            forwardToWall = VectotMissing;
                            forwardToWall.Normalize();
                            //distance to new target
                            distanceToWall = VectotMissing.magnitude;

                            transform.localPosition = transform.localPosition + forwardToWall * (distance);

                            distance = distance - distanceToWall;

                        }
                        test++;
                        if (test >= 20)
                        {
                            break;
                        }
                    } while (distance >0);
                }
            }
        }
        else if(Loop == false)
        {
            //gestion distance
            Vector3 posTmp = transform.localPosition;
            Vector3 VectotMissing = PathPoints[tabValue] - Center.position - transform.localPosition;
            float distanceToWall = VectotMissing.magnitude;
            Vector3 forwardToWall = VectotMissing;
            forwardToWall.Normalize();

            Vector3 pos = transform.localPosition + forwardToWall * (Speed * Time.deltaTime);
            float distance = (pos - transform.localPosition).magnitude;
            distance = distance - distanceToWall;

            if (distance < 0)
            {
                transform.localPosition = pos;

                if (distance >= -0.00001f && distance <= 0.00001f)
                {
                    tabValue++;
                    if (tabValue >= PathPoints.Count)
                    {
                        // The target jumps straight back to point 0, so the path repeats in one
                        // direction.
                        tabValue = 1;
                        transform.localPosition = PathPoints[0] - Center.position;
                    }
                }


            }
            else
            {
                int test = 0;
                do
                {
                    transform.localPosition = PathPoints[tabValue] - Center.position;
                    tabValue++;
                    if (tabValue >= PathPoints.Count)
                    {
                        tabValue = 1;
                        transform.localPosition = PathPoints[0] - Center.position;
                        distance = 0;
                    }
                    else
                    {
                        VectotMissing = PathPoints[tabValue] - Center.position - transform.localPosition;

                        //calcul de direction
                        //normalisation

                        forwardToWall = VectotMissing;
                        forwardToWall.Normalize();
                        //distance to new target
                        distanceToWall = VectotMissing.magnitude;

                        transform.localPosition = transform.localPosition + forwardToWall * (distance);

                        distance = distance - distanceToWall;

                    }
                    test++;
                    if (test >= 20)
                    {
                        break;
                    }
                } while (distance > 0);
            }
        }
         

    }

    /// <summary>
    /// Moves this object itself and returns its world position. StopPath is set before the point is
    /// computed, so the last point lies at or just beyond the bound.
    /// </summary>
    public Vector3 Parabola_Path()
    {
        //Parabola
        if ((this.Direction == Direction_Enum.DG) || (this.Direction == Direction_Enum.HB))
        {
            // At 60 frames per second this is one degree per frame, giving one point per degree of
            // sweep.
            Circle_Angle += Time.deltaTime * 60;
            if (Circle_Angle >= Circle_Angle_Max)
            {
                StopPath = true;
            }
        }
        else if ((this.Direction == Direction_Enum.GD) || (this.Direction == Direction_Enum.BH))
        {
            Circle_Angle -= Time.deltaTime * 60;
            if (Circle_Angle <= Circle_Angle_Min)
            {
                StopPath = true;
            }
        }

        float x = Center.position.x;
        float y = Center.position.y;
        float z = Center.position.z;

        if (Orientation == Orientation_Enum.Horizontal)
        {
            float X = x + Circle_Ray * Mathf.Cos(Mathf.Deg2Rad * (Circle_Angle+ Recenter_Circle));
            float Z = z + Circle_Ray * Mathf.Sin(Mathf.Deg2Rad * (Circle_Angle + Recenter_Circle));

            transform.position = new Vector3(X, Center.position.y, Z);
        }
        else if (Orientation == Orientation_Enum.Vertical)
        {
            float Y = y + Circle_Ray * Mathf.Cos(Mathf.Deg2Rad * (Circle_Angle + Recenter_Circle));
            float Z = z + Circle_Ray * Mathf.Sin(Mathf.Deg2Rad * (Circle_Angle + Recenter_Circle));

            transform.position = new Vector3(Center.position.x, Y, Z);
        }

        if (Orientation == Orientation_Enum.Horizontal)
        {
            // Worked case: with Circle_Ray 12, Recenter_Circle 0, Parabola_Period 9, Amplitude 4
            // and angle 90, the circle offset (0, 0, 12) becomes (0, 4, 12) because sin(810°) is
            // 1. Rescaling its length of about 12.65 to 12 gives about (0, 3.79, 11.38).
            float Y = Mathf.Sin(Mathf.Deg2Rad * Circle_Angle * Parabola_Period) * Parabola_Amplitude; // Amplitude & Period

            transform.position = new Vector3(transform.position.x, Y + Center.position.y, transform.position.z);

            // Pulls the raised point back to distance Circle_Ray, so every path point lies on the
            // same sphere.
            Vector3 VectorMissing = transform.position - Center.position;
            VectorMissing.Normalize();
            VectorMissing = VectorMissing * Circle_Ray;
            transform.position = Center.position + VectorMissing;
        }
        else if (Orientation == Orientation_Enum.Vertical)
        {
            float X = Mathf.Sin(Mathf.Deg2Rad * Circle_Angle * Parabola_Period) * Parabola_Amplitude; // Amplitude & Period

            transform.position = new Vector3(X + Center.position.x, transform.position.y, transform.position.z);

            Vector3 VectorMissing = transform.position - Center.position;
            VectorMissing.Normalize();
            VectorMissing = VectorMissing * Circle_Ray;
            transform.position = Center.position + VectorMissing;
        }

        return transform.position;
    }
    #region Create_Path
    /// <summary>
    /// The call in which the sweep ends also fills the LineRenderer and places the target at the
    /// path's start.
    /// </summary>
    public void CreatePath()
    { 
        #region Path_Creation
        PathPoints.Add(Parabola_Path());
        #endregion
        #region Rendering_Part
        if (StopPath == true)
        {
            Vector3[] Points = new Vector3[PathPoints.Count];
            for (int i = 0; i < PathPoints.Count; i++)
            {
                Points[i] = PathPoints[i];
            }
            Line_Renderer.positionCount = PathPoints.Count;
            Line_Renderer.SetPositions(Points);

            // Resets the angle and direction for the movement phase. The points run in the sweep's
            // order, so the target always sets off forward from the first one.
            if ((this.Direction == Direction_Enum.DG) || (this.Direction == Direction_Enum.HB))
            {
                this.Circle_Direction = false;
                this.Circle_Angle = Circle_Angle_Min;
            }
            else if ((this.Direction == Direction_Enum.GD) || (this.Direction == Direction_Enum.BH))
            {
                this.Circle_Direction = false;
                this.Circle_Angle = Circle_Angle_Max;
            }
            transform.position = PathPoints[0];
            tabValue = 1;
            // Parenting keeps the world position; from now on Parabola moves the target in this
            // parent's local space.
            transform.parent = ShipContainer.transform;
        }
        #endregion
    }
    #endregion

    #region Enum
    /// <summary>
    /// DG and HB sweep the angle up from Circle_Angle_Min; GD and BH sweep it down from
    /// Circle_Angle_Max.
    /// </summary>
    public enum Direction_Enum
    {
        DG,
        GD,
        HB,
        BH
    }

    /// <summary>
    /// Horizontal puts the circle in the XZ plane with the wave on Y; Vertical uses the YZ plane
    /// with the wave on X.
    /// </summary>
    public enum Orientation_Enum
    {
        Horizontal,
        Vertical
    }
    #endregion
}
