/*
 * Tests of head amplitude, head repositioning, their end scene and the head graphs. The
 * constructor registers the four scenes used and restarts MicInput, so voice state never leaks
 * between tests. A persistent manager object carries settings and measures from scene to scene:
 * AmplitudeVR and the repositioning calls load scenes through it, CalculMesures hands its list to
 * it, and the end scene reads that list back. Head poses are set as Euler angles and given a frame
 * to take effect, and centring must happen before any peak is recorded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HutongGames.PlayMaker;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.XR;
using Xunit;

public class HeadTests : UnityTest
{
    public HeadTests()
    {
        Player.Scenes = new[] { "Menu", "AmplitudeVR", "RepositionnementcephaliqueVR", "RepositionnementcephaliqueFinDeSession" };
        MicInput.ReStart();
    }

    static string Beside(string file) { return Application.dataPath + "/../" + file; }
    static GameObject Label(string name) { return new GameObject(name).AddComponent<Text>().gameObject; }
    static string Shown(GameObject label) { return label.GetComponent<Text>().text; }
    /// <summary>
    /// The active scene's name, read fresh on every access.
    /// </summary>
    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>
    /// Sets the head's world rotation, then runs frames so the scripts read the new pose.
    /// </summary>
    static void Hold(Component head, float x, float y, float z, int frames = 1)
    {
        head.transform.rotation = Quaternion.Euler(x, y, z);
        Frames(frames);
    }

    static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Frames(1);
        Input.SetKey(key, false);
        Frames(1);
    }

    // Centres at the head's pose, then waits for the delayed baseline.
    static void Centre() { Press(KeyCode.C); Frames(30); }

    // The persistent "CibleVrManager", its settings already read from the menu.
    static ApplyParameterWhenCibleVrLoaded Manager(int repetitions = 12)
    {
        var session = Make<SessionParameters>("CibleVrManager", s =>
        {
            s.enabled = false;
            s.RepositionnementRepetitions = repetitions;
            var apply = s.gameObject.AddComponent<ApplyParameterWhenCibleVrLoaded>();
            (apply.SceneMenu, apply.SceneAmplitudeVr) = ("Menu", "AmplitudeVR");
            (apply.SceneRepositionnementCephaliqueVr, apply.SceneFinDeSessionRepositionnementCephaliqueVr) = ("RepositionnementcephaliqueVR", "RepositionnementcephaliqueFinDeSession");
        });
        UnityEngine.Object.DontDestroyOnLoad(session.gameObject);
        Frames(1);
        return session.GetComponent<ApplyParameterWhenCibleVrLoaded>();
    }

    static CalculHeadAmplitude VrHead(int state)
    {
        // Two tracked controllers with indices 1 and 2, the second of which is the one the
        // touchpad test presses.
        var controllers = new[] { 1, 2 }.Select(i => Make<SteamVR_TrackedObject>("Controller " + i, o => o.index = (SteamVR_TrackedObject.EIndex)i)).ToArray();
        return Make<CalculHeadAmplitude>("Camera (eye)", h =>
        {
            (h._controller, h._object, h._controller2, h._object2) = (controllers[0].gameObject, controllers[0], controllers[1].gameObject, controllers[1]);
            h.state = state;
        });
    }

    /// <summary>
    /// The fixed order of peaks: Bas, Haut, Droite, Gauche, RotationGauche, RotationDroite; the
    /// tests index into it.
    /// </summary>
    static float[] Peaks(CalculHeadAmplitude h)
    {
        return new[] { h.AmplitudeBasMax, h.AmplitudeHautMax, h.AmplitudeDroiteMax, h.AmplitudeGaucheMax, h.AmplitudeRotationGaucheMax, h.AmplitudeRotationDroiteMax };
    }

    /// <summary>
    /// Rounds to one decimal to absorb float error from the Euler conversions.
    /// </summary>
    static double[] Rounded(IEnumerable<float> values) { return values.Select(v => Math.Round(v, 1)).ToArray(); }

    [Fact]
    public void HeadAmplitudeIsMeasuredShownConfirmedAndLeft()
    {
        var manager = Manager();
        var mic = Make<MicInput>("Mic");
        var head = Make<CalculHeadAmplitude>("Head", h => h.MicEnable = false);
        var texts = Enumerable.Range(0, 6).Select(i => Label("Axe" + i)).ToArray();
        var panel = new GameObject("AmplitudePanel");
        Make<UIAmplitude>("UI", u =>
        {
            (u.AxeXMax, u.AxeXMin, u.AxeYMax, u.AxeYMin, u.AxeZMax, u.AxeZMin) = (texts[0], texts[1], texts[2], texts[3], texts[4], texts[5]);
            (u.AmplitudeUIGO, u.Head) = (panel, head.gameObject);
        });
        Hold(head, 20, 30, 10);
        // Before centring, no pose is recorded as a peak.
        Assert.All(Peaks(head), p => Assert.Equal(0f, p));

        Hold(head, 0, 0, 0);
        Centre();
        foreach (var pose in new[] { new Vector3(0, 30, 0), new Vector3(0, 320, 0), new Vector3(20, 0, 0), new Vector3(345, 0, 0), new Vector3(0, 0, 10), new Vector3(0, 0, 352) })
            Hold(head, pose.x, pose.y, pose.z);
        // After centring at zero, pitch 20 gives Bas 20, pitch 345 gives Haut 15, yaw 30 gives
        // Droite 30, yaw 320 gives Gauche 40, roll 10 gives RotationGauche 10 and roll 352 gives
        // RotationDroite 8.
        Assert.Equal(new[] { 20d, 15, 30, 40, 10, 8 }, Rounded(Peaks(head)));
        // Yaw peaks are labelled as rotations and roll peaks as inclinations.
        Assert.Equal(new[] { "Flexion : 20", "Extension : 15", "Right Rotation : 30", "Left Rotation : 40", "Left Inclinaison : 10", "Right Inclinaison : 8" }, texts.Select(Shown));
        LocalizationManager.CurrentLanguage = "French";
        // A language change updates the labels on the next frame.
        Frames(1);
        Assert.Equal(new[] { "Rotation Droite : 30", "Rotation Gauche : 40", "Inclinaison Gauche : 10", "Inclinaison Droite : 8" }, texts.Skip(2).Select(Shown));
        Assert.False(panel.activeSelf);
        // Q toggles the amplitude panel on each press.
        Press(KeyCode.Q);
        Assert.True(panel.activeSelf);
        Press(KeyCode.Q);
        Assert.False(panel.activeSelf);

        (head.MicEnable, head.state) = (true, 0);
        Hold(head, 0, 0, 0);
        Centre();
        Microphone.SetLevel(0.5f);
        Hold(head, 0, 30, 0);
        // At a level of 0.5 the voice confirms the 30 degree peak as a microphone peak, and the
        // noise flag stays off.
        Assert.Equal((30d, false), (Math.Round(head.AmplitudeMicDroiteMax, 1), MicInput.noise));
        Microphone.SetLevel(0f);
        Hold(head, 0, 35, 0);
        // In silence the plain peak rises to 35 while the confirmed one stays at 30.
        Assert.Equal(new[] { 35d, 30 }, Rounded(new[] { head.AmplitudeDroiteMax, head.AmplitudeMicDroiteMax }));

        manager.AmplitudeVR();
        Frames(1);
        var vr = VrHead(2);
        var buttons = new[] { "Centrer", "Valider", "Envoyer" }.Select(n => new GameObject(n)).ToArray();
        Make<UiAmplitudeVrManager>("UiAmplitudeVrManager", u => (u.Centrer_Button, u.Valider_Button, u.Envoyer_Button, u.Head) = (buttons[0], buttons[1], buttons[2], vr.gameObject));
        Make<AmplitudeVrManagerScene>("AmplitudeVrManagerScene");
        Frames(1);
        Assert.Equal(("AmplitudeVR", false, true), (Scene, buttons[1].activeSelf, buttons[2].activeSelf));
        // Joystick button 7 centres; after the delayed baseline, validate appears and send hides.
        Press(KeyCode.JoystickButton7);
        Frames(30);
        Assert.Equal((true, false), (buttons[1].activeSelf, buttons[2].activeSelf));
        Hold(vr, 350, 0, 0);
        Press(KeyCode.JoystickButton0);
        Hold(vr, 358, 0, 0);
        // Button 0 confirms the pitch 350 peak as Haut 10, and the smaller 358 reading does not
        // replace it.
        Press(KeyCode.JoystickButton0);
        Assert.Equal(new[] { 10d, 10 }, Rounded(new[] { vr.AmplitudeHautMax, vr.AmplitudeMicHautMax }));
        vr.Valider();
        Frames(1);
        Assert.False(buttons[1].activeSelf);

        File.WriteAllText(Beside("gp.lock"), "");
        // With gp.lock present, Escape does not leave the scene.
        Press(KeyCode.Escape);
        Assert.Equal("AmplitudeVR", Scene);
        File.Delete(Beside("gp.lock"));
        // Without gp.lock, Escape returns to the menu.
        Press(KeyCode.Escape);
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void HeadRepositioningStoresCentredReadingsAndEnds()
    {
        var manager = Manager(2);
        LocalizationManager.Terms["Positionnement Cephalique"] = new Dictionary<string, string> { { "English", "Head position" } };
        manager.RepositionnementcephaliqueVR();
        Frames(1);
        var head = Make<CalculHeadAmplitude>("Head", h => h.MicEnable = false);
        var (right, left, centre, guide, angle) = (new GameObject("FlecheDroite"), new GameObject("FlecheGauche"), new GameObject("TextCentrer"), new GameObject("TextFleche"), Label("AngleY"));
        var amplitude = new GameObject("Amplitude").AddComponent<Text>();
        var measures = Make<CalculMesures>("RepositionnementManager", m =>
        {
            (m.Head, m.S_CalculHeadAmplitude, m.AngleDeDisparitionDuGuidage) = (head.gameObject, head, 10);
            (m.FlecheDroite, m.FlecheGauche, m.TextCentrer, m.TextFleche, m.AmplitudeText) = (right, left, centre, guide, amplitude);
            m.gameObject.AddComponent<RefreshWriteDateFile>();
            m.gameObject.AddComponent<UIRepositionnementCephalique>().AngleY = angle;
            m.gameObject.AddComponent<RepositionnementcephaliqueVRManagerScene>();
        });
        // Before the first answer the label shows the yaw to one decimal, and the centring prompt
        // is visible.
        Hold(head, 0, 12.34f, 0, 2);
        Assert.Equal(("Head position : 12.3", true), (Shown(angle), centre.activeSelf));

        Hold(head, 0, 3, 0);
        Press(KeyCode.Space);
        // The first Space stores the centred reading, writes the date file, recenters once and
        // shows the right arrow.
        Assert.Equal((true, 1, true, false, false), (File.Exists(Beside("Date.txt")), InputTracking.RecenterCount, right.activeSelf, left.activeSelf, centre.activeSelf));
        Hold(head, 0, 25, 0);
        // Leaving the guide angle hides the arrow, and the amplitude text tracks the current
        // angle.
        Assert.Equal((false, "Amplitude : 25.0"), (right.activeSelf, amplitude.text));
        Hold(head, 0, 40, 0);
        Hold(head, 0, 30, 0);
        // The amplitude keeps the peak, 40, after the head comes back to 30.
        Assert.Equal("Amplitude : 40.0", amplitude.text);
        Press(KeyCode.Space);
        // Space at 30 degrees is outside the guide angle, so still only one reading is stored.
        Assert.Single(measures.ListeMesures);
        Hold(head, 0, 358, 0);
        Press(KeyCode.Space);
        // Yaw 358 reads as −2 and is stored, and the left arrow now guides.
        Assert.Equal((true, false, true), (left.activeSelf, right.activeSelf, guide.activeSelf));
        Hold(head, 0, 340, 0);
        Hold(head, 0, 1, 0);
        Press(KeyCode.Space);
        // The signed readings 3, −2 and 1 reach the manager, and the end scene is loaded.
        Assert.Equal(new[] { 3d, -2, 1 }, Rounded(manager.ListeMesures));
        Assert.Equal("RepositionnementcephaliqueFinDeSession", Scene);
    }

    // The end scene: the measures, the averages and the next button.
    static (RepositionnementcephaliqueFinDeSessions, GameObject[]) Results(ApplyParameterWhenCibleVrLoaded manager, params float[] measures)
    {
        // The first value in every list is skipped in the display and averages below.
        manager.ListeMesures.AddRange(measures);
        manager.RepositionnementcephaliqueFinDeSessions();
        Frames(1);
        var labels = new[] { "Mesure", "Mesures", "Average", "RawAverage" }.Select(Label).ToArray();
        Label("Moyennes").transform.SetParent(labels[0].transform);
        var fin = Make<RepositionnementcephaliqueFinDeSessions>("FinDeSession", f =>
            (f.Mesure, f.MesuresParameter, f.AverageParameter, f.RawAverageParameter) = (labels[0], labels[1], labels[2], labels[3]));
        return (fin, labels);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void RepositioningResultsAreShownAndExportedInGpMode(bool gp)
    {
        LocalizationManager.CurrentLanguage = "French";
        var manager = Manager();
        if (gp) File.WriteAllText(Beside("gp.lock"), "");
        for (int i = 1; i <= 4; i++) FsmVariables.GlobalVariables.Declare("Repo " + i, i * 1.5f);
        var (fin, labels) = Results(manager, 0, 10, -4, 6, 2);
        var handler = Make<CommunicationManagerHandler>("OutputCommunicationManagerHandler", h => h.CommunicationModules.Add(new CommunicationModule()));
        var black = new GameObject("Blackscreen");
        Make<ButtonActivatorBehaviour>("Next", b =>
        {
            (b.Delay, b.Blackscreen, b.repositionnementcephaliqueFin, b.communicationManager) = (1, black, fin, handler);
            b.exportMeasures = b.gameObject.AddComponent<ExportMeasuresToGP>();
        });
        Frames(1);
        // Measures 10, −4, 6 and 2 have a raw mean of 14 / 4 = 3.5; the asserted average of 4
        // equals the mean of 6 and 2 once 10 and −4 are left out.
        Assert.Equal(("Mesure 1 : 10 \nMesure 2 : -4 \nMesure 3 : 6 \nMesure 4 : 2 \n", "10 - -4 - 6 - 2", "4", "3.5", 5),
            (Shown(labels[0]), Shown(labels[1]), Shown(labels[2]), Shown(labels[3]), fin.measureNumber));
        Assert.Equal("Moyenne : 4 \nMoyenne brute : 3.5 \n", Shown(labels[0].transform.GetChild(0).gameObject));
        // The button acts after its delay: in GP mode it shows the black screen, exports Repo 1 to
        // 4, writes Output.json and requests quit.
        Frames(60);
        Assert.Equal((gp, gp, gp ? 4 : 0, gp), (black.activeSelf, Player.QuitRequested, handler.CommunicationModules[0].Parameters.Count, File.Exists(Beside("Output.json"))));
    }

    [Fact]
    public void HeadGraphsNormaliseTheirSeriesAndShowTheAverageSpeed()
    {
        var lines = Enumerable.Range(0, 2).Select(i => Make<UILineRenderer>("Line" + i)).ToArray();
        var speed = new GameObject("Speed").AddComponent<Text>();
        var graph = Make<HeadRotationGraph>("Graph", g =>
        {
            (g.LineRenderer_Pitch, g.LineRenderer_X, g.bornePitch, g.borneX, g.text_AverageSpeed) = (lines[0], lines[1], new Vector2(-90, 90), new Vector2(-90, 90), speed);
            (g.nbPointsMin, g.nbPointsMax) = (3, 2);
        });
        graph.AddPointX(45);
        // With bounds of −90 to 90, 45 maps to (45 + 90) / 180 = 0.75.
        Assert.Equal(new[] { new Vector2(0, 0.75f) }, lines[1].Points);
        Assert.Equal(3, graph.nbPointsMax);
        graph.nbPointsMax = 5;
        graph.SetPointsX(new List<float> { 0, 45, 90, 180, 30 });
        // X runs evenly from 0 to 1 over five points; 180 is clamped to 1 and 30 maps to 120 / 180
        // ≈ 0.667.
        Assert.Equal(new[] { 0, .25, .5, .75, 1, .5, .75, 1, 1, .667 }, lines[1].Points.Select(p => Math.Round(p.x, 3)).Concat(lines[1].Points.Select(p => Math.Round(p.y, 3))));
        graph.AddPointPitch(90);
        graph.Reset();
        Assert.Equal((0, 0), (lines[0].Points.Length, lines[1].Points.Length));
        graph.X = false;
        graph.Refresh();
        // With X off, only the pitch line stays visible.
        Assert.Equal((true, false), (lines[0].gameObject.activeSelf, lines[1].gameObject.activeSelf));
        graph.SetAngles(Enumerable.Repeat(0.5f, 50).ToList());
        // Fifty angles of 0.5 give the shown 25.00, that is 50 × 0.5.
        Assert.Equal("Average speed : 25.00 °/s", speed.text);
    }

    [Theory]
    [InlineData(0, 30, 0, 0, 2, 30)]
    [InlineData(0, 320, 0, 1, 3, 40)]
    [InlineData(345, 0, 0, 2, 1, 15)]
    [InlineData(20, 0, 0, 3, 0, 20)]
    [InlineData(0, 0, 352, 4, 5, 8)]
    [InlineData(0, 0, 10, 5, 4, 10)]
    public void EachDirectionIsMeasuredOnlyInItsState(float x, float y, float z, int state, int peak, double angle)
    {
        // The head starts in the next state, so the pose held first must not count.
        var head = Make<CalculHeadAmplitude>("Head", h => h.state = (state + 1) % 6);
        Centre();
        Hold(head, x, y, z);
        Assert.All(Peaks(head), p => Assert.Equal(0f, p));
        head.state = state;
        Frames(1);
        // Switching to the right state records the held pose as exactly one nonzero peak.
        Assert.Equal(angle, Math.Round(Peaks(head)[peak], 1));
        Assert.Single(Peaks(head), p => p > 0);
    }

    [Theory]
    [InlineData(0, 20, 0, 10, "Droite2")]
    [InlineData(0, 340, 0, 330, "Droite2")]
    [InlineData(20, 0, 10, 0, "Haut")]
    [InlineData(20, 0, 30, 0, "Bas")]
    public void ATiltTowardZeroFromTheBaselineIsFiledRightOrUp(float bx, float bz, float x, float z, string sens)
    {
        var head = Make<CalculHeadAmplitude>("Head");
        head.BaseVectorEuler = new Vector3(bx, 0, bz);
        head.transform.rotation = Quaternion.Euler(x, 0, z);
        head.CalculDesDirection();
        Assert.Equal(sens, bz != 0 ? head.SensZ : head.SensX);
    }

    [Theory]
    [InlineData(0.1f, 0, 30, 0, 0)]
    [InlineData(0.3f, 0, 30, 0, 30)]
    [InlineData(0f, 350, 0, 2, 10)]
    [InlineData(0f, 350, 0, 3, 0)]
    public void APeakIsConfirmedByVoiceAboveTheThresholdOrByATouchpadPressInItsState(float level, float x, float y, int state, double confirmed)
    {
        if (x != 0)
        {
            Manager().AmplitudeVR();
            Frames(1);
        }
        Make<MicInput>("Mic");
        var head = x != 0 ? VrHead(state) : Make<CalculHeadAmplitude>("Head", h => h.state = state);
        Centre();
        Microphone.SetLevel(level);
        head.transform.rotation = Quaternion.Euler(x, y, 0);
        // Pitch 350 reads as Haut 10, which is the peak confirmed by the press.
        if (x != 0) SteamVR_Controller.Input(2).SetPress(SteamVR_Controller.ButtonMask.Touchpad, true);
        Frames(1);
        Assert.Equal((confirmed, false), (Math.Round(x != 0 ? head.AmplitudeMicHautMax : head.AmplitudeMicDroiteMax, 1), MicInput.noise));
    }

    [Theory]
    [InlineData(9.9f, true)]
    [InlineData(10f, false)]
    [InlineData(350.1f, true)]
    [InlineData(350f, false)]
    public void OnlyAReadingWithinTheGuideAngleIsStored(float yaw, bool stored)
    {
        Manager();
        var head = Make<CalculHeadAmplitude>("Head");
        var measures = Make<CalculMesures>("RepositionnementManager", m =>
        {
            (m.Head, m.S_CalculHeadAmplitude, m.AngleDeDisparitionDuGuidage) = (head.gameObject, head, 10);
            (m.FlecheDroite, m.FlecheGauche, m.TextCentrer, m.TextFleche) = (new GameObject("R"), new GameObject("L"), new GameObject("C"), new GameObject("T"));
            m.AmplitudeText = new GameObject("A").AddComponent<Text>();
            m.gameObject.AddComponent<RefreshWriteDateFile>();
        });
        Hold(head, 0, yaw, 0);
        Press(KeyCode.Space);
        // A stored reading also shows the guide text.
        Assert.Equal((stored ? 1 : 0, stored), (measures.ListeMesures.Count, measures.TextFleche.activeSelf));
    }

    [Theory]
    [InlineData(new float[] { 0, 10, -4 }, 3, 3)]
    [InlineData(new float[] { 0, 10, -4, 6 }, 6, 4)]
    [InlineData(new float[] { 0 }, double.NaN, double.NaN)]
    public void WithFewerThanFourMeasuresNoneIsDroppedFromTheAverage(float[] measures, double average, double raw)
    {
        var (fin, _) = Results(Manager(), measures);
        Frames(1);
        Assert.Equal((average, raw), (fin.moyenne, fin.moyenneBrute));
    }
}
