/*
 * Runs a timed programme of up to six stages on a MirrorBall. While the ball spins, Update shows
 * the current stage's remaining seconds, pushes that stage's parameters to
 * MirrorBall.SetProgrammation once when an active stage begins, and counts its time down. After
 * the sixth stage it sends a return-to-menu event and disables itself. The Set methods write six
 * entries into each array, so every array must hold at least six elements.
 */
using UnityEngine;
using UnityEngine.UI;

public class Opto_Planetarium_Programmation : MonoBehaviour
{
    [SerializeField]
    private MirrorBall m_mirror_ball = null;

    [SerializeField]
    private PlayMakerFSM m_quit = null;
    [SerializeField]
    private GameObject m_timeUI = null;
    [SerializeField]
    private Text m_time_text = null;
    private Text m_txt_timer = null;
    private GameObject m_display_time = null;
    /// <summary>
    /// Index of the running stage, 0 to 5; reaching 6 ends the programme.
    /// </summary>
    private int m_current_state;

    /// <summary>
    /// Per-stage activation flags; Update clears a flag after applying it, so each stage's settings
    /// are pushed once.
    /// </summary>
    [SerializeField]
    private bool[] m_state = null;
    /// <summary>
    /// Remaining seconds per stage, consumed in place as the stage runs, so a second run needs
    /// SetTimers again.
    /// </summary>
    [SerializeField]
    private float[] m_time = null;

    [SerializeField]
    private float[] m_reverse_time = null;
    [SerializeField]
    private float[] m_speed = null;
    [SerializeField]
    private float[] m_rot_horizontal = null;
    [SerializeField]
    private float[] m_rot_vertical = null;
    [SerializeField]
    private float[] m_opacity = null;
    [SerializeField]
    private bool[] m_rotatoire = null;
    [SerializeField]
    private bool[] m_horizontal = null;

    public bool m_rotatoire_current;
    public bool m_horizontal_current;

    // Use this for initialization
    void Start()
    {
        m_timeUI.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing advances while the ball is stopped, so stopping pauses the programme.
        if (m_mirror_ball.m_start)
        {
            // One decimal place, e.g. 12.34 seconds left shows as 12.3.
            m_time_text.text = m_time[m_current_state].ToString("0.0");


            if (m_state[m_current_state])
            {
                m_state[m_current_state] = false;
                m_rotatoire_current = m_rotatoire[m_current_state];
                m_horizontal_current = m_horizontal[m_current_state];

                m_mirror_ball.SetProgrammation(m_reverse_time[m_current_state], m_speed[m_current_state], m_rot_horizontal[m_current_state], m_rot_vertical[m_current_state], m_opacity[m_current_state]);
            }

            // Time runs down even for an inactive stage; one set to 0 drops below zero in its
            // first frame and is left after that single frame.
            m_time[m_current_state] -= Time.deltaTime;
            if (m_time[m_current_state] <= 0f)
            {
                // At most one stage advances per frame, whatever the overshoot.
                m_current_state++;
                if (m_current_state >= 6)
                {
                    m_quit.SendEvent("Return to Menu");
                    enabled = false;
                }
            }
        }
    }

    public void SetStateNumber(bool _0, bool _1, bool _2, bool _3, bool _4, bool _5)
    {
        m_state[0] = _0;
        m_state[1] = _1;
        m_state[2] = _2;
        m_state[3] = _3;
        m_state[4] = _4;
        m_state[5] = _5;

        // Inactive stages get zero time so Update passes through them; stage 0 keeps its time
        // whatever its flag.
        if (!m_state[1]) { m_time[1] = 0.0f; }
        if (!m_state[2]) { m_time[2] = 0.0f; }
        if (!m_state[3]) { m_time[3] = 0.0f; }
        if (!m_state[4]) { m_time[4] = 0.0f; }
        if (!m_state[5]) { m_time[5] = 0.0f; }
    }

    public void SetTimers(float _0, float _1, float _2, float _3, float _4, float _5)
    {
        m_time[0] = _0;
        m_time[1] = _1;
        m_time[2] = _2;
        m_time[3] = _3;
        m_time[4] = _4;
        m_time[5] = _5;
    }

    public void SetReverseTime(float _0, float _1, float _2, float _3, float _4, float _5)
    {
        m_reverse_time[0] = _0;
        m_reverse_time[1] = _1;
        m_reverse_time[2] = _2;
        m_reverse_time[3] = _3;
        m_reverse_time[4] = _4;
        m_reverse_time[5] = _5;
    }

    public void SetSpeed(float _0, float _1, float _2, float _3, float _4, float _5)
    {
        m_speed[0] = _0;
        m_speed[1] = _1;
        m_speed[2] = _2;
        m_speed[3] = _3;
        m_speed[4] = _4;
        m_speed[5] = _5;
    }

    public void SetRotHorizontal(float _0, float _1, float _2, float _3, float _4, float _5)
    {
        m_rot_horizontal[0] = _0;
        m_rot_horizontal[1] = _1;
        m_rot_horizontal[2] = _2;
        m_rot_horizontal[3] = _3;
        m_rot_horizontal[4] = _4;
        m_rot_horizontal[5] = _5;
    }

    public void SetRotVertical(float _0, float _1, float _2, float _3, float _4, float _5)
    {
        m_rot_vertical[0] = _0;
        m_rot_vertical[1] = _1;
        m_rot_vertical[2] = _2;
        m_rot_vertical[3] = _3;
        m_rot_vertical[4] = _4;
        m_rot_vertical[5] = _5;
    }

    public void SetOpacity(float _0, float _1, float _2, float _3, float _4, float _5)
    {
        m_opacity[0] = _0;
        m_opacity[1] = _1;
        m_opacity[2] = _2;
        m_opacity[3] = _3;
        m_opacity[4] = _4;
        m_opacity[5] = _5;
    }

    public void SetRotatoire(bool _0, bool _1, bool _2, bool _3, bool _4, bool _5)
    {
        m_rotatoire[0] = _0;
        m_rotatoire[1] = _1;
        m_rotatoire[2] = _2;
        m_rotatoire[3] = _3;
        m_rotatoire[4] = _4;
        m_rotatoire[5] = _5;
    }

    public void SetHorizontal(bool _0, bool _1, bool _2, bool _3, bool _4, bool _5)
    {
        m_horizontal[0] = _0;
        m_horizontal[1] = _1;
        m_horizontal[2] = _2;
        m_horizontal[3] = _3;
        m_horizontal[4] = _4;
        m_horizontal[5] = _5;
    }
}
