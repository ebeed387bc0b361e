/*
 * Measures how far the head turns from a baseline rotation, per axis and direction, and keeps the
 * largest angle reached in each of six directions. On each frame when measuring is on,
 * CalculDesAngles gives unsigned per-axis angles and CalculDesDirection labels which side each
 * axis is on. The update then raises the maximum that matches the current direction, gated by
 * state. A second set of maxima stores the angle at a button press (scene AmplitudeVR) or when
 * MicInput reports noise at a new maximum. CentrerReset zeroes everything and turns measuring on
 * half a second later with a fresh baseline.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.XR;

public class CalculHeadAmplitude : MonoBehaviour
{
    /// <summary>
    /// _object supplies the tracked device index used to fetch m_device once _controller is active.
    /// The second trio works the same way for another controller.
    /// </summary>
    public GameObject _controller;
    public SteamVR_TrackedObject _object;
    private int m_controllerIndex;
    private SteamVR_Controller.Device m_device;

    public GameObject _controller2;
    public SteamVR_TrackedObject _object2;
    private int m_controllerIndex2;
    private SteamVR_Controller.Device m_device2;

    /// <summary>
    /// Selects the direction being measured: 0 Droite, 1 Gauche, 2 Haut, 3 Bas, 4 Droite2, 5
    /// Gauche2. A maximum rises only when state matches its direction, or, outside AmplitudeVR,
    /// when MicEnable is false.
    /// </summary>
    public int state;

    /// <summary>
    /// Baseline rotation and its Euler angles, set in Start, CentrerReset and Wait. The angle and
    /// direction calculations compare against BaseVectorEuler.
    /// </summary>
    public Quaternion BaseVector;
    public Vector3 BaseVectorEuler;
    /// <summary>
    /// Holds the last head rotation read. CalculDesDirection overwrites two of its components with
    /// baseline values while it works, so between calls it is not the raw rotation.
    /// </summary>
    public Quaternion RotationHead;
    public Vector3 RotationHeadEuler;

    // Amplitude Meubles
    public float AmplitudeHautMax;
    public float AmplitudeBasMax;
    public float AmplitudeDroiteMax;
    public float AmplitudeGaucheMax;
    public float AmplitudeRotationDroiteMax;
    public float AmplitudeRotationGaucheMax;
    //____________________

    public string SensX;
    public string SensY;
    public string SensZ;

    /// <summary>
    /// Unsigned angle in degrees, from 0 to 180, between the current and baseline rotation about
    /// each single axis.
    /// </summary>
    public float AngleX;
    public float AngleY;
    public float AngleZ;

    // Amplitude Voix
    public float AmplitudeMicHautMax;
    public float AmplitudeMicBasMax;
    public float AmplitudeMicDroiteMax;
    public float AmplitudeMicGaucheMax;
    public float AmplitudeMicRotationDroiteMax;
    public float AmplitudeMicRotationGaucheMax;
    //________________

    public bool MicEnable = true;

    /// <summary>
    /// Blocks measuring on each frame. Start, CentrerReset and Valider set it, and only Wait clears
    /// it.
    /// </summary>
    public bool StopCalcul;
    public bool FirstCalcul;
    public bool FirstCentre;

    /// <summary>
    /// The initial baseline keeps the pitch, unlike the one CentrerReset and Wait set with pitch
    /// zero. Measuring stays off until a reset's wait completes.
    /// </summary>
    void Start()
    {
        this.BaseVector = this.transform.rotation;
        this.BaseVectorEuler = this.transform.rotation.eulerAngles;

        this.StopCalcul = true;
    }

    // Update is called once per frame
    void Update()
    {

        // GetKey is true on every frame that C is held, so each frame restarts the reset and its
        // wait. Measuring resumes 0.5 s after C is released.
        if (Input.GetKey(KeyCode.C) || Input.GetKeyDown("joystick button 7"))
        {
            this.CentrerReset();
        }

        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.JoystickButton0))
        {
            if (FirstCentre)
            {
            }
        }

        // Scene AmplitudeVR uses the button-confirmed mode, and every other scene uses the
        // noise-driven mode.
        if (!StopCalcul)
        {
            if (SceneManager.GetActiveScene().name == "AmplitudeVR")
            {
                ActualisationAmplitude();
            }
            else
            {
                ActualisationAmplitude2();
            }

        }
    }

    /// <summary>
    /// Button mode: maxima rise continuously for the direction that matches state, while the Mic
    /// values take the angle at the moment of a press.
    /// </summary>
    void ActualisationAmplitude()
    {
        // Each device handle is fetched once, the first time its controller is active in the
        // hierarchy. Until then, presses on it are ignored.
        if (m_device == null && _controller.activeInHierarchy)
        {
            m_controllerIndex = (int)_object.index;
            m_device = SteamVR_Controller.Input(m_controllerIndex);
        }

        if (m_device2 == null && _controller2.activeInHierarchy)
        {
            m_controllerIndex2 = (int)_object2.index;
            m_device2 = SteamVR_Controller.Input(m_controllerIndex2);
        }

        CalculDesAngles();
        CalculDesDirection();


        // A press (joystick button 0 or either touchpad) stores the current angle as the Mic value
        // only if the angle exceeds 4° and state matches. A later press replaces it, even with a
        // smaller angle.
        if (SensZ == "Gauche2")
        {
            if (Input.GetKeyDown(KeyCode.JoystickButton0) || (m_device != null && m_device.GetPressDown(SteamVR_Controller.ButtonMask.Touchpad)) || (m_device2 != null && m_device2.GetPressDown(SteamVR_Controller.ButtonMask.Touchpad)))
            {
                if (AngleZ > 4.0f && state == 5)
                {
                    this.AmplitudeMicRotationGaucheMax = AngleZ;
                    MicInput.ReStart();
                }
            }
        }
        else if (SensZ == "Droite2")
        {
            if (Input.GetKeyDown(KeyCode.JoystickButton0) || (m_device != null && m_device.GetPressDown(SteamVR_Controller.ButtonMask.Touchpad)) || (m_device2 != null && m_device2.GetPressDown(SteamVR_Controller.ButtonMask.Touchpad)))
            {
                if (AngleZ > 4.0f && state == 4)
                {
                    this.AmplitudeMicRotationDroiteMax = AngleZ;
                    MicInput.ReStart();
                }
            }
        }

        //AMPLITUDE ROTATION
        if (AngleZ > this.AmplitudeRotationDroiteMax || AngleZ > this.AmplitudeRotationGaucheMax)
        {
            // The outer test only filters, and these inner tests pick the one maximum for the
            // current direction and state. For example, state 4, SensZ Droite2, AngleZ 12 and a
            // previous AmplitudeRotationDroiteMax of 9 give a new maximum of 12.
            if (SensZ == "Gauche2" && state == 5 && AngleZ > this.AmplitudeRotationGaucheMax)
            {
                this.AmplitudeRotationGaucheMax = AngleZ;
            }
            if (SensZ == "Droite2" && state == 4 && AngleZ > this.AmplitudeRotationDroiteMax)
            {
                this.AmplitudeRotationDroiteMax = AngleZ;
            }
        }
        //AMPLITUDE DROITE GAUCHE
        if (SensY == "Droite")
        {
            if (Input.GetKeyDown(KeyCode.JoystickButton0) || (m_device != null && m_device.GetPressDown(SteamVR_Controller.ButtonMask.Touchpad)) || (m_device2 != null && m_device2.GetPressDown(SteamVR_Controller.ButtonMask.Touchpad)))
            {
                if (AngleY > 4.0f && state == 0)
                {
                    this.AmplitudeMicDroiteMax = AngleY;
                    MicInput.ReStart();
                }
            }
        }
        else if (SensY == "Gauche")
        {
            if (Input.GetKeyDown(KeyCode.JoystickButton0) || (m_device != null && m_device.GetPressDown(SteamVR_Controller.ButtonMask.Touchpad)) || (m_device2 != null && m_device2.GetPressDown(SteamVR_Controller.ButtonMask.Touchpad)))
            {
                if (AngleY > 4.0f && state == 1)
                {
                    this.AmplitudeMicGaucheMax = AngleY;
                    MicInput.ReStart();
                }
            }
        }
        // Same maximum rule for yaw, with state 0 for Droite and 1 for Gauche.
        if (AngleY > this.AmplitudeDroiteMax || AngleY > this.AmplitudeGaucheMax)
        {
            if (SensY == "Droite" && state == 0 && AngleY > this.AmplitudeDroiteMax)
            {
                this.AmplitudeDroiteMax = AngleY;
            }
            if (SensY == "Gauche" && state == 1 && AngleY > this.AmplitudeGaucheMax)
            {
                this.AmplitudeGaucheMax = AngleY;
            }
        }
        //FIN


        //AMPLITUDE HAUT BAS
        if (SensX == "Bas")
        {
            if (Input.GetKeyDown(KeyCode.JoystickButton0) || (m_device != null && m_device.GetPressDown(SteamVR_Controller.ButtonMask.Touchpad)) || (m_device2 != null && m_device2.GetPressDown(SteamVR_Controller.ButtonMask.Touchpad)))
            {
                if (AngleX > 4.0f && state == 3)
                {
                    this.AmplitudeMicBasMax = AngleX;
                    MicInput.ReStart();
                }
            }
        }
        else if (SensX == "Haut")
        {
            if (Input.GetKeyDown(KeyCode.JoystickButton0) || (m_device != null && m_device.GetPressDown(SteamVR_Controller.ButtonMask.Touchpad)) || (m_device2 != null && m_device2.GetPressDown(SteamVR_Controller.ButtonMask.Touchpad)))
            {
                if (AngleX > 4.0f && state == 2)
                {
                    this.AmplitudeMicHautMax = AngleX;
                    MicInput.ReStart();
                }
            }
        }
        // Same maximum rule for pitch, with state 2 for Haut and 3 for Bas.
        if (AngleX > this.AmplitudeHautMax || AngleX > this.AmplitudeBasMax)
        {
            if (SensX == "Bas" && state == 3 && AngleX > this.AmplitudeBasMax)
            {
                this.AmplitudeBasMax = AngleX;
            }
            if (SensX == "Haut" && state == 2 && AngleX > this.AmplitudeHautMax)
            {
                this.AmplitudeHautMax = AngleX;
            }
        }
        //FIN

    }

    /// <summary>
    /// Noise mode: a maximum rises when the direction matches and either MicEnable is off or state
    /// matches. If MicInput.noise is set at that moment, the Mic value takes the same angle and the
    /// microphone is restarted.
    /// </summary>
    void ActualisationAmplitude2()
    {
        CalculDesAngles();
        CalculDesDirection();

        //AMPLITUDE ROTATION
        if (AngleZ > this.AmplitudeRotationDroiteMax || AngleZ > this.AmplitudeRotationGaucheMax)
        {
            if (SensZ == "Gauche2")
            {

                if (!MicEnable || state == 5)
                {
                    if (AngleZ > this.AmplitudeRotationGaucheMax)
                    {
                        this.AmplitudeRotationGaucheMax = AngleZ;

                        // For example, AngleZ rising from 20 to 22 while noise is set stores 22 in
                        // both maxima. Noise counts only on a frame that sets a new maximum.
                        if (MicInput.noise)
                        {
                            this.AmplitudeMicRotationGaucheMax = AngleZ;
                            MicInput.ReStart();
                        }
                    }
                }
            }
            if (SensZ == "Droite2")
            {
                if (!MicEnable || state == 4)
                {
                    if (AngleZ > this.AmplitudeRotationDroiteMax)
                    {
                        this.AmplitudeRotationDroiteMax = AngleZ;
                        if (MicInput.noise)
                        {
                            this.AmplitudeMicRotationDroiteMax = AngleZ;
                            MicInput.ReStart();
                        }
                    }
                }
            }
        }
        //AMPLITUDE DROITE GAUCHE
        if (AngleY > this.AmplitudeDroiteMax || AngleY > this.AmplitudeGaucheMax)
        {
            if (SensY == "Droite")
            {
                if (!MicEnable || state == 0)
                {
                    if (AngleY > this.AmplitudeDroiteMax)
                    {
                        this.AmplitudeDroiteMax = AngleY;
                        if (MicInput.noise)
                        {
                            this.AmplitudeMicDroiteMax = AngleY;
                            MicInput.ReStart();
                        }
                    }
                }
            }
            if (SensY == "Gauche")
            {
                if (!MicEnable || state == 1)
                {
                    if (AngleY > this.AmplitudeGaucheMax)
                    {
                        this.AmplitudeGaucheMax = AngleY;
                        if (MicInput.noise)
                        {
                            this.AmplitudeMicGaucheMax = AngleY;
                            MicInput.ReStart();
                        }
                    }
                }
            }
        }
        //FIN


        //AMPLITUDE HAUT BAS
        if (AngleX > this.AmplitudeHautMax || AngleX > this.AmplitudeBasMax)
        {
            if (SensX == "Bas")
            {
                if (!MicEnable || state == 3)
                {
                    if (AngleX > this.AmplitudeBasMax)
                    {
                        this.AmplitudeBasMax = AngleX;
                        if (MicInput.noise)
                        {
                            this.AmplitudeMicBasMax = AngleX;
                            MicInput.ReStart();
                        }
                    }
                }
            }
            if (SensX == "Haut")
            {
                if (!MicEnable || state == 2)
                {
                    if (AngleX > this.AmplitudeHautMax)
                    {
                        this.AmplitudeHautMax = AngleX;
                        if (MicInput.noise)
                        {
                            this.AmplitudeMicHautMax = AngleX;
                            MicInput.ReStart();
                        }
                    }
                }
            }
        }
        //FIN
    }


    /// <summary>
    /// Turns each Euler component into a single-axis rotation and takes Quaternion.Angle, which
    /// handles wrap-around. For example, baseline yaw 350 and head yaw 20 give an AngleY of 30, not
    /// 330.
    /// </summary>
    public void CalculDesAngles()
    {
        this.RotationHeadEuler = this.transform.rotation.eulerAngles;
        Quaternion RotationHeadEulerTemp = Quaternion.Euler(RotationHeadEuler.x, 0, 0);
        Quaternion BaseVectorEulerTemp = Quaternion.Euler(BaseVectorEuler.x, 0, 0);
        this.AngleX = Quaternion.Angle(RotationHeadEulerTemp, BaseVectorEulerTemp);

        RotationHeadEulerTemp = Quaternion.Euler(0, RotationHeadEuler.y, 0);
        BaseVectorEulerTemp = Quaternion.Euler(0, BaseVectorEuler.y, 0);
        this.AngleY = Quaternion.Angle(RotationHeadEulerTemp, BaseVectorEulerTemp);

        RotationHeadEulerTemp = Quaternion.Euler(0, 0, RotationHeadEuler.z);
        BaseVectorEulerTemp = Quaternion.Euler(0, 0, BaseVectorEuler.z);
        this.AngleZ = Quaternion.Angle(RotationHeadEulerTemp, BaseVectorEulerTemp);
    }

    /// <summary>
    /// Labels each axis by comparing the current Euler component with the baseline on the 0 to 360
    /// circle. A value exactly equal to the baseline, to the baseline ± 180, or to 0 matches no
    /// branch and keeps the previous label.
    /// </summary>
    public void CalculDesDirection()
    {
        this.RotationHeadEuler = this.transform.rotation.eulerAngles;
        RotationHeadEuler.y = BaseVectorEuler.y;
        RotationHeadEuler.z = BaseVectorEuler.z;
        // For example, with a baseline pitch of 0 (as after a reset), a head pitch of 10 is Bas
        // and 350 is Haut. A baseline of exactly 180 enters neither block.
        if (BaseVectorEuler.x < 180)
        {
            if (RotationHeadEuler.x > BaseVectorEuler.x && RotationHeadEuler.x < BaseVectorEuler.x + 180)
            {
                this.SensX = "Bas";
            }
            if ((RotationHeadEuler.x > BaseVectorEuler.x + 180 && RotationHeadEuler.x < 360) || (RotationHeadEuler.x < BaseVectorEuler.x && RotationHeadEuler.x > 0))
            {
                this.SensX = "Haut";
            }
        }
        if (BaseVectorEuler.x > 180)
        {
            if (RotationHeadEuler.x < BaseVectorEuler.x && RotationHeadEuler.x > BaseVectorEuler.x - 180)
            {
                this.SensX = "Haut";
            }
            if ((RotationHeadEuler.x < BaseVectorEuler.x - 180 && RotationHeadEuler.x > 0) || (RotationHeadEuler.x > BaseVectorEuler.x && RotationHeadEuler.x < 360))
            {
                this.SensX = "Bas";
            }
        }

        this.RotationHeadEuler = this.transform.rotation.eulerAngles;
        RotationHeadEuler.x = BaseVectorEuler.x;
        RotationHeadEuler.z = BaseVectorEuler.z;
        // The yaw side is chosen from the current yaw alone: Gauche above 180 and Droite below it.
        // Exactly 180 keeps the previous label.
        if (RotationHeadEuler.y > 180)
        {
            this.SensY = "Gauche";
        }
        else if (RotationHeadEuler.y < 180)
        {
            this.SensY = "Droite";
        }
        if (BaseVectorEuler.y < 180)
        {

        }
        if (BaseVectorEuler.y > 180)
        {

        }
        this.RotationHeadEuler = this.transform.rotation.eulerAngles;
        RotationHeadEuler.x = BaseVectorEuler.x;
        RotationHeadEuler.y = BaseVectorEuler.y;
        // Roll uses the same split as pitch, with Gauche2 on the side from the baseline to the
        // baseline + 180 and Droite2 on the opposite side.
        if (BaseVectorEuler.z < 180)
        {
            if (RotationHeadEuler.z > BaseVectorEuler.z && RotationHeadEuler.z < BaseVectorEuler.z + 180)
            {
                this.SensZ = "Gauche2";
            }
            if ((RotationHeadEuler.z > BaseVectorEuler.z + 180 && RotationHeadEuler.z < 360) || (RotationHeadEuler.z < BaseVectorEuler.z && RotationHeadEuler.z > 0))
            {
                this.SensZ = "Droite2";
            }
        }
        if (BaseVectorEuler.z > 180)
        {
            if (RotationHeadEuler.z < BaseVectorEuler.z && RotationHeadEuler.z > BaseVectorEuler.z - 180)
            {
                this.SensZ = "Droite2";
            }
            if ((RotationHeadEuler.z < BaseVectorEuler.z - 180 && RotationHeadEuler.z > 0) || (RotationHeadEuler.z > BaseVectorEuler.z && RotationHeadEuler.z < 360))
            {
                this.SensZ = "Gauche2";
            }
        }
    }

    /// <summary>
    /// Recenters tracking, takes a provisional baseline with pitch zeroed, then zeroes all angles,
    /// labels and maxima.
    /// </summary>
    public void CentrerReset()
    {
        this.StopCalcul = true;

        InputTracking.Recenter();

        Vector3 temp = new Vector3();
        temp = this.transform.rotation.eulerAngles;
        temp.x = 0;
        BaseVector = Quaternion.Euler(temp.x, temp.y, temp.z);
        this.BaseVectorEuler = temp;

        // This pass runs before the zeroing below, so its stored values are discarded, though any
        // MicInput.ReStart it triggers still happens.
        if (SceneManager.GetActiveScene().name == "AmplitudeVR")
        {
            ActualisationAmplitude();
        }
        else
        {
            ActualisationAmplitude2();
        }

        //RESET

        this.AngleX = 0;
        this.AngleY = 0;
        this.AngleZ = 0;

        this.SensX = null;
        this.SensY = null;
        this.SensZ = null;

        this.AmplitudeHautMax = 0;
        this.AmplitudeBasMax = 0;
        this.AmplitudeDroiteMax = 0;
        this.AmplitudeGaucheMax = 0;
        this.AmplitudeRotationDroiteMax = 0;
        this.AmplitudeRotationGaucheMax = 0;

        this.AmplitudeMicHautMax = 0;
        this.AmplitudeMicBasMax = 0;
        this.AmplitudeMicDroiteMax = 0;
        this.AmplitudeMicGaucheMax = 0;
        this.AmplitudeMicRotationDroiteMax = 0;
        this.AmplitudeMicRotationGaucheMax = 0;
        
        this.FirstCentre = true;

        // Measuring resumes only after the delayed baseline capture; an earlier wait is dropped.
        StopCoroutine("Wait");
        StartCoroutine("Wait");
    }

    /// <summary>
    /// Stops measuring and keeps the current maxima. Measuring restarts only through CentrerReset.
    /// </summary>
    public void Valider()
    {
        this.StopCalcul = true;

        this.FirstCalcul = true;
    }

    /// <summary>
    /// After 0.5 s, takes the baseline again from the rotation at that moment, with pitch zeroed,
    /// and turns measuring back on.
    /// </summary>
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.5f);
        
        Vector3 eulerTemp = transform.rotation.eulerAngles;
        eulerTemp.x = 0;
        BaseVector = Quaternion.Euler(eulerTemp.x, eulerTemp.y, eulerTemp.z);
        BaseVectorEuler = eulerTemp;

        this.StopCalcul = false;
    }

}
