/*
 * Builds a sphere of outward-facing spot lights around a small ball and spins it, with the
 * surrounding scene set up from UI callbacks and input. Start, and any later Apply, lead to
 * SetBall, which destroys the previous lights and lets Make_Sphere place new ones from the current
 * angle, intensity and hole settings. Each Update runs any pending rebuild, the spin, keyboard and
 * joystick controls, eye-height tracking and the automatic reversal timer. SetProgrammation lets a
 * sequencer push per-stage reversal, speed, tilt and opacity values and signal two PlayMaker state
 * machines.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MirrorBall : MonoBehaviour
{
    [SerializeField]
    private Transform m_ball = null;
    [SerializeField]
    private Transform m_ball_clone = null;
    [SerializeField]
    private Light m_ball_light = null;
    [SerializeField]
    private List<GameObject> m_lights = null;

    public float m_sphere_diameter = 0.5f;
    [SerializeField]
    private GameObject m_light_model = null;
    public float m_intensity = 10.0f;
    public float m_angle = 5.0f;
    public float m_hole_diameter = 2.0f;

    public float m_speed = 5.0f;

    [SerializeField]
    private Transform m_cam_eye = null;
    [SerializeField]
    private Transform m_environment = null;

    [SerializeField]
    private Transform m_cube_environment = null;
    [SerializeField]
    private Transform m_sphere_environment = null;
    [SerializeField]
    private Transform m_shpere_example = null;

    [SerializeField]
    private GameObject m_sphereCanvas = null;
    [SerializeField]
    private GameObject m_cubeCanvas = null;

    [SerializeField]
    private GameObject m_start_button = null;
    [SerializeField]
    private GameObject m_stop_button = null;

    [SerializeField]
    private Slider m_slider_angle = null;
    [SerializeField]
    private Dropdown m_drop_angle = null;

    [SerializeField]
    private GameObject m_corners = null;
    [SerializeField]
    private bool m_display_corners = false;

    public bool m_sphere_wall;

    public bool m_start = false;

    /// <summary>
    /// Running tilt totals in degrees about the x axis (m_h_rot) and z axis (m_v_rot); H90, V90 and
    /// ApplyInitRot rebuild this object's euler angles from them, so any tilt change must also
    /// update these.
    /// </summary>
    public float m_h_rot = 0.0f;
    public float m_v_rot = 0.0f;

    /// <summary>
    /// Spin direction factor, flipped between +1 and -1 by Reverse and ReverseSystem.
    /// </summary>
    public float m_reverse = 1.0f;
    public bool m_reverse_on = false;
    /// <summary>
    /// Pending-rebuild flag: Apply sets it, and the next Update calls SetBall, which clears it.
    /// </summary>
    private bool m_apply = false;
    private bool m_enslavment = false;

    /// <summary>
    /// Countdown to the next automatic direction flip; it restarts from m_time_reverse each time it
    /// reaches zero.
    /// </summary>
    public float m_timer_reverse = 0.0f;
    public float m_time_reverse = 0.0f;

    /// <summary>
    /// This object's rotation, captured by SetBall and written back at the end of Make_Sphere so a
    /// rebuild keeps the current tilt.
    /// </summary>
    private Quaternion m_last_rotation;

    public float m_opacity;

    [SerializeField]
    private PlayMakerFSM m_opacity_system = null;
    [SerializeField]
    private PlayMakerFSM m_rot_system = null;

    [SerializeField]
    private GameObject[] walls;

    public Slider m_speed_slider;

    public Slider m_opacity_slider;

    /// <summary>
    /// Ball scale and the basis of light placement: lights sit half this value (0.05) from the ball
    /// centre, and the ball light reaches twice it (0.2).
    /// </summary>
    private float m_diameter = 0.1f;
    // Use this for initialization
    void Start()
    {
        // The list must exist before SetBall, whose teardown loop reads its Count.
        m_lights = new List<GameObject>();
        SetBall();
    }

    // Update is called once per frame
    void Update()
    {

        // A requested rebuild runs before the spin, so the new lights turn with the ball in the
        // same frame.
        if (m_apply)
        {
            SetBall();
        }

        Move();

        //Space => start or stop Move
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Joystick1Button6))
        {
            StartStop();
            // GameObject.Find returns null when no object has this name, and the call after it
            // would then throw; the duration timer restarts on every toggle, both start and stop.
            GameObject.Find("SessionDurationLimitBehaviour").GetComponent<SessionDurationLimitBehaviour>().StartDurationTimer();
        }

        //Ball position
        BallPosition();

        //Optimise lights
        OptimiseLights();

        //Reverse rotation
        if (Input.GetKeyDown(KeyCode.R) || Input.GetKeyDown(KeyCode.Joystick1Button0))
        {
            Reverse();
        }

        //Control system
        if (Input.GetKey(KeyCode.Keypad6) || Input.GetAxis("Horizontal") < -0.5f)
        {
            // Held-key tilt runs at 10 degrees per second about the local x axis (left/right) or z
            // axis (minus/plus), with the totals tracked alongside; a stick only counts beyond
            // half deflection.
            transform.Rotate(Vector3.right * 10.0f * Time.deltaTime);
            m_h_rot += 10.0f * Time.deltaTime;
        }
        if (Input.GetKey(KeyCode.Keypad9) || Input.GetAxis("Horizontal") > 0.5f)
        {
            transform.Rotate(-Vector3.right * 10.0f * Time.deltaTime);
            m_h_rot -= 10.0f * Time.deltaTime;
        }

        if (Input.GetKey(KeyCode.KeypadMinus) || Input.GetAxis("Vertical") < -0.5f)
        {
            transform.Rotate(-Vector3.forward * 10.0f * Time.deltaTime);
            m_v_rot -= 10.0f * Time.deltaTime;
        }
        if (Input.GetKey(KeyCode.KeypadPlus) || Input.GetAxis("Vertical") > 0.5f)
        {
            transform.Rotate(Vector3.forward * 10.0f * Time.deltaTime);
            m_v_rot += 10.0f * Time.deltaTime;
        }

        // The snap keys toggle each tilt between 0 and 90 degrees.
        if (Input.GetKeyDown(KeyCode.H) || Input.GetKeyDown(KeyCode.JoystickButton3))
        {
            H90();
        }

        if (Input.GetKeyDown(KeyCode.V) || Input.GetKeyDown(KeyCode.JoystickButton2))
        {
            V90();
        }

        ReverseSystem();
    }

    //Move the ball and the holes
    private void Move()
    {
        if (m_start)
        {
            // Turns about the local up axis at twice m_speed degrees per second, e.g. m_speed 5
            // gives 10 degrees per second in the negative direction while m_reverse is +1; the
            // clone gets the same turn so both stay aligned.
            m_ball.Rotate(Vector3.up * m_speed * Time.deltaTime * -2.0f * m_reverse);
            m_ball_clone.Rotate(Vector3.up * m_speed * Time.deltaTime * -2.0f * m_reverse);
        }
    }

    //Modify sphere environment diameter
    public void ModifySphereEnvironment(float _ray)
    {
        // Scale is 100 times the given value, e.g. 0.5 gives a uniform scale of 50.
        _ray = _ray * 100f;
        m_sphere_environment.localScale = new Vector3(_ray, _ray, _ray);
    }

    //RESET
    public void SetBall()
    {
        m_last_rotation = transform.rotation;
        m_apply = false;

        m_ball.localScale = new Vector3(m_diameter, m_diameter, m_diameter);
        // Lights are placed while m_ball's parent is turned 90 degrees about x; Make_Sphere then
        // resets the parent to identity, which turns the just-placed lights with it.
        m_ball.parent.eulerAngles = new Vector3(90f, 0, 0);

        m_ball_clone.localScale = new Vector3(m_diameter, m_diameter, m_diameter);

        m_ball_light.range = m_diameter * 2f;

        // The old lights must leave the list before Make_Sphere, whose duplicate check compares
        // new positions against every entry still in it.
        while (m_lights.Count > 0)
        {
            Destroy(m_lights[m_lights.Count - 1]);
            m_lights.RemoveAt(m_lights.Count - 1);
        }
        m_lights.Clear();

        Make_Sphere();

    }

    private void ReverseSystem()
    {
        if (m_reverse_on && m_start)
        {
            // Counts down only while spinning with auto-reversal on, e.g. a period of 3 flips
            // direction every 3 seconds of spin; stopping pauses the countdown.
            m_timer_reverse -= Time.deltaTime;
            if (m_timer_reverse <= 0)
            {
                m_reverse *= -1;
                m_timer_reverse = m_time_reverse;
            }
        }
    }

    public void RestRot()
    {
        m_h_rot = 0.0f;
        m_v_rot = 0.0f;
        // Resets the trackers and the ball's parent, but leaves this object's own rotation until
        // something rewrites it from the trackers.
        m_ball.parent.rotation = Quaternion.identity;
    }

    public void H90()
    {
        // Toggles with a 0.1 degree tolerance: a value in 89.9..90.1 returns to 0, anything else,
        // such as 45 left by manual tilt, snaps to 90.
        if (m_h_rot >= 89.9f && m_h_rot <= 90.1f)
        {
            m_h_rot = 0.0f;
        }
        else
        {
            m_h_rot = 90.0f;
        }
        // Writes absolute euler angles from both trackers with y forced to 0, so any y rotation on
        // this object is dropped.
        transform.eulerAngles = new Vector3(m_h_rot, 0, m_v_rot);
    }

    public void V90()
    {
        if (m_v_rot >= 89.9f && m_v_rot <= 90.1f)
        {
            m_v_rot = 0.0f;
        }
        else
        {
            m_v_rot = 90.0f;
        }

        transform.eulerAngles = new Vector3(m_h_rot, 0, m_v_rot);
    }

    public void ApplyInitRot()
    {
        // Applies the stored tilt as absolute angles, e.g. after SetProgrammation has set m_h_rot
        // and m_v_rot.
        transform.eulerAngles = new Vector3(m_h_rot, 0, m_v_rot);
    }



    //Create the light on the sphere with specific angle
    private void Make_Sphere_SAVE()
    {
        // Rounds the angle down to the nearest whole divisor of 360 and writes it back to the
        // field and slider, e.g. 7 becomes 6.
        int angle = (int)m_angle;

        while (360 % angle > 0)
        {
            angle -= 1;
        }

        m_angle = angle;
        m_slider_angle.value = angle;

        float radius = m_diameter * 0.5f;
        bool decal = false;
        for (float u = 0; u < 2 * Mathf.PI; u += m_angle * Mathf.Deg2Rad)
        {
            for (float v = 0; v < 2 * Mathf.PI; v += m_angle * Mathf.Deg2Rad)
            {
                bool alreadyExist = false;
                Vector3 pos;

                // Samples a parametric surface around the ball centre in world space, stepping
                // both parameters by the full angle.
                pos.x = radius / 2.0f * (Mathf.Cos(v) + Mathf.Cos(u)) + m_ball.position.x;
                pos.y = radius / 2.0f * (Mathf.Sin(v) + Mathf.Sin(u)) + m_ball.position.y;
                pos.z = radius * Mathf.Sin((v - u) / 2.0f) + m_ball.position.z;


                for (int i = 0; i < m_lights.Count; i++)
                {
                    if ((pos - m_lights[i].transform.position).magnitude <= 0.0001f)
                    {
                        alreadyExist = true;
                        break;
                    }
                }
                if (!alreadyExist)
                {
                    Vector3 center = m_ball.position;
                    Vector3 diff = pos - center;
                    GameObject go = Instantiate(m_light_model, pos, Quaternion.identity, m_ball);
                    go.transform.forward = diff.normalized;
                    // A light landing at local y -0.45 or below is dropped when the light placed
                    // just before it was kept; dropping clears the flag, so two low lights in a
                    // row are never both dropped.
                    if (go.transform.localPosition.y <= -0.45f && decal)
                    {
                        Destroy(go);
                        decal = false;
                    }
                    else
                    {
                        Light light = go.GetComponent<Light>();
                        light.intensity = m_intensity;
                        light.spotAngle = m_hole_diameter;
                        m_lights.Add(go);
                        decal = true;
                    }
                }
            }
        }
        m_ball.parent.rotation = Quaternion.identity;
        transform.eulerAngles = new Vector3(m_h_rot, 0, m_v_rot);
    }

    private void Make_Sphere()
    {
        // Same rounding as above: m_angle 7.9 is cast to 7 and lowered to 6; m_angle must be at
        // least 1, since a cast to 0 makes the modulo divide by zero.
        int angle = (int)m_angle;

        while (360 % angle > 0)
        {
            angle -= 1;
        }

        m_angle = angle;
        // Setting a Slider's value raises its change event when the value differs.
        m_slider_angle.value = angle;

        float radius = m_diameter * 0.5f;
        bool decal = false;
        // Both parameters step by twice the angle, e.g. 6 degrees gives 12-degree steps and
        // roughly 30 by 30 samples; v spans a full turn, so many samples repeat positions already
        // reached, and v = 0 yields the same pole point for every u.
        for (float u = 0; u < 2 * Mathf.PI; u += m_angle * Mathf.Deg2Rad * 2.0f)
        {
            for (float v = 0; v < 2 * Mathf.PI; v += m_angle * Mathf.Deg2Rad * 2.0f)
            {
                bool alreadyExist = false;
                Vector3 pos;


                //x = r cos(u) sin(v)
                //y = r sin(u) sin(v)
                //z = r cos(v)
                //u is the rotation angle from x axis (covering the whole sphere), and v is the latitude angle from the north pole
                pos.x = radius * Mathf.Cos(u) * Mathf.Sin(v) + m_ball.position.x;
                pos.y = radius * Mathf.Sin(u) * Mathf.Sin(v) + m_ball.position.y;
                pos.z = radius * Mathf.Cos(v) + m_ball.position.z;


                // Any sample within 0.0001 of an existing light is skipped, which removes those
                // repeats; the scan covers the whole list, so cost grows with the square of the
                // light count.
                for (int i = 0; i < m_lights.Count; i++)
                {
                    if ((pos - m_lights[i].transform.position).magnitude <= 0.0001f)
                    {
                        alreadyExist = true;
                        break;
                    }
                }
                if (!alreadyExist)
                {
                    Vector3 center = m_ball.position;
                    Vector3 diff = pos - center;
                    GameObject go = Instantiate(m_light_model, pos, Quaternion.identity, m_ball);
                    // Aims the spot outward along the radius; intensity and spot angle come from
                    // the current settings, so changes to them show only after a rebuild.
                    go.transform.forward = diff.normalized;
                    Light light = go.GetComponent<Light>();
                    light.intensity = m_intensity;
                    light.spotAngle = m_hole_diameter;
                    m_lights.Add(go);
                }
            }
            if (decal)
            {
                decal = false;
            }
            else
            {
                decal = true;
            }
        }
        // Resetting the parent turns the lights placed under the 90-degree tilt, and restoring
        // m_last_rotation puts back the tilt captured in SetBall.
        m_ball.parent.rotation = Quaternion.identity;

        transform.rotation = m_last_rotation;
    }

    //Rotate the sphere wall environment => that allow to display only real information
    private void OptimiseLights()
    {
        if (m_sphere_wall)
        {
            // Each frame in sphere mode, the environment copies the reference sphere's rotation
            // and then turns 90 degrees about its own x axis.
            m_sphere_environment.rotation = m_shpere_example.rotation;
            m_sphere_environment.Rotate(new Vector3(90.0f, 0.0f, 0.0f));
        }
    }

    //Set the ball and the light source at the same height as the player's eyes
    private void BallPosition()
    {
        Vector3 ball_pos = m_ball_clone.transform.position;
        // Only the height changes, to 0.75 above the eye; x and z are kept.
        ball_pos.y = m_cam_eye.transform.position.y + 0.75f;
        m_ball_clone.transform.position = ball_pos;
    }

    //Start or stop the mirror ball move
    public void StartStop()
    {
        // The component is looked up on this object on every toggle.
        GetComponent<RefreshWriteDateFile>().RefreshWriteDateToFileNow();
        m_start = !m_start;
        if (m_start)
        {
            // Starting requests a rebuild, so settings changed while stopped take effect; stopping
            // leaves the lights as they are.
            Apply();

            m_start_button.SetActive(false);
            m_stop_button.SetActive(true);
        }
        else
        {
            m_start_button.SetActive(true);
            m_stop_button.SetActive(false);
        }
    }

    //Apply changes (Ball_Diameter, SnDiameter)
    public void Apply()
    {
        m_apply = true;
    }

    //Apply ball speed without time consumption
    public void Speed(float _speed)
    {
        // Move reads this every frame, so a new speed applies at once.
        m_speed = _speed;
    }

    //Apply ball angle
    public void Angle(int _value)
    {
        // The chosen option's text is parsed as the angle, and text that does not parse gives 0;
        // the value is used at the next rebuild, rounded there to a divisor of 360.
        string _text = m_drop_angle.options[_value].text;
        float _angle = 0;
        float.TryParse(_text, out _angle);
        m_angle = _angle;
    }

    //Apply light intensity
    public void Intensity(float _intensity)
    {
        // Stored only; lights pick it up at the next rebuild, as with HoleDiameter, which sets
        // each light's spot angle.
        m_intensity = _intensity;
    }

    //Attach the environment to the eyes or release it
    public void Enslavment()
    {
        m_enslavment = !m_enslavment;
        if (m_enslavment)
        {
            // Attached, the environment follows the eye; released, it returns to the world origin
            // with no rotation.
            m_environment.parent = m_cam_eye;
        }
        else
        {
            m_environment.parent = null;
            m_environment.position = Vector3.zero;
            m_environment.rotation = Quaternion.identity;
        }
    }

    //Apply hole diameter
    public void HoleDiameter(float _hole_diameter)
    {
        m_hole_diameter = _hole_diameter;
    }

    //Set wall sphere
    public void Sphere(bool value)
    {
        Vector3 position;
        position = transform.position;
        // Sphere mode moves this object to z 0 before switching, and reactivates every generated
        // light.
        position.z = 0;
        transform.position = position;
        m_sphere_wall = value;

        if (m_sphere_wall)
        {
            m_cube_environment.gameObject.SetActive(false);
            m_sphere_environment.gameObject.SetActive(true);

            m_cubeCanvas.SetActive(false);
            m_sphereCanvas.SetActive(true);

            for (int i = 0; i < m_lights.Count; i++)
            {
                m_lights[i].SetActive(true);
            }
        }
        else if (!m_sphere_wall)
        {
            m_cube_environment.gameObject.SetActive(true);
            m_sphere_environment.gameObject.SetActive(false);

            m_cubeCanvas.SetActive(true);
            m_sphereCanvas.SetActive(false);
        }
    }


    //Set wall square
    public void Square(bool value)
    {
        Vector3 position;
        position = transform.position;
        position.z = -2.0f;
        transform.position = position;
        // The value argument is not read: this sets z to -2 and then shows whichever environment
        // m_sphere_wall already selects.
        if (m_sphere_wall)
        {
            m_cube_environment.gameObject.SetActive(false);
            m_sphere_environment.gameObject.SetActive(true);

            m_cubeCanvas.SetActive(false);
            m_sphereCanvas.SetActive(true);

            for (int i = 0; i < m_lights.Count; i++)
            {
                m_lights[i].SetActive(true);
            }
        }
        else if (!m_sphere_wall)
        {
            m_cube_environment.gameObject.SetActive(true);
            m_sphere_environment.gameObject.SetActive(false);

            m_cubeCanvas.SetActive(true);
            m_sphereCanvas.SetActive(false);
        }
    }

    //Move the front wall
    public void FrontWall(float _value)
    {
        // Transform.Find looks up a child by name, so the cube environment needs a child called
        // Front; if none exists, the next access throws.
        Transform wall = m_cube_environment.Find("Front").transform;
        Vector3 position = wall.position;
        position.z = _value;
        wall.position = position;
    }

    //Move the right wall
    public void RightWall(float _value)
    {
        Transform wall = m_cube_environment.Find("Right").transform;
        Vector3 position = wall.position;
        position.x = _value;
        wall.position = position;
    }

    //Move the left wall
    public void LeftWall(float _value)
    {
        Transform wall = m_cube_environment.Find("Left").transform;
        Vector3 position = wall.position;
        // The mirrored sign keeps the side walls symmetric for one slider value, e.g. 1.5 puts
        // Right at x 1.5 and Left at x -1.5.
        position.x = -_value;
        wall.position = position;
    }

    //Applicate reverse rotation
    public void Reverse()
    {
        m_reverse *= -1;
    }

    //Display corners
    public void DisplayCorners()
    {
        m_display_corners = !m_display_corners;
        m_corners.SetActive(m_display_corners);
    }

    public void SetProgrammation(float reverse, float speed, float h, float v, float opacity)
    {
        // A reversal period above zero enables timed reversal and restarts its countdown, e.g. 4
        // flips direction every 4 seconds of spin; zero or less turns it off.
        if (reverse > Mathf.Epsilon)
        {
            m_reverse_on = true;
            m_time_reverse = reverse;
            m_timer_reverse = reverse;
        }
        else
        {
            m_reverse_on = false;
            m_time_reverse = 0.0f;
        }

        // Slider and field are both set, so the UI shows the stage speed, and Move uses it on the
        // next frame.
        m_speed_slider.value = speed;
        m_speed = speed;

        m_h_rot = h;
        m_v_rot = v;

        // The tilt is only stored here, not applied to the transform; m_rot_system then receives
        // the ChangeRot event.
        m_rot_system.SendEvent("ChangeRot");

        m_opacity_slider.value = opacity;
        m_opacity = opacity;

        // Opacity is likewise stored and signalled to m_opacity_system under the event name
        // exactly as written, which must match the state machine's event.
        m_opacity_system.SendEvent("ChangeOpcaity");
    }
}
