/*
 * Tests for the OptoVR mirror-ball scene: they build the scene's objects by hand, inject them into
 * private fields, then drive the scene through key presses, public setters and timed frames. They
 * check the angle snapping, the light count, rotation and reversal, the programmed six-phase
 * sessions, the session time limit with its end scene, and the display that follows the eye. Every
 * PlayMakerFSM made through Fsm writes its events into one shared list in send order, so tests can
 * count events across all machines. Where Frames takes a second argument, the timings asserted
 * here treat it as each frame's time step.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class OptoTests : UnityTest
{
    Transform eye, ball, environment, cube;
    GameObject startButton, stopButton;
    Slider angleSlider;
    readonly List<string> events = new List<string>();

    /// <summary>
    /// Resolves a file one level above the data folder; the Date.txt, Output.json and gp.lock
    /// checks all look there.
    /// </summary>
    static string Beside(string file) { return Application.dataPath + "/../" + file; }
    /// <summary>
    /// Rounds to three decimals so float noise in Euler angles compares equal, e.g. 359.80002
    /// becomes 359.8.
    /// </summary>
    static float Round(float v) { return Mathf.Round(v * 1000f) / 1000f; }

    /// <summary>
    /// Writes private instance fields by reflection. Public fields such as m_angle are set directly
    /// instead, because the flags match only non-public instance fields; a misspelt name makes
    /// GetField return null and the SetValue call throw.
    /// </summary>
    static void Set(object target, params (string name, object value)[] fields)
    {
        foreach (var f in fields) target.GetType().GetField(f.name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, f.value);
    }

    /// <summary>
    /// Every FSM made here reports its sent events to the shared events list, which is why tests
    /// can count ChangeRot across machines.
    /// </summary>
    PlayMakerFSM Fsm(string name)
    {
        var fsm = new GameObject(name).AddComponent<PlayMakerFSM>();
        fsm.EventSent += e => events.Add(e);
        return fsm;
    }

    static Slider NewSlider(float max)
    {
        var slider = new GameObject("Slider").AddComponent<Slider>();
        slider.maxValue = max;
        return slider;
    }

    /// <summary>
    /// Holds the key for one frame and then releases it for one more, so each press advances two
    /// frames and the key is seen as down only once.
    /// </summary>
    static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Frames(1);
        Input.SetKey(key, false);
        Frames(1);
    }

    // The OptoVR scene: the ball on its pivot, its clone and light, the eye, the environment, the UI,
    // the FSMs, the session limit and the GP output handler.
    MirrorBall Ball(float angle)
    {
        // The session limit is set to one second, so the first test can wait it out; End is loaded
        // without gp.lock and End GP with it.
        Player.Scenes = new[] { "Menu", "End", "End GP" };
        Make<SessionDurationLimitBehaviour>("SessionDurationLimitBehaviour", s => { s.DurationInSeconds = 1f; s.EndScene = "End"; s.GpEndScene = "End GP"; });
        Make<CommunicationManagerHandler>("OutputCommunicationManagerHandler");
        eye = new GameObject("Eye").transform;
        eye.position = new Vector3(0, 1.6f, 0);
        ball = new GameObject("Ball").transform;
        ball.SetParent(new GameObject("Pivot").transform);
        environment = new GameObject("Environment").transform;
        cube = new GameObject("Cube").transform;
        // LeftWall moves this child, which is why the cube needs a child named Left.
        new GameObject("Left").transform.SetParent(cube);
        startButton = new GameObject("Start");
        stopButton = new GameObject("Stop");
        angleSlider = NewSlider(360);
        var drop = new GameObject("Angles").AddComponent<Dropdown>();
        // The second option is not a number; the first test pins that choosing it gives an angle
        // of 0.
        drop.AddOptions(new List<string> { "10", "dix" });
        return Make<MirrorBall>("MirrorBall", m =>
        {
            // Writes Date.txt when the ball starts, which the first test checks after pressing
            // Space.
            m.gameObject.AddComponent<RefreshWriteDateFile>();
            m.m_angle = angle;
            m.m_speed_slider = NewSlider(10);
            m.m_opacity_slider = NewSlider(1);
            Set(m, ("m_ball", ball), ("m_ball_clone", new GameObject("Clone").transform), ("m_ball_light", new GameObject("Light").AddComponent<Light>()),
                ("m_light_model", new GameObject("Hole").AddComponent<Light>().gameObject), ("m_cam_eye", eye), ("m_environment", environment),
                ("m_cube_environment", cube), ("m_start_button", startButton), ("m_stop_button", stopButton), ("m_slider_angle", angleSlider),
                ("m_drop_angle", drop), ("m_rot_system", Fsm("Rotation")), ("m_opacity_system", Fsm("Opacity")));
        });
    }

    [Fact]
    public void MirrorBallRunsFromTheKeys()
    {
        var mirror = Ball(7f);
        Frames(1);
        // One frame snaps the angle 7 down to 6, the largest divisor of 360 not above it, and
        // mirrors it on the slider; 422 light children are pinned for that angle.
        Assert.Equal((6f, 6f, 422), (mirror.m_angle, angleSlider.value, ball.childCount));
        var clone = GameObject.Find("Clone").transform;
        Assert.Equal((0.1f, 0.2f, 2.35f), (ball.localScale.x, GameObject.Find("Light").GetComponent<Light>().range, clone.position.y));

        // Taken before the start press, so the wait near the end measures the one-second limit
        // from the start.
        float started = Time.time;
        Press(KeyCode.Space);
        Assert.Equal((false, true, true), (startButton.activeSelf, stopButton.activeSelf, File.Exists(Beside("Date.txt"))));
        Assert.Equal(359.8f, ball.localEulerAngles.y, 3);
        Press(KeyCode.R);
        // R flips the direction to -1 without moving the ball within the press.
        Assert.Equal((-1f, 359.8f), (mirror.m_reverse, Round(ball.localEulerAngles.y)));

        // Five frames of Keypad6 build up a one-degree horizontal offset, which ApplyInitRot then
        // copies onto the ball's x rotation.
        Input.SetKey(KeyCode.Keypad6, true);
        Frames(5);
        Input.SetKey(KeyCode.Keypad6, false);
        mirror.ApplyInitRot();
        Assert.Equal((1f, 1f), (Round(mirror.m_h_rot), Round(mirror.transform.eulerAngles.x)));
        // H toggles the ball between 90 degrees on x and no rotation, whatever offset was applied
        // before.
        Press(KeyCode.H);
        Assert.True(Vector3.Distance(new Vector3(90, 0, 0), mirror.transform.eulerAngles) < 1e-3f);
        Press(KeyCode.H);
        Assert.True(Vector3.Distance(Vector3.zero, mirror.transform.eulerAngles) < 1e-3f);

        mirror.LeftWall(2);
        Assert.Equal(-2f, cube.Find("Left").position.x);
        // Index 0 selects the option "10"; index 1 selects the non-numeric option.
        mirror.Angle(0);
        Assert.Equal(10f, mirror.m_angle);
        mirror.Angle(1);
        Assert.Equal(0f, mirror.m_angle);
        // Enslavment toggles: the first call parents the environment to the eye, the second
        // detaches it.
        mirror.Enslavment();
        Assert.Same(eye, environment.parent);
        mirror.Enslavment();
        Assert.Null(environment.parent);

        // Stopping presses StartDurationTimer again: the limit still counts from the start.
        Press(KeyCode.Space);
        Assert.True(startButton.activeSelf);
        while (Time.time < started + 1.1f) Frames(1);
        Assert.Equal("End", SceneManager.GetActiveScene().name);
        Assert.True(File.Exists(Beside("Output.json")));
    }

    [Fact]
    public void InGpModeTheSessionEndsInTheGpScene()
    {
        // Only the file's presence switches the session into GP mode.
        File.WriteAllText(Beside("gp.lock"), "");
        Ball(30f);
        Frames(1);
        GameObject.Find("SessionDurationLimitBehaviour").GetComponent<SessionDurationLimitBehaviour>().StartDurationTimer();
        // The 55 frames must cover the one-second limit for the GP end scene to load.
        Frames(55);
        Assert.Equal("End GP", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Each angle snaps to the largest divisor of 360 not above it: 25 becomes 24 (360 / 24 = 15)
    /// and 100 becomes 90 (360 / 90 = 4), while 30 stays. The light count is pinned for each.
    /// </summary>
    [Theory]
    [InlineData(30f, 30f, 14)]
    [InlineData(25f, 24f, 57)]
    [InlineData(100f, 90f, 2)]
    public void TheAngleFallsToADivisorOf360(float angle, float divisor, int lights)
    {
        var mirror = Ball(angle);
        Frames(1);
        Assert.Equal((divisor, lights), (mirror.m_angle, ball.childCount));
    }

    /// <summary>
    /// Every per-phase array holds six entries, one per phase, so the setters below always take six
    /// values.
    /// </summary>
    Opto_Planetarium_Programmation Programme(MirrorBall mirror, PlayMakerFSM quit, Text text)
    {
        return Make<Opto_Planetarium_Programmation>("Programme", p =>
        {
            Set(p, ("m_mirror_ball", mirror), ("m_quit", quit), ("m_timeUI", new GameObject("TimeUI")), ("m_time_text", text));
            foreach (string f in new[] { "m_time", "m_reverse_time", "m_speed", "m_rot_horizontal", "m_rot_vertical", "m_opacity" }) Set(p, (f, new float[6]));
            foreach (string f in new[] { "m_state", "m_rotatoire", "m_horizontal" }) Set(p, (f, new bool[6]));
        });
    }

    [Fact]
    public void ProgrammedSessionRunsItsPhasesThenReturnsToMenu()
    {
        var mirror = Ball(30f);
        var quit = Fsm("Quit");
        var text = new GameObject("Time").AddComponent<Text>();
        var programme = Programme(mirror, quit, text);
        // With half-second frames, phase 1 lasts 2 s (four frames) and phase 2 lasts 1 s, which
        // fixes where each assert falls.
        programme.SetTimers(2, 1, 5, 5, 5, 5);
        programme.SetStateNumber(true, true, false, false, false, false);
        programme.SetSpeed(4, 6, 0, 0, 0, 0);
        programme.SetReverseTime(3, 0, 0, 0, 0, 0);
        programme.SetRotatoire(true, false, false, false, false, false);
        mirror.m_start = true;
        Frames(1, 0.5f);
        // The first frame starts phase 1: its timer shows 2.0, its speed is applied, and a
        // rotation event and an opacity event are sent.
        Assert.Equal(("2.0", 4f, true), (text.text, mirror.m_speed, programme.m_rotatoire_current));
        Assert.Equal(new[] { "ChangeRot", "ChangeOpcaity" }, events);
        Frames(3, 0.5f);
        Assert.Equal(4f, mirror.m_speed);
        // The fifth frame (2.5 s) has entered phase 2: a 1.0 timer, speed 6, and reversal and
        // rotatoire both off.
        Frames(1, 0.5f);
        Assert.Equal(("1.0", 6f, false, false), (text.text, mirror.m_speed, mirror.m_reverse_on, programme.m_rotatoire_current));
        Frames(4, 0.5f);
        Assert.Null(quit.LastEvent);
        Frames(1, 0.5f);
        Assert.Equal("Return to Menu", quit.LastEvent);
        Frames(2, 0.5f);
        Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
        // Two events per enabled phase gives four, leaving out the quit machine's own event.
        Assert.Equal(4, events.Count(e => e != "Return to Menu"));
    }

    /// <summary>
    /// Every timer is 1 s and only one phase is enabled, first or last; the frame count to the menu
    /// is pinned for each case, and ChangeRot is sent once, by the enabled phase alone.
    /// </summary>
    [Theory]
    [InlineData(false, 7)]
    [InlineData(true, 8)]
    public void DisabledPhasesPassInAFrame(bool onlyLast, int framesToMenu)
    {
        var mirror = Ball(30f);
        var quit = Fsm("Quit");
        var programme = Programme(mirror, quit, new GameObject("Time").AddComponent<Text>());
        programme.SetTimers(1, 1, 1, 1, 1, 1);
        programme.SetStateNumber(!onlyLast, false, false, false, false, onlyLast);
        mirror.m_start = true;
        Frames(framesToMenu - 1, 0.5f);
        Assert.Null(quit.LastEvent);
        Frames(1, 0.5f);
        Assert.Equal(("Return to Menu", 1), (quit.LastEvent, events.Count(e => e == "ChangeRot")));
    }

    [Theory]
    [InlineData(3f, 5, 1f)]
    [InlineData(3f, 6, -1f)]
    [InlineData(3f, 12, 1f)]
    [InlineData(0f, 12, 1f)]
    public void TheBallReversesEveryReverseTime(float reverse, int frames, float direction)
    {
        var mirror = Ball(30f);
        Frames(1);
        // The first argument is the reverse time. With half-second frames, 5 frames (2.5 s) stay
        // forward, 6 frames (3 s) flip to -1 and 12 frames (6 s) flip back. A reverse time of 0
        // never flips.
        mirror.SetProgrammation(reverse, 5, 0, 0, 0.5f);
        mirror.m_start = true;
        Frames(frames, 0.5f);
        Assert.Equal(direction, mirror.m_reverse);
    }

    [Fact]
    public void DisplayFollowsTheEye()
    {
        var cam = new GameObject("CamEye").transform;
        cam.position = new Vector3(1, 2, 3);
        cam.eulerAngles = new Vector3(10, 20, 0);
        var fsm = Fsm("Mode");
        var button = new GameObject("Button").AddComponent<Text>();
        var lockToEye = Make<Asservissement>("Display", a =>
        {
            Set(a, ("m_CamEye", cam.gameObject));
            a.anchor = new GameObject("Anchor").transform;
            a.FSM = fsm;
            a.buttonText = button;
            a.transform.position = new Vector3(0, 0, 5);
        });
        Frames(1);
        // Before toggling, the display takes the eye's x and y but keeps its own z of 5, because z
        // translation is still off.
        Assert.Equal((new Vector3(1, 2, 5), "Mode asservi"), (lockToEye.transform.position, button.text));
        lockToEye.SetTranslationZ(true);
        lockToEye.SetRotationX(true);
        lockToEye.SetRotationY(true);
        // With z translation and both rotations enabled, toggling makes the display match the
        // eye's position and rotation and sends Asservissement; toggling again sends Stopped. The
        // button text alternates between the two modes.
        lockToEye.ToogleAsservissement();
        Frames(1);
        Assert.Equal((new Vector3(1, 2, 3), "Asservissement", "Mode normal"), (lockToEye.transform.position, fsm.LastEvent, button.text));
        Assert.True(Quaternion.Angle(cam.rotation, lockToEye.transform.rotation) < 1e-3f);
        lockToEye.ToogleAsservissement();
        Frames(1);
        Assert.Equal(("Stopped", "Mode asservi"), (fsm.LastEvent, button.text));
    }
}
