/*
 * Runs the CibleVR target-tracking game through its Menu, CibleVR and Fin scenes frame by frame,
 * then checks the result: which path the session settings pick, starting and pausing with Space,
 * ending on keys or the time limit, the sine mover, reticle detection, scoring and the menu
 * widgets. The constructor hooks sceneLoaded. Each CibleVR load rebuilds that scene through
 * CibleVrScene and stores its manager in Manager, and each Fin load adds to Ends. Tests first
 * build the persistent settings object with Session or Open, then move time on with Frames, Until
 * or Press and compare state. Reflection helpers write private fields and read the points a
 * LineRenderer was given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Examples;
using HutongGames.PlayMaker;
using iTS.Abstracts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.XR;
using VRStandardAssets.Utils;
using Xunit;

public class CibleVrTests : UnityTest
{
    /// <summary>
    /// PathStart is where every built path's first point lies, so the target starts there. Offset
    /// is the local position expected for the sight and its canvas after each change of parent.
    /// </summary>
    static readonly Vector3 PathStart = new Vector3(0, 0, 10), Offset = new Vector3(0.03682709f, 0.05634499f, 0.345932f);
    /// <summary>
    /// Reassigned on every CibleVR load, so after a restart it refers to the new scene's manager,
    /// not the destroyed one.
    /// </summary>
    CallCibleVrManager Manager;
    /// <summary>
    /// Counts loads of Fin; tests compare it with the number of times the session should have
    /// ended, so a second, unexpected end shows up as 2.
    /// </summary>
    int Ends;

    public CibleVrTests()
    {
        // The sceneLoaded handler below keys on these same three names, so the two lists must
        // agree.
        Player.Scenes = new[] { "Menu", "CibleVR", "Fin" };
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "CibleVR") Manager = CibleVrScene();
            if (scene.name != "Fin") return;
            Ends++;
            // The Pourcentage Text is made before FinDeSessionManagerScene is added, so it already
            // exists when that component starts; the final test reads the end percentage from it.
            new GameObject("Pourcentage").AddComponent<Text>();
            new GameObject("Fin").AddComponent<FinDeSessionManagerScene>();
        };
    }

    /// <summary>
    /// Writes any instance field, public or private, by exact name; a misspelt name makes GetField
    /// return null, so the call throws NullReferenceException instead of failing silently.
    /// </summary>
    static void Put(object target, string field, object value) { target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value); }
    /// <summary>
    /// Reads the private m_positions array, the points last handed to the renderer; tests compare
    /// the drawn path with it.
    /// </summary>
    static Vector3[] Drawn(LineRenderer line) { return (Vector3[])typeof(LineRenderer).GetField("m_positions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(line); }
    /// <summary>
    /// Resolves a file in the folder above Application.dataPath; Date.txt, Input.json and
    /// Output.json are looked for there.
    /// </summary>
    static string Beside(string file) { return Application.dataPath + "/../" + file; }
    static string Shown(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    /// <summary>
    /// Steps in 0.02 s frames until Time.time reaches the given time, so from 0 to 8.1 s takes
    /// about 405 frames; if that time has already passed, no frame runs.
    /// </summary>
    static void Until(float time) { while (Time.time < time) Player.Frame(0.02f); }

    /// <summary>
    /// The key is held for one frame and released for one, so each Press is a separate down-and-up
    /// and two Presses in a row never look like one long hold.
    /// </summary>
    static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Frames(1);
        Input.SetKey(key, false);
        Frames(1);
    }

    // The persistent "CibleVrManager": its settings were read from the menu's widgets already.
    static SessionParameters Session(Action<SessionParameters> set)
    {
        var session = Make<SessionParameters>("CibleVrManager", s =>
        {
            // Disabled so its own per-frame code stays idle and the values set here are the ones
            // used; Speed "2" later gives a path speed of 2 and Timer "60" shows "60 Secs".
            s.enabled = false;
            s.Speed = "2";
            s.Timer = "60";
            set(s);
            // Added after set runs, with scene names that match Player.Scenes, so its scene
            // switching loads the scenes the constructor's handler knows.
            var apply = s.gameObject.AddComponent<ApplyParameterWhenCibleVrLoaded>();
            (apply.SceneMenu, apply.SceneCibleVr, apply.SceneFinDeSessionCibleVr) = ("Menu", "CibleVR", "Fin");
        });
        // Surviving every load lets one component carry the settings into CibleVR and Fin and back
        // to Menu; the restart and end-percentage checks depend on it.
        UnityEngine.Object.DontDestroyOnLoad(session.gameObject);
        return session;
    }

    static SessionParameters Open(Action<SessionParameters> set)
    {
        var session = Session(set);
        // Loads CibleVR; the two frames let the sceneLoaded handler build the scene and its
        // components run before any assertion.
        session.GetComponent<ApplyParameterWhenCibleVrLoaded>().SceneCibleVR();
        Frames(2);
        return session;
    }

    // The CibleVR scene: every path (two points, 4 m apart), the target they move, the UI, the score.
    static CallCibleVrManager CibleVrScene()
    {
        // Bare or Text-bearing objects created by name only; Shown later reads the Timer and
        // Pourcentage texts back by those names.
        new GameObject("ReticuleRig");
        foreach (string name in new[] { "End_Button", "Start_Button", "Pause_Button" }) new GameObject(name);
        foreach (string name in new[] { "Pourcentage", "Timer", "PourcentageClean", "TimerClean" }) new GameObject(name).AddComponent<Text>();
        new GameObject("ScoreManager").AddComponent<ScoreCalculator>();
        new GameObject("OutputCommunicationManagerHandler").AddComponent<CommunicationManagerHandler>();
        // The sine mover starts disabled, so in the path theory a sine path leaves the target
        // where it began.
        new GameObject("FlyerPlayership").AddComponent<Curve_CibleVR>().enabled = false;
        var cible = new GameObject("Cible");
        cible.AddComponent<MetaDataController>();
        return Make<CallCibleVrManager>("CibleVRManagerScene", m =>
        {
            m.Cible = cible;
            // Every public field whose name starts with Path_ gets its own object named after that
            // field, so ActivePaths reports field names. Sine and diagonal paths get a
            // CurvySpline; every other one gets a CameraPathAnimator that moves the target.
            foreach (FieldInfo f in typeof(CallCibleVrManager).GetFields().Where(f => f.Name.StartsWith("Path_")))
            {
                var path = new GameObject(f.Name);
                if (f.Name.StartsWith("Path_Sinusoide") || f.Name.StartsWith("Path_Diagonale")) path.AddComponent<CurvySpline>();
                else path.AddComponent<CameraPathAnimator>().animationObject = cible.transform;
                for (int i = 0; i < 2; i++)
                {
                    var point = new GameObject("Point").transform;
                    point.SetParent(path.transform);
                    // i = 0 puts the point at PathStart and i = 1 at (4, 0, 10), so every path,
                    // whatever its name, is the same straight 4 m segment.
                    point.position = PathStart + Vector3.right * 4 * i;
                }
                // The field is chosen by name at run time, so it can only be assigned through
                // reflection.
                f.SetValue(m, path);
            }
            m.gameObject.AddComponent<RefreshWriteDateFile>();
            var pause = m.gameObject.AddComponent<PauseButtonSwitch>();
            (pause.VisuelPause, pause.VisuelReprendre) = (new GameObject("Pause"), new GameObject("Reprendre"));
        });
    }

    /// <summary>
    /// Keeps only paths whose own object is active, which shows which single path the manager left
    /// switched on.
    /// </summary>
    IEnumerable<GameObject> ActivePaths() { return Manager.ListPath.Select(t => t.gameObject).Where(p => p.activeSelf); }
    /// <summary>
    /// Looked up on every use because each CibleVR load makes a new ScoreManager.
    /// </summary>
    static ScoreCalculator Score { get { return GameObject.Find("ScoreManager").GetComponent<ScoreCalculator>(); } }

    [Fact]
    public void TheChosenPathWaitsForSpaceThenRunsPausesAndLoops()
    {
        // These settings (shape 1, direction true, size 4) select Path_Ligne_H_4M_GD, and Circuit
        // true makes the animator ping-pong until it is cleared further down.
        var session = Open(s => { s.FormeType = 1; s.Sens = true; s.Taille = 4; s.Circuit = true; });
        var line = Make<GetPointsForLineRenderer>("Line", g => g.gameObject.AddComponent<LineRenderer>()).GetComponent<LineRenderer>();
        Frames(1);
        var animator = Manager.PathSelectionner.GetComponent<CameraPathAnimator>();
        Assert.Equal(new[] { "Path_Ligne_H_4M_GD" }, ActivePaths().Select(p => p.name));
        // Before Space the animator has speed 0, so the target waits at PathStart.
        Assert.Equal((0f, CameraPathAnimator.orientationModes.none, CameraPathAnimator.animationModes.pingPong), (animator.pathSpeed, animator.orientationMode, animator.animationMode));
        Assert.Equal(new[] { PathStart, PathStart + 4 * Vector3.right }, Drawn(line));
        Assert.True(Manager.Cible.transform.position == PathStart);

        // A Space before 8.1 s must change nothing: no Date.txt and no stats. Only the Space after
        // waiting starts the run.
        Press(KeyCode.Space);
        Assert.False(File.Exists(Beside("Date.txt")) || Score.DebutDuCalculDesStats);
        Until(8.1f);
        Press(KeyCode.Space);
        Assert.True(File.Exists(Beside("Date.txt")) && Score.DebutDuCalculDesStats);
        Assert.Equal(2f, animator.pathSpeed);
        // A change to the Speed string reaches the animator within one frame, e.g. "3" gives
        // pathSpeed 3.
        session.Speed = "3";
        Frames(1);
        Assert.Equal(3f, animator.pathSpeed);

        var pause = Manager.GetComponent<PauseButtonSwitch>();
        // The third Space pauses: time scale 0 and, over 10 frames, the target does not move from
        // at. The fourth Space resumes and it moves again.
        Press(KeyCode.Space);
        Vector3 at = Manager.Cible.transform.position;
        Frames(10);
        Assert.Equal((true, 0f, true, at), (Manager.Ispause, Time.timeScale, pause.VisuelReprendre.activeSelf, Manager.Cible.transform.position));
        Press(KeyCode.Space);
        Assert.Equal((false, 1f, true), (Manager.Ispause, Time.timeScale, pause.VisuelPause.activeSelf));
        Assert.NotEqual(at, Manager.Cible.transform.position);
        // Clearing Circuit while running switches the animator from ping-pong to loop on the next
        // frame.
        session.Circuit = false;
        Frames(1);
        Assert.Equal(CameraPathAnimator.animationModes.loop, animator.animationMode);
    }

    [Theory]
    [InlineData(1, false, false, 2, 0, 0, "Path_Ligne_H_2M_DG")]
    [InlineData(1, true, true, 16, 0, 0, "Path_Ligne_V_16M_BH")]
    [InlineData(2, true, true, 12, 0, 0, "Path_Cercle_12M_H")]
    [InlineData(3, true, false, 8, 0, 0, "Path_Elipse_V_8M_A")]
    [InlineData(4, false, true, 8, 2, 0, "Path_Sinusoide_H_2P_8A_GD")]
    [InlineData(4, true, false, 16, 3, 0, "Path_Sinusoide_V_3P_16A_HB")]
    [InlineData(5, false, true, 4, 0, 0, "Path_Huit_H_4M_H")]
    [InlineData(6, false, false, 2, 0, 0, "Path_Diagonale_H_2M_DG")]
    [InlineData(6, false, false, 12, 0, 3, "Path_Diagonale_V_12M_DG")]
    [InlineData(6, false, false, 8, 0, 2, "Path_Diagonale_V_8M_GD")]
    public void ThePathFollowsShapeOrientationDirectionSizeAndPeriod(int forme, bool vertical, bool sens, float taille, float periode, float diagonale, string path)
    {
        // Each data row gives shape, vertical, direction, size, period and diagonal orientation,
        // and the one path name those settings must leave active.
        Open(s => { s.FormeType = forme; s.Orientation = vertical; s.Sens = sens; s.Taille = taille; s.Periode = periode; s.OrientationDiagonale = diagonale; });
        Assert.Equal(new[] { path }, ActivePaths().Select(p => p.name));
        var spline = Manager.Cible.GetComponent<MetaDataController>();
        bool curvy = forme == 4 || forme == 6;
        // Only the spline shapes, 4 and 6, must enable MetaDataController and point it at the
        // chosen path's CurvySpline; for every other shape it is disabled with no spline.
        Assert.Equal((curvy, curvy ? Manager.PathSelectionner.GetComponent<CurvySpline>() : null), (spline.enabled, spline.Spline));
        Manager.Commencer();
        Frames(50);
        // Speed "2" for 1 s; the sine's speed goes to FlyerPlayership's mover instead.
        Assert.Equal(forme == 4 ? 0 : 2, Vector3.Distance(PathStart, Manager.Cible.transform.position), 3);
    }

    [Theory]
    [InlineData(null, true)]
    [InlineData(OVRInput.Button.One, false)]
    [InlineData(OVRInput.Button.Three, false)]
    public void SpaceStartsThenPausesUnlessAnOvrButtonIsHeldAndEndingResumes(OVRInput.Button? held, bool acts)
    {
        Open(s => { });
        // Waiting past 8.1 s matters because an earlier Space does nothing at all, as the first
        // test shows.
        Until(8.1f);
        // A held OVR button One or Three blocks Space: stats do not start, and the second Space
        // leaves time scale at 1.
        if (held != null) OVRInput.SetButton(held.Value, true);
        Press(KeyCode.Space);
        Assert.Equal(acts, Score.DebutDuCalculDesStats);
        Press(KeyCode.Space);
        Assert.Equal((acts, acts ? 0f : 1f), (Manager.Ispause, Time.timeScale));
        var pause = Manager.GetComponent<PauseButtonSwitch>();
        // Terminer must clear the pause state both in the manager and in PauseButtonSwitch, even
        // when called while paused.
        Manager.Terminer();
        Assert.Equal((false, false), (Manager.Ispause, pause.EnPause));
    }

    [Theory]
    [InlineData(false, KeyCode.Escape, null, true)]
    [InlineData(false, KeyCode.JoystickButton1, null, true)]
    [InlineData(false, KeyCode.JoystickButton1, OVRInput.Button.Two, false)]
    [InlineData(true, KeyCode.JoystickButton1, OVRInput.Button.Four, false)]
    [InlineData(true, KeyCode.Escape, OVRInput.Button.Four, true)]
    [InlineData(false, KeyCode.None, null, false)]
    [InlineData(true, KeyCode.None, null, true)]
    public void TheSessionEndsOnItsKeysOrItsTimeLimit(bool limit, KeyCode key, OVRInput.Button? held, bool ends)
    {
        // Rows: Escape and JoystickButton1 end the session on their own. A held Two or Four blocks
        // JoystickButton1 but Four does not block Escape. With no key, only the time limit ends
        // it.
        Open(s => s.Endcondition = limit);
        Manager.Commencer();
        if (held != null) OVRInput.SetButton(held.Value, true);
        if (key != KeyCode.None) Press(key);
        else Frames(650, 0.1f);
        Assert.Equal((ends, ends ? 1 : 0), (SceneManager.GetActiveScene().name == "Fin", Ends));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheSinePathIsBuiltThenTravelledBackAndForthOrRound(bool circuit)
    {
        // Builds only the sine mover and its helpers with shape 4, size 4 and period 1, without
        // loading CibleVR.
        var curve = Curve(s => { s.FormeType = 4; s.Taille = 4; s.Periode = 1; s.Circuit = circuit; }, out LineRenderer line, out GameObject sphere);
        var ship = GameObject.Find("ShipContainer").transform;
        Input.SetKey(KeyCode.UpArrow, true);
        // 200 frames of 1/60 s is about 3.33 s, still under the 3.5 s InitTimer set in Curve. Here
        // the ship's x rotation must still be 0; the 20 more frames carry time past 3.5 s, and
        // only then must it be negative.
        Frames(200, 1f / 60);
        Vector3[] points = Drawn(line);
        // The line is built with 40 points, and the loop sphere stays hidden for a sine path.
        Assert.Equal((40, false), (points.Length, sphere.activeSelf));
        Assert.True(Vector3.Distance(points[0], new Vector3(3.711f, -3.753f, 10.777f)) < 0.001f);
        Assert.Equal(0.239, Vector3.Distance(points[0], points[1]), 3);
        // The mover is moved under ShipContainer and starts on the first drawn point.
        Assert.True(curve.transform.parent == ship && curve.transform.localPosition == points[0]);
        Assert.Equal(0, ship.rotation.x);
        Frames(20, 1f / 60);
        Assert.True(ship.rotation.x < 0);
        Input.SetKey(KeyCode.UpArrow, false);

        curve.Speed = 3;
        Frames(1, 1f / 60);
        // At speed 3 one frame of 1/60 s moves it 3/60 = 0.05 along the line.
        Assert.Equal(0.05, Vector3.Distance(points[0], curve.transform.localPosition), 4);
        float length = Enumerable.Range(1, 39).Sum(i => Vector3.Distance(points[i - 1], points[i]));
        // Length is the sum of the 39 segment lengths. Frames at 0.05 per frame cover the whole
        // line plus 2 more units, enough to reach the end and turn.
        Frames((int)((length + 2) / 0.05f), 1f / 60);
        // With Circuit the mover must be within 3 units of the last point; without it, back within
        // 3 units of the first.
        Assert.True(Vector3.Distance(curve.transform.localPosition, circuit ? points[39] : points[0]) < 3f);
    }

    [Theory]
    [InlineData(1, false)]
    [InlineData(2, true)]
    [InlineData(6, false)]
    public void OtherShapesTurnTheSineMoverOff(int forme, bool sphereShown)
    {
        // Shapes 1, 2 and 6 must disable the sine mover and leave the line with no points; only
        // the circle, shape 2, shows the loop sphere.
        var curve = Curve(s => s.FormeType = forme, out LineRenderer line, out GameObject sphere);
        Frames(200, 1f / 60);
        Assert.Equal((false, sphereShown, 0), (curve.enabled, sphere.activeSelf, line.positionCount));
    }

    static Curve_CibleVR Curve(Action<SessionParameters> set, out LineRenderer line, out GameObject sphere)
    {
        // The settings object comes first because Curve_CibleVR reads its shape and circuit
        // choice.
        Session(set);
        line = new GameObject("Line").AddComponent<LineRenderer>();
        line.transform.SetParent(new GameObject("ShipContainer").transform);
        new GameObject("CercleDalignement");
        // The out parameter is copied into a local because C# lambdas cannot capture out
        // parameters, and the lambda below needs the sphere.
        var shown = sphere = new GameObject("Sphere");
        // Starts inactive, so a later active sphere proves the mover turned it on.
        sphere.SetActive(false);
        var timer = new GameObject("Timer").AddComponent<ChangePositionViseur>();
        timer.InitTimer = 3.5f;
        var points = new GameObject("Points").AddComponent<GetPointsForLineRenderer>();
        points.enabled = false;
        return Make<Curve_CibleVR>("FlyerPlayership", c =>
        {
            Put(c, "ChangePositionViseur_script", timer);
            Put(c, "lastSystemPath", new GameObject("Last"));
            Put(c, "sphereForLoop", shown);
            Put(c, "getPointsForLineRenderer", points);
            Put(c, "Center", new GameObject("Center").transform);
        });
    }

    [Fact]
    public void TheSessionShowsItsProgressEndsAtItsTimeLimitAndNavigates()
    {
        // File.Copy without overwrite throws if Input.json is already beside the game, so this
        // test needs a clean folder.
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Input.json"), Beside("Input.json"));
        // Declared as 2 so the check after OpenCibleVrScene shows the value was replaced by 4.
        FsmVariables.GlobalVariables.Declare("Nombre de Mesure", 2);
        var session = Session(s => { s.Endcondition = true; s.SizeOfReticule = "3"; s.Taille = 2; });
        var panel = new GameObject("ParametrageSeance").transform;
        new GameObject("MouvementDropdown").AddComponent<Dropdown>().transform.SetParent(panel);
        var handler = new GameObject("InputCibleVR0CommunicationManagerHandler").AddComponent<CommunicationManagerHandler>();
        handler.transform.SetParent(panel);
        var count = new CommunicationParameter(new DictionaryStringString(), ParameterStatusType.GLOBAL_FSM, ParameterUIComponentType.INPUTFIELD, null, "Nombre de Mesure", new List<UnityEngine.Object>(), false, AParameter.Type.GLOBALPARAMETER, "", "", false) { Id = "NombreDeMesure" };
        handler.CommunicationModules.Add(new CommunicationModule());
        handler.CommunicationModules[0].Parameters[count.Id] = count;
        var loader = session.gameObject.AddComponent<LoadNextScene>();
        loader.ParametrageSeance = panel.gameObject;
        loader.OpenCibleVrScene();
        Assert.Equal(4, FsmVariables.GlobalVariables.GetFsmInt("Nombre de Mesure").Value);
        Frames(2);
        // A 1 m target at z 5: the detector's in ray at (0, 0, 5) hits it, and its out ray at x
        // 1.5 passes outside the cube's 0.5 m half-width.
        var cube = Cube(1, "Cible", new Vector3(0, 0, 5));
        ImageDetector();
        Until(10);
        // SizeOfReticule "3" gives a reticle scale of 0.3; after the restart with ViseurType 3 the
        // scale is 1.
        Assert.Equal(("CibleVR", 0.3f), (SceneManager.GetActiveScene().name, GameObject.Find("ReticuleRig").transform.localScale.x));
        Assert.Equal(("60 Secs", "Precision : 100 %", true, false), (Shown("Timer"), Shown("Pourcentage"), GameObject.Find("Start_Button") != null, GameObject.Find("End_Button") != null));

        Press(KeyCode.Space);
        // The target is kept in the reticle for about 87 % of the running time.
        void Track() { cube.SetActive(Score.PoucentageDeReussite < 87f); Player.Frame(0.02f); }
        while (Time.time < 25.2f) Track();
        // Space came at about 10 s, so at 25.2 s about 15 s have run and the 60 s timer shows 45.
        Assert.Equal(("45 Secs", "Precision : 87 %"), (Shown("Timer"), Shown("Pourcentage")));
        while (SceneManager.GetActiveScene().name == "CibleVR" && Time.time < 80) Track();
        Frames(5);
        // One end, the final 87 % kept on the persistent component and shown on Fin, and
        // Output.json written.
        Assert.Equal((1, 87f, "87 %", true), (Ends, session.GetComponent<ApplyParameterWhenCibleVrLoaded>().PourcentageReussite, Shown("Pourcentage"), File.Exists(Beside("Output.json"))));

        session.ViseurType = 3;
        // Restarting reloads CibleVR. An Escape there reaches Fin, so Ends becomes 2, and an
        // Escape on Fin goes back to Menu.
        UnityEngine.Object.FindObjectOfType<FinDeSessionManagerScene>().Recommencer();
        Frames(3);
        Assert.Equal(("CibleVR", Vector3.one), (SceneManager.GetActiveScene().name, GameObject.Find("ReticuleRig").transform.localScale));
        Press(KeyCode.Escape);
        Assert.Equal(("Fin", 2), (SceneManager.GetActiveScene().name, Ends));
        Press(KeyCode.Escape);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        // Fails if any logged line during the whole run begins with "Exception".
        Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void BackAtTheMenuTheMenusOwnManagerGoesAndThePersistentOneStays()
    {
        var apply = Session(s => { }).GetComponent<ApplyParameterWhenCibleVrLoaded>();
        GameObject copy = null;
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            // Every Menu load gets a second CibleVrManager, as the menu scene brings its own.
            if (scene.name == "Menu") copy = Make<SessionParameters>("CibleVrManager", s => { s.enabled = false; s.gameObject.AddComponent<ApplyParameterWhenCibleVrLoaded>().SceneMenu = "Menu"; }).gameObject;
        };
        Frames(1);
        apply.PourcentageReussite = 87;
        apply.MenuPrincipal();
        Frames(3);
        // The bool casts use Unity's object check, false once destroyed: the menu's copy must go
        // while the persistent one stays and keeps 87.
        Assert.Equal((true, false, 87f), ((bool)apply, (bool)copy, apply.PourcentageReussite));
    }

    [Fact]
    public void AResizeAfterTheSightTypeChangesScalesTheNewTypesReticle()
    {
        var session = Session(s => (s.ViseurType, s.SizeOfReticule, s.DropDownPositionViseur) = (1, "2", Choice(0)));
        var head = new GameObject("ReticuleRig").transform;
        var hand = new GameObject("Hand").transform;
        // Disabled, with the hand as its ReticuleRig, so only ResizeReticule decides which reticle
        // is scaled.
        Make<InterchangeIndexController>("[CameraRig]", i => (i.enabled, i.ReticuleRig) = (false, hand.gameObject));
        session.ResizeReticule();
        session.DropDownPositionViseur.GetComponent<Dropdown>().value = 1;
        session.PositionViseurFunction();
        session.ResizeReticule();
        // The first resize, sight position 0, scales the head reticle; after switching to position
        // 1, the second resize scales the hand reticle only.
        Assert.Equal((new Vector3(0.2f, 0.2f, 0.2f), new Vector3(2.4f, 2.4f, 1)), (head.localScale, hand.localScale));
    }

    static GameObject Choice(int value)
    {
        var dropdown = new GameObject("Dropdown").AddComponent<Dropdown>();
        // Five options, so any value from 0 to 4 is a valid choice.
        dropdown.AddOptions(new List<string> { "0", "1", "2", "3", "4" });
        dropdown.value = value;
        return dropdown.gameObject;
    }

    static GameObject Field(string text)
    {
        var field = new GameObject("Field").AddComponent<InputField>();
        field.text = text;
        return field.gameObject;
    }

    [Fact]
    public void SettingsAreReadFromThePanelAndItsGroupsFollowTheChoices()
    {
        FsmVariables.GlobalVariables.Declare("FormeTypeGlobal", 0);
        var label = new GameObject("Repetitions").AddComponent<Text>();
        var slider = new GameObject("Size").AddComponent<Slider>();
        slider.maxValue = 10;
        slider.value = 3;
        var session = Make<SessionParameters>("CibleVrManager", s =>
        {
            (s.DropDownTailleLigne, s.InputFieldSpeed, s.SliderReticulesize, s.InputFieldReticulesize) = (Choice(0), Field("1.5"), slider.gameObject, Field(""));
            (s.DropDownCircuit, s.DropDownBezier, s.DropDownDisparition) = (Choice(1), Choice(0), Choice(1));
            (s.InputfieldDisparitionIntervale, s.InputfieldDisparitionPendant, s.RepositionnementRepetitionsUIText) = (Field("2"), Field("1"), label.gameObject);
            (s.DropDownSensCercle, s.DropDownDiametreCercle) = (Choice(1), Choice(1));
            (s.Taille, s.Speed) = (8, "1");
        });
        Frames(1);
        // The widgets override the fields set in code: Taille 8 becomes 2 from size choice 0,
        // Speed "1" becomes "1.5", and slider value 3 gives "3"; choice 1 turns Circuit and
        // Disparition on.
        Assert.Equal((2f, "1.5", "3", true, true, "2", "1"), (session.Taille, session.Speed, session.SizeOfReticule, session.Circuit, session.Disparition, session.DisparitionIntervale, session.DisparitionPendant));
        Frames(260);
        // After 260 frames the repetition count is 12, and its label shows the same number.
        Assert.Equal((12f, "12"), (session.RepositionnementRepetitions, label.text));
        // FormeTypeCercle sets shape 2, size 4 and direction true, and copies the shape into the
        // FormeTypeGlobal FSM variable.
        session.FormeTypeCercle();
        Assert.Equal((2, 4f, true, 2), (session.FormeType, session.Taille, session.Sens, FsmVariables.GlobalVariables.FindFsmInt("FormeTypeGlobal").Value));
        for (int i = 0; i < 7; i++) session.RepositionnementFunctionPlus();
        Assert.Equal((24f, "24"), (session.RepositionnementRepetitions, label.text));

        var toggles = Enumerable.Range(0, 5).Select(i => new GameObject("Toggle").AddComponent<Toggle>()).ToArray();
        var groups = Enumerable.Range(0, 5).Select(i => new GameObject("Group")).ToArray();
        var fields = Enumerable.Range(0, 6).Select(i => new GameObject("Disparition")).ToArray();
        // Toggles 2 and 4 are on, yet only the fourth button group is expected to stay active.
        for (int i = 0; i < 5; i++) toggles[i].isOn = i == 1 || i == 3;
        var sens = Choice(1).GetComponent<Dropdown>();
        var arrow = new GameObject("Arrow").AddComponent<Text>();
        var ui = Make<OnOffUiFormeType>("Ui", u =>
        {
            for (int i = 0; i < 5; i++) Put(u, "Boutton" + (i + 1), toggles[i].gameObject);
            for (int i = 0; i < 5; i++) Put(u, "BouttonGroup" + (i + 1), groups[i]);
            string[] names = { "LabelDisparitionIntervalle", "InputFieldDisparitionIntervalle", "LabelDisparitionIntervalleSec", "LabelDisparitionPendant", "InputFieldDisparitionPendant", "LabelDisparitionPendantSec" };
            for (int i = 0; i < 6; i++) Put(u, names[i], fields[i]);
            (u.DropdownDisparition, u.LabelSensLigne, u.LabelSensLigneGlobal) = (Choice(0), sens.gameObject, arrow.gameObject);
            (u.LabelSensSinusoide, u.LabelSensSinusoideGlobal) = (new GameObject("Sinus"), new GameObject("SinusArrow"));
            u.LabelSensSinusoide.SetActive(false);
        });
        Frames(1);
        Assert.Equal(new[] { false, false, false, true, false }, groups.Select(g => g.activeSelf));
        // Disparition choice 0 hides all six interval and duration widgets.
        Assert.DoesNotContain(fields, f => f.activeSelf);
        // The direction labels follow session.Orientation: horizontal gives ← and →, vertical ↓
        // and ↑, and the global arrow copies option 1.
        ui.ChangeGDDGToHBBH();
        Assert.Equal(("←", "→", "→"), (sens.options[0].text, sens.options[1].text, arrow.text));
        session.Orientation = true;
        ui.ChangeGDDGToHBBH();
        Assert.Equal(("↓", "↑", "↑"), (sens.options[0].text, sens.options[1].text, arrow.text));
    }

    [Fact]
    public void TheReticleGoesOnTheHeadOrAHandAndTheControllersSwap()
    {
        Session(s => s.ViseurType = 1);
        GameObject right = new GameObject("Right"), left = new GameObject("Left"), warning = new GameObject("Warning"), head = new GameObject("Head");
        right.SetActive(false);
        left.SetActive(false);
        warning.SetActive(false);
        var eye = head.AddComponent<VREyeRaycaster>();
        head.transform.rotation = Quaternion.Euler(0, 90, 0);
        GameObject canvas = new GameObject("Canvas"), visual = new GameObject("Visual");
        visual.transform.SetParent(canvas.transform);
        visual.transform.localRotation = Quaternion.Euler(0, 0, 30);
        var viseur = Make<ChangementDePositionDuViseur>("Viseur", v =>
        {
            (v.ControllerRight, v.ControllerLeft, v.TextMessageMissingcontroller, v.Head, v.CanvasViseur, v.CanvasViseurVisuel) = (right, left, warning, head, canvas, visual);
            Put(v, "m_VR_device_manager", v.gameObject.AddComponent<VRDeviceManager>());
        });
        // With no VR device loaded the missing-controller warning is shown; once Oculus is loaded,
        // the right controller is on and holds the sight.
        Frames(1);
        Assert.True(warning.activeSelf);
        XRSettings.loadedDeviceName = "Oculus";
        Frames(1);
        Assert.Equal((true, false, right.transform), (right.activeSelf, left.activeSelf, viseur.transform.parent));
        // O moves the sight to the left controller and places it at Offset.
        Press(KeyCode.O);
        Assert.Equal((false, true, left.transform, true), (right.activeSelf, left.activeSelf, viseur.transform.parent, viseur.transform.localPosition == Offset));
        // ViseurTete moves the canvas onto the head at Offset and enables the eye raycaster,
        // without changing the visual's 30° tilt.
        viseur.ViseurTete = true;
        Frames(1);
        Assert.Equal((head.transform, true, true), (canvas.transform.parent, canvas.transform.localPosition == Offset, eye.enabled));
        Assert.True(visual.transform.localRotation == Quaternion.Euler(0, 0, 30));

        var rig = new GameObject("[CameraRig]").transform;
        var tracked = new[] { "Controller (right)", "Controller (left)" }.Select((name, i) =>
        {
            var controller = new GameObject(name).AddComponent<SteamVR_TrackedObject>();
            // Right starts at index 3 and left at 4.
            controller.index = (SteamVR_TrackedObject.EIndex)(3 + i);
            controller.transform.SetParent(rig);
            return controller;
        }).ToArray();
        var reticle = new GameObject("ReticuleRig").transform;
        reticle.SetParent(tracked[0].transform);
        rig.gameObject.AddComponent<InterchangeIndexController>();
        Frames(2);
        var indices = new List<int>();
        for (int i = 0; i < 2; i++)
        {
            Press(KeyCode.H);
            indices.AddRange(tracked.Select(t => (int)t.index));
        }
        // Each H swaps the two indices, so the two presses record 4, 3 and then 3, 4.
        Assert.Equal(new[] { 4, 3, 3, 4 }, indices);
        Press(KeyCode.J);
        Assert.Equal(tracked[1].transform, reticle.parent);
        // With the left controller inactive, H must log the connect message.
        tracked[1].gameObject.SetActive(false);
        Press(KeyCode.H);
        Assert.Contains("Please Connect Second Controller", Log);
    }

    static GameObject Cube(float size, string tag, Vector3 at)
    {
        var cube = new GameObject("Cube");
        // The collider size sets the target's extent; the hit tests below depend on it.
        cube.AddComponent<BoxCollider>().size = Vector3.one * size;
        (cube.tag, cube.transform.position) = (tag, at);
        return cube;
    }

    static GameObject Rays(params Vector3[] targets)
    {
        var holder = new GameObject("Rays").transform;
        foreach (Vector3 target in targets)
        {
            var ray = new GameObject("Ray").transform;
            ray.SetParent(holder);
            // Each child's world position is one ray target; a detector reads the rays it is given
            // from these children.
            ray.position = target;
        }
        return holder.gameObject;
    }

    static RaycastForTargetDetection ImageDetector()
    {
        return Make<RaycastForTargetDetection>("Detector", d =>
        {
            (d.Reticule, d.AllowReticleColor, d.DenyReticuleColor) = (new GameObject("Reticle").AddComponent<Image>().gameObject, Color.green, Color.red);
            (d.RaycastCibleStockIn, d.RaycastCibleStockOut) = (Rays(new Vector3(0, 0, 5)), Rays(new Vector3(1.5f, 0, 5)));
        });
    }

    static PlayMakerFSM FsmDetector(Vector3[] inRays, Vector3 outRay)
    {
        var reticle = new GameObject("GuiReticule").AddComponent<PlayMakerFSM>();
        // CibleDansViseur must exist before the detector runs, because tests read the lock from
        // it.
        reticle.FsmVariables.Declare("CibleDansViseur", false);
        Make<RayCastDetector>("FsmDetector", d => (d.GuiReticule, d.TagDeDetection, d.RaycastCibleStockIn, d.RaycastCibleStockOut) = (reticle.gameObject, "Cible", Rays(inRays), Rays(outRay)));
        return reticle;
    }

    [Fact]
    public void ALockedTargetIsReportedScoredAndBlinksOnceStatsRun()
    {
        Cube(1, "Cible", new Vector3(0, 0, 5));
        var image = ImageDetector();
        var fsm = FsmDetector(new[] { new Vector3(0, 0, 5) }, new Vector3(1.5f, 0, 5));
        // Disparition every 2 s for 1 s.
        Session(s => (s.Disparition, s.DisparitionIntervale, s.DisparitionPendant) = (true, "2", "1"));
        var score = new GameObject("ScoreManager").AddComponent<ScoreCalculator>();
        var cible = new GameObject("Target").AddComponent<MeshRenderer>();
        Make<EnableDisableCible>("Blink", b => b.Cible = cible.gameObject);
        Frames(2);
        Assert.Equal((true, Color.green, true), (image.CibleAcquise, image.Reticule.GetComponent<Image>().color, fsm.FsmVariables.FindFsmBool("CibleDansViseur").Value));
        Until(10);
        score.CommencerCalculStats();
        var shown = new List<bool>();
        // Stats start at 10 s, so the target must be visible at 11.9 s, hidden at 12.1 s and 12.9
        // s, and back at 13.1 s.
        foreach (float t in new[] { 11.9f, 12.1f, 12.9f, 13.1f })
        {
            Until(t);
            shown.Add(cible.enabled);
        }
        Assert.Equal(new[] { true, false, false, true }, shown);
        // The target stayed locked the whole time, so the score is 100.
        Assert.Equal(100f, score.PoucentageDeReussite);
    }

    [Theory]
    [InlineData(1, "Cible", true)]
    [InlineData(10, "Cible", false)]
    [InlineData(1, "Untagged", false)]
    public void TheImageReticleLocksOnATaggedTargetThatNoOutRayHits(float size, string tag, bool locks)
    {
        // The centre is 4.5 + size/2 away, so the front face is always at z 4.5. A 1 m cube spans
        // x ±0.5, which the out ray at x 1.5 misses; a 10 m cube spans ±5, which it hits.
        Cube(size, tag, new Vector3(0, 0, 4.5f + size / 2));
        var detector = ImageDetector();
        Frames(2);
        Assert.Equal((locks, locks ? Color.green : Color.red), (detector.CibleAcquise, detector.Reticule.GetComponent<Image>().color));
    }

    [Fact]
    public void AnOutRayHitDeniesTheFsmLockOnceTwoObjectsWereInView()
    {
        Cube(1, "Cible", new Vector3(0, 0, 5));
        var far = Cube(10, "Cible", new Vector3(0, 0, 20));
        // The far cube spans x from -5 to 5 at z 20, so while active the out ray at (4, 0, 20)
        // hits it; it is hidden only on the fourth step.
        var fsm = FsmDetector(new[] { new Vector3(0, 0, 5), new Vector3(3, 0, 20) }, new Vector3(4, 0, 20));
        var locks = new List<bool>();
        for (int i = 0; i < 4; i++)
        {
            far.SetActive(i < 3);
            Frames(1);
            locks.Add(fsm.FsmVariables.FindFsmBool("CibleDansViseur").Value);
        }
        // No lock before a first step has allowed it; then the out ray denies it while both are in view.
        Assert.Equal(new[] { false, false, false, true }, locks);
    }

    [Fact]
    public void TheGuideArcReachesTheInsectAndTheBugInTheReticleIsAimed()
    {
        var front = new GameObject("Front").transform;
        front.position = new Vector3(0, 0, 5);
        var spawner = new GameObject("Spawner").transform;
        var insect = new GameObject("Insect").transform;
        insect.SetParent(spawner);
        insect.position = new Vector3(5, 0, 0);
        var arrow = Make<ArrowDisplayer>("Arrow", a =>
        {
            a.gameObject.AddComponent<LineRenderer>();
            (a.Front, a.Spawner) = (front, spawner);
            (a.BehindCubeL, a.BehindCubeR) = (Cube(2, "Untagged", new Vector3(-3, 0, -3)).GetComponent<BoxCollider>(), Cube(2, "Untagged", new Vector3(3, 0, -3)).GetComponent<BoxCollider>());
        });
        Frames(1);
        // Half the distance from the front (0, 0, 5) to the insect (5, 0, 0) is 2.5√2 ≈ 3.54. That
        // gives 35 points and a width of 0.354 clamped to 0.35.
        float dist = 2.5f * Mathf.Sqrt(2);
        Assert.Equal(((int)(dist * 10), Mathf.Clamp(0.1f * dist, 0.25f, 0.35f)), (arrow.LRender.positionCount, arrow.LRender.startWidth));
        Assert.True(Drawn(arrow.LRender)[0] == new Vector3(0, 0, 2.5f));
        // Every point is 2.5 from the origin, so the arc keeps a fixed radius, starting halfway to
        // the front.
        Assert.All(Drawn(arrow.LRender), p => Assert.Equal(2.5, p.magnitude, 4));
        // After the insect is destroyed, the arc must be cleared within two frames.
        UnityEngine.Object.Destroy(insect.gameObject);
        Frames(2);
        Assert.Equal(0, arrow.LRender.positionCount);

        var bugs = Make<BugsDetector>("Bugs", b => { b.m_rayon = 1; b.m_GUI_reticule = new GameObject("Aim"); b.m_GUI_reticule.transform.position = Vector3.forward * 1.524f; });
        Frames(1);
        GameObject Bug(float angle)
        {
            var bug = new GameObject("Bug");
            // Bugs lie on a 2 m circle around the origin, turned by the given angle about the
            // vertical axis.
            bug.transform.position = Quaternion.Euler(0, angle, 0) * Vector3.forward * 2;
            bugs.AddBug(bug);
            return bug;
        }
        var placed = new[] { Bug(10), Bug(15) };
        var found = new List<GameObject>();
        for (int i = 0; i <= 2; i++)
        {
            Frames(1);
            found.Add(bugs.m_targeted ? bugs.m_target : null);
            // Only the 10° bug counts as aimed. After it is removed, the 15° bug alone is not
            // aimed, and after both are removed nothing is.
            if (i < 2) bugs.RemoveBug(placed[i]);
        }
        Assert.Equal(new[] { placed[0], null, null }, found);
    }

    [Fact]
    public void TheViewIsRecentredOnceAtStart()
    {
        Make<WaitAndResetView>("Reset");
        Frames(3);
        // The view is recentred exactly once in three frames, not once per frame.
        Assert.Equal(1, InputTracking.RecenterCount);
    }
}
