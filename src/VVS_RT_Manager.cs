/*
 * Runs a series of trials in which the player tilts this object around its local z axis back to
 * upright and confirms each result. Set the mode with VerticalHorizontal and the count with
 * SetTotalMesure, then fill the target list with one of the Create methods, then call StartUpdate.
 * StartUpdate tilts the object to the first target, and each confirm records the rod and head
 * angles and moves on through Next. Input stops when the targets run out or when End or Escape
 * sets m_end. GetList and GetListHead then read back the recorded values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;


public class VVS_RT_Manager: MonoBehaviour
{

    [SerializeField]
	private Transform m_cam_eye = null;
	[SerializeField]
    private List<float> m_angle;
    /// <summary>
    /// Holds one entry per confirmed trial. The head list stores the negated head angle, the same
    /// value the UI shows.
    /// </summary>
    public List<float> m_angles_result;
    public List<float> m_angles_head_result;
	

    private bool m_horizontal, m_vertical;
    public bool m_enslavment, m_visible_arrow;
    public bool m_visible_ROD = true;
    public PlayMakerFSM FSM_rot;
   
    [SerializeField]
    private float m_angle_head, m_angle_ROD;
    private bool m_init;
    public bool m_end;
    /// <summary>
    /// m_num starts at -1 so that the first call to Next moves to index 0.
    /// </summary>
    private int m_nbr_mesure, m_total_mesure, m_num = -1;

    [SerializeField]
    private GameObject[] m_arrows = null;

    [SerializeField]
    private Text m_angle_head_UI = null, m_angle_ROD_UI = null;


    void Start()
    {
        m_angles_result = new List<float>();
		m_angles_head_result = new List<float>();
    }

    void Update()
    {
        // Input is ignored until StartUpdate sets m_init.
        if (m_init != false)
        {
            if (m_end == false)
            {
                WrongDirection();
                // Only one branch runs per frame, in this order. Left and right turn at 15 degrees
                // per second, and the bumpers turn finely at 2 degrees per second. The 0.05 bound
                // is a dead zone on the axis.
                if (Input.GetKey(KeyCode.LeftArrow) || Input.GetAxis("3rd axis Joystick") >= 0.05f)
                {
                    transform.localEulerAngles += new Vector3(0, 0, 15 * Time.deltaTime);
                }
                else if (Input.GetKey(KeyCode.RightArrow) || Input.GetAxis("3rd axis Joystick") <= -0.05f)
                {
                    transform.localEulerAngles -= new Vector3(0, 0, 15 * Time.deltaTime);
                }
                else if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.Joystick1Button4))
                {
                    transform.localEulerAngles += new Vector3(0, 0, 2 * Time.deltaTime);
                }
                else if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.Joystick1Button5))
                {
                    transform.localEulerAngles -= new Vector3(0, 0, 2 * Time.deltaTime);
                }

                CalculAngleHead();
                CalculAngleROD();

                // The angles are recorded before Next turns the object to its next starting tilt.
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Joystick1Button0))
                {
                    m_angles_result.Add(m_angle_ROD);
					m_angles_head_result.Add(-m_angle_head);
                    Next();
                }
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    m_end = true;
                }

            }
        }
    }

    void CalculAngleHead()
    {
        if (m_enslavment == false)
        {
            // Euler z in [0,360) is mapped to (-180,180], so 350 becomes -10. When m_enslavment is
            // true, the head angle keeps its last value.
            m_angle_head = m_cam_eye.transform.localEulerAngles.z;
            if (m_angle_head > 180)
            {
                m_angle_head -= 360;
            }
            m_angle_head_UI.text = (-m_angle_head).ToString("0.0");
        }

        // An angle within ±2 degrees counts as aligned and is shown in green.
        if (m_angle_head >= -2 && m_angle_head <= 2)
        {
            m_angle_head_UI.color = Color.green;
        }
        else
        {
            m_angle_head_UI.color = Color.red;
        }
    }

    void CalculAngleROD()
    {
        if (m_init != false)
        {
            // The angle is folded into [-90,90], so a rod and its flip read the same. In vertical
            // mode, z = 170 gives 170-180 = -10, and the result is 10. In horizontal mode, z = 100
            // gives 100-90 = 10, and the result is -10.
            float angle = transform.localRotation.eulerAngles.z;
            if (angle > 180)
            {
                angle -= 360;
            }
            if (m_horizontal == true)
            {
                angle -= 90;
            }
            if (angle > 90)
            {
                angle -= 180;
            }
            else if (angle < -90)
            {
                angle += 180;
            }
            m_angle_ROD = -angle;
            m_angle_ROD_UI.text = m_angle_ROD.ToString("0.0");

            if(m_angle_ROD >= -2 && m_angle_ROD <= 2)
            {
                m_angle_ROD_UI.color = Color.green;
            }
            else
            {
                m_angle_ROD_UI.color = Color.red;
            }
        }
    }

    private void Next()
    {
        m_num++;
        if (m_num >= m_angle.Count)
        {
            // Once every target has been used, the run ends and Update stops taking input.
            m_end = true;
        }
        else
        {
            bool neg = false;
            // Targets are negated and clamped to ±80. A target of 30 gives -30, so neg is true,
            // arrow 0 shows in vertical mode and the FSM gets RotateRight. In horizontal mode the
            // tilt becomes -30+90 = 60.
            float angle = -m_angle[m_num];
            angle = Mathf.Clamp(angle, -80, 80);    

            if (angle < 0) neg = true;
            if (m_horizontal == true) angle += 90;

            transform.localEulerAngles = new Vector3(0, 0, angle);
            ActivArrow(neg);

            if (neg)
            {
                SwitchRight();
            }
            else
            {
                SwitchLeft();
            }
        }
    }

    void ActivArrow(bool neg)
    {
        // m_arrows needs at least four entries, with indexes 0 and 1 for vertical mode and 2 and 3
        // for horizontal mode.
        for (int i = 0; i < 4; i++)
        {
            m_arrows[i].SetActive(false);
        }
        if (m_horizontal && neg)
        {
            m_arrows[3].SetActive(true);
        }
        else if (m_horizontal && !neg)
        {
            m_arrows[2].SetActive(true);
        }
        else if (!m_horizontal && neg)
        {
            m_arrows[0].SetActive(true);
        }
        else if (!m_horizontal && !neg)
        {
            m_arrows[1].SetActive(true);
        }
    }

    public void WrongDirection()
    {
        // Runs every frame while active. It only logs when the current rod angle is smaller in
        // size than the target.
        if(Mathf.Abs(m_angle[m_num]) > Mathf.Abs(m_angle_ROD))
        {
            print("true");
        }
    }

    public float GetList(int _num)
    {       
        // Out-of-range indexes, including any index at or past m_total_mesure, return 0. Both
        // result lists grow together in Update.
        if (_num < m_total_mesure && _num < m_angles_result.Count)
        {
            return m_angles_result[_num];
        }
        else
        {
            return 0;
        }
    }
	public float GetListHead(int _num)
    {       
        if (_num < m_total_mesure && _num < m_angles_result.Count)
        {
            return m_angles_head_result[_num];
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Call this before any Create method, because they use this value as the number of targets.
    /// </summary>
    public void SetTotalMesure(int _total)
    {
        m_total_mesure = _total;
    }

    public void Quit()
    {
        // The end scene depends on whether GestionPatient reports being on.
        if (GestionPatient.IsOn() == true)
        { 
                SceneManager.LoadScene("VVS Fin de seance GP");
        }
        else
        {
            SceneManager.LoadScene("VVS Fin de seance");
        }
    }

    public void VerticalHorizontal(bool _vertical)
    {
        m_vertical = _vertical;
        // Only m_horizontal is read elsewhere. It adds a 90 degree offset to the tilt and picks
        // the arrow pair.
        m_horizontal = (!_vertical);
    }

    public void StartUpdate()
    {
        m_init = true;
        // This resets the index but does not clear earlier targets or results.
        m_num = -1;
        Next();
    }

    public void End()
    {
        m_end = true;
    }

    public void CreateList(float _angle)
    {
        // m_nbr_mesure caps manual additions at m_total_mesure.
        if (m_nbr_mesure < m_total_mesure)
        {
            m_angle.Add(_angle);
            m_nbr_mesure++;
        }
    }

    public void CreateRandomList()
    {
        // These appends are not capped by m_nbr_mesure and add to any targets already in the list.
        for (int i = 0; i < m_total_mesure; i++)
        {
            m_angle.Add(UnityEngine.Random.Range(-80f, 80f));
            m_nbr_mesure++;
        }
    }

    public void CreateLinearList(float _value)
    {
        for (int i = 0; i < m_total_mesure; i++)
        {
            var value = _value;
            // The first half stays positive and the rest is negated. With 5 targets, i of 3 or
            // more gives +,+,+,-,-.
            if (i * 2>= m_total_mesure)
            {
                value = -value;
            }
            m_angle.Add(value);
            m_nbr_mesure++;
        }
    }

    public void CreateAlternateList(float _value)
    {
        for (int i = 0; i < m_total_mesure; i++)
        {
            var value = _value;
            // Odd indexes are negated, giving +,-,+,- and so on.
            if ((i % 2) != 0)
            {
                value = -value;
            }
            m_angle.Add(value);
            m_nbr_mesure++;
        }
    }

    public void SwitchLeft()
    {
        // Sends the event to the rotation FSM, which handles it on its own side.
        FSM_rot.SendEvent("RotateLeft");
    }

    public void SwitchRight()
    {
        FSM_rot.SendEvent("RotateRight");
    }


}
