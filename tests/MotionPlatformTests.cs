/*
 * Checks the motion platform package: the serial frames a P5MP controller writes, read as hex at
 * the device end of COM<port>; the positions the ForceSeat seat hands to ForceSeatMI, taken from
 * its Sent record; how the manager picks the active controller; and the UI and helper components
 * that read or drive a controller. Controllers are built with SeatAlone or P5 and registered
 * through Manager in slots 0 to 2: the seat in slot 0, the P5MP in slot 2. Seat also makes slot 0
 * current. Each test sets inputs, steps frames and compares what was sent.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using I2.Loc;
using LorreNix.MotionPlatformPackage;
using LorreNix.MotionPlatformPackage.Prosimu_P5MP;
using MotionSystems;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;
using Object = UnityEngine.Object;

public class MotionPlatformTests : UnityTest
{
    static T Add<T>(string name = "X") where T : Component { return new GameObject(name).AddComponent<T>(); }
    /// <summary>
    /// Upper-case byte pairs separated by spaces, the form the expected frames use.
    /// </summary>
    static string Hex(byte[] bytes) { return BitConverter.ToString(bytes).Replace("-", " "); }
    /// <summary>
    /// Pitch, roll and heave of the last position in ForceSeatMI.Sent.
    /// </summary>
    static (int, int, int) Sent() { var p = ForceSeatMI.Sent.Last(); return (p.pitch, p.roll, p.heave); }

    // The P5MP platform at the device end of COM<port>: the 12-byte frames it receives, as hex.
    sealed class Platform : IDisposable
    {
        readonly PtyPeer peer;
        public Platform(int port) { peer = new PtyPeer("COM" + port); }
        /// <summary>
        /// Reads exactly one 12-byte frame.
        /// </summary>
        public string Next() { return Hex(peer.Read(12)); }
        public string[] Next(int count)
        {
            byte[] b = peer.Read(12 * count);
            // Splits the bytes into whole 12-byte frames; a shorter remainder would be dropped.
            return Enumerable.Range(0, b.Length / 12).Select(i => Hex(b.Skip(12 * i).Take(12).ToArray())).ToArray();
        }
        public void Dispose() { peer.Dispose(); }
    }

    class StartProbe : MonoBehaviour
    {
        public Func<bool> check;
        public bool result;
        /// <summary>
        /// Records check as it stood during the Start calls of the first frame.
        /// </summary>
        void Start() { result = check(); }
    }

    static MotionPlatform_Controller SeatAlone(string name = "Seat")
    {
        return Make<MotionPlatform_Controller>(name, c =>
        {
            c.plateformSettings = c.gameObject.AddComponent<PS_2RM_150_Settings>();
            c.plateformFactors = c.gameObject.AddComponent<MotionPlatform_Factors>();
            c.plateformFlexibleMode = c.gameObject.AddComponent<MotionPlatform_FlexibleMode>();
        });
    }

    static MotionPlatform_Manager Manager(params MotionVR_BaseController[] controllers)
    {
        return Make<MotionPlatform_Manager>("Manager", m => m.controller_MotionVR = controllers);
    }

    // The ForceSeat seat in slot 0 (settings 20 / 26 / 1, factors 1), made current.
    static MotionPlatform_Controller Seat()
    {
        var seat = SeatAlone();
        // Slot 0 holds the seat; slots 1 and 2 are empty.
        Manager(seat, null, null);
        MotionPlatform_Manager.SetCurrentController(MotionPlatform_Manager.PlatformType.MotionSystem_PS_2RM_150);
        return seat;
    }

    static P5MP_Controller P5(int port, int powerCap = 100)
    {
        return Make<P5MP_Controller>("P5MP", c =>
        {
            (c.COMPort, c.PowerCap) = (port, powerCap);
            c.specialPlateformSettings = c.gameObject.AddComponent<P5MP_Settings>();
            c.plateformFactors = c.gameObject.AddComponent<P5MP_Factors>();
        });
    }

    [Fact]
    public void P5mpSendsFramesHoldsOnStopCentresReopensWithItsCapAndParks()
    {
        using (var platform = new Platform(41))
        {
            // Port 41 with a power cap of 50.
            var p5 = P5(41, 50);
            Manager(null, null, p5);
            p5.StartUsingCustomModifiers(new Vector2(0.5f, 0f));
            Frames(1);
            // Opening sends one frame of its own before the first position frame.
            Assert.Equal("AA 01 04 FF FF 00 00 00 00 00 55 00", platform.Next());
            Assert.Equal("AA 02 43 45 43 45 BC BA BC BA 55 00", platform.Next());
            p5.StartUsingCustomModifiers(new Vector2(0f, 1f));
            Frames(1);
            Assert.Equal("AA 02 06 66 F9 99 F9 99 06 66 55 00", platform.Next());
            p5.StartUsingCustomModifiers(Vector2.zero, 0.5f);
            Frames(1);
            Assert.Equal("AA 02 BF FF BF FF BF FF BF FF 55 00", platform.Next());
            p5.plateformFactors.factor_Front = 0.5f;
            p5.StartUsingCustomModifiers(new Vector2(0.8f, 0f));
            Frames(1);
            const string held = "AA 02 4F 6C 4F 6C B0 93 B0 93 55 00";
            Assert.Equal(held, platform.Next());
            // factor_Front 0.5 halves the pitch of 0.8 to 0.4, and the frame is built from that.
            Assert.Equal(0.4f, p5.GetCurrentModifiers().pitch, 5);

            // During an emergency stop, new input and factor changes are ignored and the held
            // frame is resent each frame.
            p5.SetEmergencyStop(true);
            p5.StartUsingCustomModifiers(new Vector2(0f, 1f));
            p5.plateformFactors.factor_Front = 1f;
            Frames(2);
            Assert.Equal(new[] { held, held }, platform.Next(2));

            p5.SetEmergencyStop(false);
            // Centring takes about 52 frames and ends on the centred frame.
            p5.CenterIt();
            Frames(55);
            string[] centring = platform.Next(52);
            Assert.Equal("AA 02 80 00 80 00 80 00 80 00 55 00", centring.Last());

            Input.SetKey(KeyCode.KeypadEnter, true);
            Frames(1);
            // KeypadEnter sends a frame of the same kind as the opening one; destroying the
            // controller sends one last frame.
            Assert.Equal("AA 01 04 7F FF 00 00 00 00 00 55 00", platform.Next());
            Object.Destroy(p5.gameObject);
            Frames(1);
            Assert.Equal("AA 02 06 66 06 66 06 66 06 66 55 00", platform.Next());
        }
    }

    [Fact]
    public void P5mpOnAMissingPortLogsTheMistakeAndSendsNothing()
    {
        // No pseudo-terminal is created for COM49.
        var p5 = P5(49);
        Manager(null, null, p5);
        Frames(2);
        Object.Destroy(p5.gameObject);
        Frames(1);
        // The failure is logged as one error and one warning, with no exception and no attempt to
        // send.
        Assert.Contains(Log, l => l.StartsWith("Error: ") && l.Contains("Unable to establish communication with the platform : "));
        Assert.Contains("Warning: Can't find Platform", Log);
        Assert.DoesNotContain(Log, l => l.StartsWith("Exception") || l.Contains("Can't send message"));
    }

    [Fact]
    public void SeatBeginsMotionControlAndSendsCustomTrackedAndUserPositions()
    {
        var seat = Seat();
        seat.StartUsingCustomModifiers(new Vector2(0.5f, -0.25f));
        Frames(1);
        var first = ForceSeatMI.Sent[0];
        Assert.True(ForceSeatMI.InMotionControl);
        // The first position carries the size of the logical structure, mask 6 and state 0.
        Assert.Equal((Marshal.SizeOf(typeof(FSMI_TopTablePositionLogical)), 6u, 0), (first.structSize, first.mask, first.state));
        // 0.5 × 32767 = 16383.5 and −0.25 × 32767 = −8191.75, both truncated toward zero.
        Assert.Equal((16383, -8191, 0), Sent());

        seat.StopUsingCustomModifiers();
        Frames(1);
        Assert.Equal((0, 0, 0), Sent());
        // With no custom values, the seat follows the Target's rotation; 10° of pitch lands
        // between 25 195 and 25 215.
        Make<MotionPlatform_Target>("Head").transform.rotation = Quaternion.Euler(10f, 0f, 0f);
        Frames(1);
        Assert.InRange(Sent().Item1, 25195, 25215);

        seat.SetControllerByUser(true);
        Input.SetAxis("Vertical", 1f);
        Frames(1);
        // User control with Vertical at 1 sends the full 32767.
        Assert.Equal(32767, Sent().Item1);
        seat.SetEmergencyStop(true);
        Input.SetAxis("Vertical", -1f);
        Frames(2);
        // Under an emergency stop the last value is held even though the input has reversed.
        Assert.Equal(32767, Sent().Item1);
        Object.Destroy(seat.gameObject);
        Frames(1);
        // Destroying the seat ends motion control.
        Assert.False(ForceSeatMI.InMotionControl);
    }

    [Fact]
    public void InactiveSeatIsHeldAtNeutral()
    {
        var seat = SeatAlone();
        Manager(seat, null, null).activeOnStart = false;
        MotionPlatform_Manager.SetCurrentController(MotionPlatform_Manager.PlatformType.MotionSystem_PS_2RM_150);
        seat.StartUsingCustomModifiers(Vector2.one);
        Frames(1);
        // An inactive platform sends neutral values whatever the input, and warns.
        Assert.Equal((0, 0, 0), Sent());
        Assert.Contains("Warning: Inactive Platform", Log);
    }

    [Fact]
    public void ManagerPicksTheActiveControllerStaysSingleAndTracksTheTarget()
    {
        var seat = SeatAlone();
        var p5 = P5(48);
        var manager = Manager(seat, null, p5);
        // With slots 0 and 2 filled, the P5MP is active by default until slot 0 is chosen.
        Assert.Same(p5, MotionPlatform_Manager.GetActiveController());
        manager.SetCurrentController(0);
        Assert.Same(seat, MotionPlatform_Manager.GetActiveController());
        var second = Make<MotionPlatform_Manager>("Manager 2");
        var target = Make<MotionPlatform_Target>("Target");
        Frames(1);
        // The second manager removes itself, and a Target that appears becomes the tracked object.
        Assert.True(second == null);
        Assert.Same(manager, MotionPlatform_Manager.instance);
        Assert.Same(target.transform, manager.trackedObject);
    }

    [Fact]
    public void ManagerWithoutAP5mpSlotHasNoDefaultController()
    {
        var seat = SeatAlone();
        Manager(seat);
        // With no slot 2 there is no default, and choosing P5MP keeps the result null without
        // throwing.
        Assert.Null(MotionPlatform_Manager.GetActiveController());
        MotionPlatform_Manager.SetCurrentController(MotionPlatform_Manager.PlatformType.Prosimu_P5MP);
        Frames(1);
        Assert.Null(MotionPlatform_Manager.GetActiveController());
        Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
        MotionPlatform_Manager.SetCurrentController(MotionPlatform_Manager.PlatformType.MotionSystem_PS_2RM_150);
        Assert.Same(seat, MotionPlatform_Manager.GetActiveController());
    }

    // A restore cut short in its ramp by a stop, a park or a centring leaves the factors as saved.
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void CuttingARestoreShortKeepsTheFactors(int cut)
    {
        var seat = Seat();
        seat.plateformFactors.factor_Front = 0.5f;
        seat.CenterIt();
        Frames(55);
        seat.RestoreIt();
        Frames(10);
        // After ten frames of RestoreIt, factor_Front is partway back toward its saved 0.5.
        Assert.InRange(seat.plateformFactors.factor_Front, 0.05f, 0.45f);
        if (cut == 0) seat.SetEmergencyStop(true); else if (cut == 1) seat.ParkIt(); else seat.CenterIt();
        Frames(2);
        // Whichever interruption is used, the saved 0.5 must be put back.
        Assert.Equal(0.5f, seat.plateformFactors.factor_Front);
    }

    [Fact]
    public void AxisFeedBackWithoutALineMovesItsCursor()
    {
        Seat().StartUsingCustomModifiers(new Vector2(0.8f, 0f));
        var cursor2D = Add<RectTransform>();
        Make<MotionPlatform_AxisFeedBack>("Axes", a => a.cursor2D = cursor2D);
        Frames(2);
        // Pitch 0.8 with full factors puts the cursor at y = 0.5 + 0.8 / 2 = 0.9.
        Assert.Equal(0.9f, cursor2D.anchorMin.y, 4);
        Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void LogicalDistanceIsEachActuatorsDifference()
    {
        var a = new Prosimu_P5MP_LogicalValues { logicalValue = new[] { 1000, 500, 65535, 7 } };
        var b = new Prosimu_P5MP_LogicalValues { logicalValue = new[] { 400, 900, 0, 7 } };
        // Each actuator's absolute difference: |1000 − 400| = 600, |500 − 900| = 400, |65535 − 0|
        // = 65535, 7 − 7 = 0; the subtraction form gives the same.
        Assert.Equal(new[] { 600, 400, 65535, 0 }, Prosimu_P5MP_LogicalValues.Distance(a, b).logicalValue);
        Assert.Equal(new[] { 600, 400, 65535, 0 }, Prosimu_P5MP_LogicalValues.Distance(b - a).logicalValue);
    }

    [Fact]
    public void EmergencyButtonsStopEveryControllerAndSwapStopForResume()
    {
        var seat = SeatAlone();
        var other = SeatAlone("Other");
        Manager(seat, null, other);
        GameObject stop = new GameObject("Stop"), resume = new GameObject("Resume"), panel = new GameObject("Panel");
        var buttons = Make<EmergencyStopButtons>("Buttons", b => (b.Button_EmergencyStop, b.Button_Resume, b.Panel_EmergencyStop) = (new[] { stop }, new[] { resume }, panel));
        var probe = Make<StartProbe>("Probe", p => p.check = () => !stop.activeSelf && !resume.activeSelf && !panel.activeSelf);
        Frames(1);
        // At the first Start all three are inactive; after the first frame only the stop button
        // shows.
        Assert.True(probe.result);
        Assert.Equal((true, false, false), (stop.activeSelf, resume.activeSelf, panel.activeSelf));

        // Return stops every controller registered with the manager, not just the active one.
        Input.SetKey(KeyCode.Return, true);
        Frames(1);
        Assert.True(seat.isEmergencyStop() && other.isEmergencyStop());
        Assert.Equal((false, true, true), (stop.activeSelf, resume.activeSelf, panel.activeSelf));
        buttons.SetEmergencyStop(false);
        Frames(1);
        Assert.False(seat.isEmergencyStop() || other.isEmergencyStop());
        Assert.Equal((true, false, false), (stop.activeSelf, resume.activeSelf, panel.activeSelf));
    }

    [Fact]
    public void CalibrationScreenSetsFactorsShowsTheSeatAndCentresIt()
    {
        var seat = Seat();
        Slider front = Add<Slider>("Front");
        Text percent = Add<Text>(), maxAngle = Add<Text>();
        var ui = Make<PS_2RM_150_UIManager>("Calibration", u => (u.Slider_Front, u.Value_Front, u.Text_MaxAngleFront) = (front, percent, maxAngle));
        var cursor2D = Add<RectTransform>();
        var feedback = Make<MotionPlatform_AxisFeedBack>("Axes", a => (a.cursor2D, a.cursor1D, a.lineRenderer) = (cursor2D, Add<Slider>(), Add<UILineRenderer>()));
        var model = Make<MotionPlatform_Visualisation>("Model", v => (v.Base, v.Piston, v.Platform) = (Add<Transform>(), Add<Transform>(), Add<Transform>()));
        Frames(1);
        // The slider starts at factor 1.
        Assert.Equal(1f, front.normalizedValue);
        front.normalizedValue = 0.5f;
        seat.StartUsingCustomModifiers(new Vector2(0.8f, 0f), 0.5f);
        Frames(2);
        // Front at 0.5 is shown as 50% and as a maximum angle of 0.5 × 13° = 6.5°.
        Assert.Equal((0.5f, "50%", "/ 6.5°"), (seat.plateformFactors.factor_Front, percent.text, maxAngle.text));
        // Scaled pitch 0.4 gives cursor y = 0.5 + 0.4 / 2 = 0.7.
        Assert.Equal(new Vector2(0.5f, 0.7f), cursor2D.anchorMin);
        Assert.Equal(0.75f, feedback.cursor1D.normalizedValue, 4);
        // Up 0.5 gives 0.75 on the 1D cursor; the model tilts 0.4 × 26 / 2 = 5.2° and rises to
        // Lerp(0.2, 0.8, 0.75) = 0.65.
        Assert.Equal(0.4f * 26f / 2f, model.Platform.localEulerAngles.x, 3);
        Assert.Equal(Mathf.Lerp(0.2f, 0.8f, 0.75f), model.Platform.localPosition.y, 4);

        ui.CenterIt(true);
        Frames(55);
        // After 55 frames the centring is done and everything sent is zero.
        Assert.Equal((0, 0, 0), Sent());
        Assert.False(seat.IsMovedByCoroutine());

        var sliders = Enumerable.Range(0, 8).Select(i => Add<Slider>()).ToArray();
        foreach (Slider s in sliders) s.normalizedValue = 0.2f;
        var smooth = Make<MotionPlatform_SmoothTransitionSliders>("Smooth", m =>
            (m.Global, m.Vertical, m.Front, m.Back, m.Left, m.Right, m.Bottom, m.Top) = (sliders[0], sliders[1], sliders[2], sliders[3], sliders[4], sliders[5], sliders[6], sliders[7]));
        // Moving from 0.2 to 0.7, 1.9 s leaves front between 0.6 and 0.69, and 2.1 s puts all
        // eight sliders at 0.7.
        smooth.MoveSmoothTo(0.7f);
        Frames(19, 0.1f);
        Assert.InRange(sliders[2].normalizedValue, 0.6f, 0.69f);
        Frames(2, 0.1f);
        Assert.All(sliders, s => Assert.Equal(0.7f, s.normalizedValue, 4));
    }

    [Fact]
    public void KeypadBendReachesThePlatformAfterItsLatency()
    {
        Seat();
        Text label = Add<Text>();
        var keypad = Make<CurvedWorldToPlateformManager>("Tunnel", k => (k.latence, k.Text_FeedBack) = (3f, label));
        Input.SetKey(KeyCode.Keypad3, true);
        // With a latency of 3, nothing reaches pitch or roll during the first 2.9 s.
        Frames(29, 0.1f);
        Assert.All(ForceSeatMI.Sent, p => Assert.Equal((0, 0), (p.pitch, p.roll)));
        Frames(10, 0.1f);
        // By 3.9 s the bend is partway, and by 5.4 s both axes are at full 32767.
        Assert.InRange(Sent().Item1, 1, 32766);
        Frames(15, 0.1f);
        Assert.Equal((32767, 32767), (Sent().Item1, Sent().Item2));
        Assert.Equal("Plateform delay : 3.0s", label.text);
        // The label follows the language switch while the values stay put.
        LocalizationManager.CurrentLanguage = "French";
        Frames(1, 0.1f);
        Assert.Equal((32767, 32767), (Sent().Item1, Sent().Item2));
        Assert.Equal("Latence de la plateforme : 3.0s", label.text);
        Object.Destroy(keypad.gameObject);
        Frames(2);
        // Removing the tunnel returns the seat to neutral.
        Assert.Equal((0, 0, 0), Sent());
    }

    [Fact]
    public void FlexibleModeReportsItselfAndStoppingDropsCustomValues()
    {
        var seat = Seat();
        var ui = Make<PS_2RM_150_UIManager>("Calibration");
        ui.SetFlexibleMode(true);
        Assert.True(seat.plateformFlexibleMode.IsFlexibleModeActive());
        seat.StartUsingCustomModifiers(new Vector2(0.5f, 0f));
        Frames(1);
        // Flexible mode passes custom values through; turning it off drops them back to 0.
        Assert.Equal(16383, Sent().Item1);
        ui.SetFlexibleMode(false);
        Frames(1);
        Assert.False(seat.plateformFlexibleMode.IsFlexibleModeActive());
        Assert.Equal(0, Sent().Item1);
    }

    // Pitch tilts along the length, roll along the width, height moves all four; the stroke clamps
    // and height shrinks the tilt budget.
    [Theory]
    [InlineData(1f, 0f, 0f, "AA 02 06 66 06 66 F9 99 F9 99 55 00")]
    [InlineData(0f, -0.5f, 0f, "AA 02 43 5E BC A1 BC A1 43 5E 55 00")]
    [InlineData(0.6f, 0.8f, 0f, "AA 02 98 42 06 66 67 BD F9 99 55 00")]
    [InlineData(0f, 0f, -1f, "AA 02 06 66 06 66 06 66 06 66 55 00")]
    [InlineData(1f, 0f, 0.5f, "AA 02 9B 91 9B 91 E4 6D E4 6D 55 00")]
    public void P5mpFrameBytes(float pitch, float roll, float up, string frame)
    {
        var manager = new Prosimu_P5MP_CommunicationManager(1.41f, 0.9f, 0.1f, 0.95f);
        // The frame comes straight from GetVerrinValues and the logical values' byte form, with no
        // controller or port involved.
        Assert.Equal(frame, Hex(new Prosimu_P5MP_LogicalValues(manager.GetVerrinValues(pitch, roll, up)).ToByteArray()));
    }

    [Theory]
    [InlineData(0.8f, 0.4f, 0.6f, 0.4f, 0.3f, 0.3f)]
    [InlineData(-0.8f, -0.5f, -0.5f, -0.2f, -0.05f, -0.1f)]
    public void FactorsScaleEachDirection(float pitch, float roll, float up, float scaledPitch, float scaledRoll, float scaledUp)
    {
        var seat = Seat();
        var f = seat.plateformFactors;
        (f.factor_Front, f.factor_Back, f.factor_Right, f.factor_Left, f.factor_Top, f.factor_Bottom) = (0.5f, 0.25f, 0.75f, 0.1f, 0.5f, 0.2f);
        seat.StartUsingCustomModifiers(new Vector2(pitch, roll), up);
        Frames(1);
        Modifier m = seat.GetCurrentModifiers();
        // 0.8 × Front 0.5 = 0.4, 0.4 × Right 0.75 = 0.3, 0.6 × Top 0.5 = 0.3; the negatives use
        // Back, Left and Bottom: −0.8 × 0.25 = −0.2, −0.5 × 0.1 = −0.05, −0.5 × 0.2 = −0.1.
        Assert.Equal((scaledPitch, scaledRoll, scaledUp), ((float)Math.Round(m.pitch, 4), (float)Math.Round(m.roll, 4), (float)Math.Round(m.up, 4)));
    }

    // Emergency stop, then user input, then custom values, then the tracked object.
    [Theory]
    [InlineData(false, false, false, 0)]
    [InlineData(false, false, true, 16383)]
    [InlineData(false, true, true, 32767)]
    [InlineData(true, false, true, 8191)]
    [InlineData(true, true, true, 8191)]
    public void EmergencyStopOutranksUserAndCustomInput(bool stop, bool user, bool custom, int pitch)
    {
        var seat = Seat();
        seat.StartUsingCustomModifiers(new Vector2(0.25f, 0f));
        // This first value, 0.25 × 32767 = 8191.75 sent as 8191, is what a stop keeps holding.
        Frames(1);
        if (custom) seat.StartUsingCustomModifiers(new Vector2(0.5f, 0f)); else seat.StopUsingCustomModifiers();
        seat.SetControllerByUser(user);
        Input.SetAxis("Vertical", 1f);
        seat.SetEmergencyStop(stop);
        Frames(2);
        // No stop, user or custom input leaves 0 (no target); custom 0.5 gives 16383; the user's
        // Vertical of 1 gives 32767.
        Assert.Equal(pitch, Sent().Item1);
    }
}
