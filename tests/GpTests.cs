/*
 * Tests of the measure export, the GP input and output files, the GP lock mode, the rod test,
 * opacity, VR and preference actions, and the parameter model. Measures travel as FSM global
 * variables: the scripts read them, turn them into CommunicationParameters on a handler's first
 * module, and RefreshOutputFile writes those to Output.json next to the data folder.
 * RefreshInputFile reads Input.json from the same place back into globals and into the environment
 * dropdown. The helpers build parameters and handlers the same way in every test, so parameter
 * defaults come from Param.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using iTS.Abstracts;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.XR;
using Xunit;

public class GpTests : UnityTest
{
    static FsmVariables Globals { get { return FsmVariables.GlobalVariables; } }
    /// <summary>
    /// Files are resolved one folder above Application.dataPath, the place the GP files and gp.lock
    /// are read from and written to.
    /// </summary>
    static string Beside(string file) { return Application.dataPath + "/../" + file; }
    /// <summary>
    /// Reads a private instance field by reflection, for state the scripts do not expose.
    /// </summary>
    static object Field(object target, string name) { return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target); }
    static void Set(object target, string name, object value) { target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value); }

    /// <summary>
    /// Builds a GLOBAL_FSM parameter shown as an input field, bound to the named global, with the
    /// suffix " °"; the French name is set only when given, so a null French name leaves no
    /// "French" entry.
    /// </summary>
    static CommunicationParameter Param(string french, string global, AParameter.Type type = AParameter.Type.RESULTPARAMETER)
    {
        var p = new CommunicationParameter(new DictionaryStringString(), ParameterStatusType.GLOBAL_FSM, ParameterUIComponentType.INPUTFIELD, null, global, new List<UnityEngine.Object>(), false, type, "", " °", false);
        if (french != null) p.Name["French"] = french;
        return p;
    }

    static CommunicationManagerHandler Handler(params CommunicationParameter[] parameters)
    {
        return Make<CommunicationManagerHandler>("Handler", h =>
        {
            var module = new CommunicationModule();
            // Parameters are keyed by their own Id, the key that the clearing and removal checks
            // look up.
            foreach (var p in parameters) module.Parameters[p.Id] = p;
            h.CommunicationModules.Add(module);
        });
    }

    /// <summary>
    /// One frame down and one frame up, so a key-down check sees exactly one press.
    /// </summary>
    static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Frames(1);
        Input.SetKey(key, false);
        Frames(1);
    }

    [Fact]
    public void MeasuresAreRegisteredForExport()
    {
        // With a count of 2, only measures 1 and 2 are current.
        Globals.Declare("Nombre de Mesure", 2);
        Globals.Declare("Mesure 1 float", 12.34f);
        Globals.Declare("Mesure 2 float", -5.06f);
        // The handler starts with a stale measure 7, a head measure and an unrelated duration; the
        // frame below must drop only measure 7.
        var handler = Handler(Param("Mesure 7", "x"), Param("Mesure de tête 1", "y"), Param("Durée", "z"));
        var measures = Make<AddDynamicMeasures>("Measures");
        Make<VVSMeasuresGetter>("Getter", g => { g.DynamicMeasuresInstance = measures; g.HandlerInstance = handler; });
        // A getter with no handler is also present, to show that it adds nothing to the handler.
        Make<VVSMeasuresGetter>("Unlinked", g => g.DynamicMeasuresInstance = measures);
        Frames(1);
        var module = handler.CommunicationModules[0].Parameters.Values;
        Assert.Equal(new[] { "Durée", "Mesure 1", "Mesure 2", "Mesure de tête 1" }, module.Select(p => p.Name["French"]).OrderBy(n => n, StringComparer.Ordinal));
        var first = module.Single(p => p.Name["French"] == "Mesure 1");
        // The added measure gets an English name, the suffix " °", the global it reads from and
        // its full-precision value as text.
        Assert.Equal(("Measure 1", " °", "Mesure 1 float", "12.34"), (first.Name["English"], first.Suffix, first.GlobalVariable, first.Value));
        // The on-screen texts round to one decimal: 12.34 gives 12.3 and −5.06 gives −5.1.
        Assert.Equal(new[] { "12.3", "-5.1" }, measures.GetComponentsInChildren<Text>().Select(t => t.text));
        Assert.Equal(2, Log.Count(l => l == "<color=#88000>AddMeasuresToHandler : Added</color>"));

        Globals.Declare("Nombre de Mesure", 3);
        for (int i = 1; i <= 3; i++) Globals.Declare("Head " + i, 10f * i);
        Globals.Declare("HeadAngleAverage", 0f);
        measures.AddHeadAnglesToHandler(handler);
        // Head 1 to 3 hold 10, 20 and 30, so the average written back is 60 / 3 = 20.
        Assert.Equal(20f, Globals.GetFsmFloat("HeadAngleAverage").Value);
        // The average is exported as read-only.
        Assert.True(module.Single(p => p.GlobalVariable == "HeadAngleAverage").ReadOnly);

        var fields = Enumerable.Range(0, 24).Select(i => new GameObject("Field" + i).AddComponent<InputField>()).ToArray();
        var clone = Make<CloneVVSTmp>("Tmp", c => c.inputFields = fields);
        for (int i = 0; i < 24; i++)
        {
            var text = new GameObject("tmp" + i).AddComponent<Text>();
            text.text = "v" + i;
            text.transform.SetParent(clone.transform);
        }
        // After 45 frames the copy has not happened yet, so the last field is still empty.
        Frames(45);
        Assert.Equal("", fields[23].text);
        Frames(10);
        // By 55 frames all 24 texts have been copied in child order into the matching fields.
        Assert.Equal(Enumerable.Range(0, 24).Select(i => "v" + i), fields.Select(f => f.text));

        Globals.Declare("measureNumber", 2);
        var repo = Handler();
        Make<RepoMeasureGetter>("Repo").AddMeasureToHandler(repo);
        // With measureNumber 2, each measure i is bound to the global "Repo i" as a result
        // parameter.
        Assert.Equal(new[] { "Mesure 1 Repo 1 RESULTPARAMETER", "Mesure 2 Repo 2 RESULTPARAMETER" },
            repo.CommunicationModules[0].Parameters.Values.Select(p => p.Name["French"] + " " + p.GlobalVariable + " " + p.ParamType).OrderBy(s => s));
    }

    [Fact]
    public void MeasuresReachTheGpOutputFile()
    {
        float[] repo = { 10f, -4f, 6f };
        // Only Repo 1 to Repo 3 are declared, while 4 is passed below.
        for (int i = 1; i <= 3; i++) Globals.Declare("Repo " + i, repo[i - 1]);
        var handler = Handler();
        Make<ExportMeasuresToGP>("Export").AddMeasuresToCommunicationHandler(4, handler);
        var added = handler.CommunicationModules[0].Parameters.Values.OrderBy(p => p.Name["French"]).ToList();
        // A count of 4 yields three parameters, one per Repo global, with their values formatted
        // to one decimal.
        Assert.Equal(new[] { "10.0", "-4.0", "6.0" }, added.Select(p => p.Value));
        Assert.All(added, p => Assert.Equal((ParameterStatusType.GLOBAL_FSM, ParameterUIComponentType.INPUTFIELD), (p.Status, p.UIComponentType)));
        // The output file is written from the handler's parameters and read back below.
        handler.RefreshOutputFile();
        var output = (CommunicationSettings)CommunicationManager.ImportClass(Beside("Output.json"), typeof(CommunicationSettings), false);
        // Each exported entry keeps its French and English names, its formatted content and the "
        // °" suffix.
        Assert.Equal(new[] { "Mesure 1 / Measure 1 : 10.0 °", "Mesure 2 / Measure 2 : -4.0 °", "Mesure 3 / Measure 3 : 6.0 °" },
            output.Settings.SessionParametersManager.ParameterManager.Parameters.Values
                .Select(p => p.Name["French"] + " / " + p.Name["English"] + " : " + p.Content + p.Suffix).OrderBy(s => s));
    }

    [Theory]
    [InlineData(AParameter.Type.RESULTPARAMETER, true)]
    [InlineData(AParameter.Type.GLOBALPARAMETER | AParameter.Type.RESULTPARAMETER, true)]
    [InlineData(AParameter.Type.GLOBALPARAMETER, false)]
    [InlineData(AParameter.Type.GETPARAMETER | AParameter.Type.INPARAMETER, false)]
    public void OnlyResultParametersAreWritten(AParameter.Type type, bool written)
    {
        Handler(Param("Durée", "Durée", type)).RefreshOutputFile();
        var output = (CommunicationSettings)CommunicationManager.ImportClass(Beside("Output.json"), typeof(CommunicationSettings), false);
        Assert.Equal(written, output.Settings.SessionParametersManager.ParameterManager.Parameters.Count == 1);
    }

    [Fact]
    public void GpInputSetsTheEnvironmentAndGlobals()
    {
        // Input.json is copied from the test folder to the place RefreshInputFile reads it from.
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Input.json"), Beside("Input.json"));
        Globals.Declare("Nombre de Mesure", 2);
        var count = Param(null, "Nombre de Mesure", AParameter.Type.GLOBALPARAMETER);
        // The input entry is matched by Id, so the Id must equal the key used in the file.
        count.Id = "NombreDeMesure";
        Handler(count).RefreshInputFile();
        // The imported value replaces the global's earlier 2.
        Assert.Equal(4, Globals.GetFsmInt("Nombre de Mesure").Value);
        var dropdown = Make<DropdownEnvironmentGetter>("Environment", d => d.gameObject.AddComponent<TMP_Dropdown>()).GetComponent<TMP_Dropdown>();
        Frames(1);
        // The TextMeshPro dropdown is filled with the imported environments and the imported
        // choice is selected.
        Assert.Equal(("Forêt,Plage,Ville", 2), (string.Join(",", dropdown.options.Select(o => o.text)), dropdown.value));
    }

    [Fact]
    public void TheEnvironmentCaptionShowsTheImportedChoiceWhenItsIndexIsUnchanged()
    {
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Input.json"), Beside("Input.json"));
        var caption = new GameObject("Caption").AddComponent<Text>();
        caption.text = "C";
        Make<DropdownEnvironmentGetter>("Environment", d =>
        {
            var dropdown = d.gameObject.AddComponent<Dropdown>();
            dropdown.AddOptions(new List<string> { "A", "B", "C" });
            (dropdown.value, dropdown.captionText) = (2, caption);
        });
        Frames(1);
        // The caption must still show the imported environment's text.
        Assert.Equal("Ville", caption.text);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("{ \"Settings\": ")]
    public void AMissingOrMalformedInputFileChangesNothing(string content)
    {
        if (content != null) File.WriteAllText(Beside("Input.json"), content);
        Globals.Declare("Nombre de Mesure", 2);
        var count = Param(null, "Nombre de Mesure");
        count.Id = "NombreDeMesure";
        Handler(count).RefreshInputFile();
        var dropdown = Make<DropdownEnvironmentGetter>("Environment", d => d.gameObject.AddComponent<Dropdown>().AddOptions(new List<string> { "A", "B" })).GetComponent<Dropdown>();
        Frames(1);
        // Neither case touches the global or the dropdown options.
        Assert.Equal((2, "A,B"), (Globals.GetFsmInt("Nombre de Mesure").Value, string.Join(",", dropdown.options.Select(o => o.text))));
        // Each failed import logs a warning.
        Assert.Contains(Log, l => l.StartsWith("Warning: Can't import"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void GpModeFollowsTheLockFile(bool gpLock)
    {
        if (gpLock) File.WriteAllText(Beside("gp.lock"), "");
        // Both end scenes are registered so the scene reached after Quit can be told apart.
        Player.Scenes = new[] { "Menu", "VVS Fin de seance", "VVS Fin de seance GP" };
        Button button = new GameObject("Button").AddComponent<Button>(), other = new GameObject("Other").AddComponent<Button>();
        // One script exits the app and hides its button at start when gp.lock exists beside the
        // application.
        Make<OnFileExistsUtils>("Utils", u => { u.Filepath = "gp.lock"; u.RelativeToApplication = true; u.ChangingButton = button; u.TriggerAtStartExitApp = u.TriggerAtStartDisableButton = true; });
        // A script with no file path leaves its button active in both cases.
        Make<OnFileExistsUtils>("Empty", u => { u.RelativeToApplication = true; u.ChangingButton = other; u.TriggerAtStartDisableButton = true; });
        Frames(1);
        Assert.Equal((gpLock, !gpLock, gpLock, true), (GestionPatient.IsOn(), button.gameObject.activeSelf, Player.QuitRequested, other.gameObject.activeSelf));
        Assert.False(Make<OnFileExistsUtilsVA>("VA").ExitAppOnCondition());
        // Quit loads the GP end scene only when the lock file is present.
        Make<VVS_RT_Manager>("Rod").Quit();
        Frames(1);
        Assert.Equal(gpLock ? "VVS Fin de seance GP" : "VVS Fin de seance", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RodTestStoresEachAnswerAndEnds()
    {
        var eye = new GameObject("Eye").transform;
        eye.localEulerAngles = new Vector3(0, 0, 359);
        var arrows = Enumerable.Range(0, 4).Select(i => new GameObject("Arrow" + i)).ToArray();
        Text head = new GameObject("Head").AddComponent<Text>(), rod = new GameObject("RodAngle").AddComponent<Text>();
        var fsm = new GameObject("Rotation").AddComponent<PlayMakerFSM>();
        // The private eye, arrows and UI texts are set by reflection on every rod manager the test
        // builds.
        Action<VVS_RT_Manager> setup = m => { Set(m, "m_cam_eye", eye); Set(m, "m_arrows", arrows); Set(m, "m_angle_head_UI", head); Set(m, "m_angle_ROD_UI", rod); m.FSM_rot = fsm; };
        var vvs = Make("Rod", setup);
        Frames(1);
        // Four measures are set, so the test ends after the fourth answer.
        vvs.SetTotalMesure(4);
        // The alternate list of 10 starts with −10, so the rod begins at 350 degrees, shows the
        // first arrow and rotates right.
        vvs.CreateAlternateList(10);
        vvs.VerticalHorizontal(true);
        vvs.StartUpdate();
        Assert.Equal(350f, vvs.transform.localEulerAngles.z, 3);
        Assert.Equal(new[] { true, false, false, false }, arrows.Select(a => a.activeSelf));
        Assert.Equal("RotateRight", fsm.LastEvent);
        Frames(1);
        // The eye roll of 359 is read as a head angle of 1.0 and the rod at 350 as 10.0, each with
        // its own colour.
        Assert.Equal(("1.0", Color.green, "10.0", Color.red), (head.text, head.color, rod.text, rod.color));
        // Space stores the rod and head angles, and the next trial starts on the other side: rod
        // at 10, second arrow, RotateLeft.
        Press(KeyCode.Space);
        Assert.Equal(10f, vvs.m_angles_result[0], 3);
        Assert.Equal(1f, vvs.m_angles_head_result[0], 3);
        Assert.Equal(10f, vvs.transform.localEulerAngles.z, 3);
        Assert.Equal((true, "RotateLeft", false), (arrows[1].activeSelf, fsm.LastEvent, vvs.m_end));
        // Three more answers reach the four measures and end the test.
        for (int i = 0; i < 3; i++) Press(KeyCode.Space);
        Assert.Equal((true, 4), (vvs.m_end, vvs.m_angles_result.Count));

        var horizontal = Make("Horizontal", setup);
        horizontal.SetTotalMesure(4);
        horizontal.CreateList(10);
        horizontal.CreateLinearList(10);
        horizontal.VerticalHorizontal(false);
        horizontal.StartUpdate();
        // In horizontal mode the rod starts from 90, so the first −10 gives 80 with the fourth
        // arrow.
        Assert.Equal(80f, horizontal.transform.localEulerAngles.z, 3);
        Assert.True(arrows[3].activeSelf);
        // The combined lists hold five angles for four measures.
        Assert.Equal(new[] { 10f, 10f, 10f, -10f, -10f }, (List<float>)Field(horizontal, "m_angle"));
    }

    [Fact]
    public void OpacityFollowsTheSlider()
    {
        // The slider starts from the global opacity, here 0.1.
        Globals.Declare("Color Opacity", 0.1f);
        var slider = new GameObject("Slider").AddComponent<Slider>();
        var ball = new GameObject("Ball").AddComponent<MeshRenderer>();
        ball.sharedMaterial = new Material(Shader.Find("Standard"));
        Make<OpacityManager>("Opacity", o => { o.slider = slider; o.targetRenderer = ball; });
        Frames(1);
        // That opacity gives the asserted alpha of 0.565 on the material.
        Assert.Equal(0.565f, ball.material.color.a, 3);
        Input.SetKey(KeyCode.KeypadPlus, true);
        // Holding keypad plus for 25 frames raises the slider to 0.6.
        Frames(25);
        Input.SetKey(KeyCode.KeypadPlus, false);
        Assert.Equal(0.6f, slider.value, 3);
        slider.value = 0.005f;
        Frames(1);
        // At a slider value of 0.005 the material turns a grey of 0.25 with zero alpha.
        Assert.Equal(new Color(0.25f, 0.25f, 0.25f, 0f), ball.material.color);
    }

    [Fact]
    public void VrActionsSetReadAndReport()
    {
        var fsm = new GameObject("FSM").AddComponent<PlayMakerFSM>();
        var set = new SetRenderScale();
        set.Reset();
        set.RenderScale.Value = 1.5f;
        var get = new GetRenderScale();
        get.Reset();
        // The set action runs first, so the get action reads the new render scale in the same
        // entry.
        fsm.Enter(set, get);
        Assert.Equal((1.5f, true), (get.StoreValue.Value, set.Finished && get.Finished));
        XRSettings.loadedDeviceName = "Oculus";
        // The device type event follows XRSettings.loadedDeviceName.
        fsm.Enter(new GetVRDeviceType { IsOculus = new FsmEvent("IsOculus") });
        Assert.Equal("IsOculus", fsm.LastEvent);
        fsm.Enter(new IsPresent { NotPresent = new FsmEvent("NotPresent") });
        Assert.Equal("NotPresent", fsm.LastEvent);
        fsm.Enter(new Recenter(), new SetIsEnabled { Enable = true }, new IsShowDeviceViewEnabled { Enabled = new FsmEvent("Shown") });
        // Each action runs once on entry: one recenter, XR enabled, and the device view event
        // sent.
        Assert.Equal((1, true, "Shown"), (InputTracking.RecenterCount, XRSettings.enabled, fsm.LastEvent));
        var everyFrame = new Recenter { EveryFrame = true };
        fsm.Enter(everyFrame);
        Frames(3);
        // The every-frame recenter adds one on entry (2) and one per frame (3 more, giving 5), and
        // never finishes.
        Assert.Equal((5, false), (InputTracking.RecenterCount, everyFrame.Finished));
    }

    [Fact]
    public void SavedPreferencesBranchDeleteAndFlush()
    {
        string file = Path.Combine(Player.PersistentDataPath, "PlayerPrefsQ.txt");
        // The preference file holds plain key=value lines.
        File.WriteAllLines(file, new[] { "volume=0.8", "language=fr" });
        var fsm = new GameObject("FSM").AddComponent<PlayMakerFSM>();
        Func<string, bool, PlayerPrefsQHasKey> hasKey = (key, before) => new PlayerPrefsQHasKey { key = key, variable = new FsmBool { Value = before }, trueEvent = new FsmEvent("yes"), falseEvent = new FsmEvent("no") };
        fsm.Enter(hasKey("volume", false));
        Assert.Equal("yes", fsm.LastEvent);
        // Deleting the key removes it, so the next check sends the false event.
        fsm.Enter(new PlayerPrefsQDeleteKey { key = "volume" }, new PlayerPrefsQDeleteKey { key = "" }, hasKey("volume", true));
        Assert.Equal("no", fsm.LastEvent);
        fsm.Enter(hasKey("", true));
        Assert.Equal("yes", fsm.LastEvent);
        var save = new PlayerPrefsQSave { saveDone = new FsmBool(), finishEvent = new FsmEvent("saved") };
        fsm.Enter(new PlayerPrefsQDebugPath(), save);
        Assert.Equal((true, "saved", true), (save.saveDone.Value, fsm.LastEvent, save.Finished));
        // Save writes the file without the deleted key.
        Assert.Equal(new[] { "language=fr" }, File.ReadAllLines(file));
        // The debug action logs the full file path.
        Assert.Contains(Player.PersistentDataPath + "/PlayerPrefsQ.txt", Log);
        Make<PlayerPrefsQProxyScript>("PlayerPrefsQProxy");
        fsm.Enter(new PlayerPrefsQDeleteAll());
        // With the proxy in the scene, the pending DeleteAll is written out when the application
        // quits, leaving the file empty.
        Application.Quit();
        Assert.Empty(File.ReadAllLines(file));
    }

    [Fact]
    public void ListenerIsMutedAtStart()
    {
        var wait = Make<WaitBeforeListen>("Listener", w => w.gameObject.AddComponent<AudioListener>());
        var listener = wait.GetComponent<AudioListener>();
        // Four half-second frames, 2 s in all, keep the listener off.
        Frames(4, 0.5f);
        Assert.False(listener.enabled);
        Frames(1, 0.5f);
        // The fifth frame, at 2.5 s, turns it on, and the waiting script removes itself.
        Assert.True(listener.enabled);
        Assert.Null(listener.GetComponent<WaitBeforeListen>());
    }

    [Fact]
    public void FsmGetsTheLineBreak()
    {
        Assert.Equal(Environment.NewLine, Make<NewLineForFSM>("NewLine").GetNewLine());
    }

    [Fact]
    public void ParametersCloneAndSubmodulesKeepTheirOwnManager()
    {
        var p = new AParameter(new Dictionary<string, string> { { "fr", "Direction" } }, null, true, AParameter.Type.INPARAMETER, "°", null);
        // Prefix defaults to an empty string when null is passed.
        Assert.Equal("", p.Prefix);
        Assert.Matches("^[0-9a-f]{32}$", p.Id);
        // Clone is equal to the original, while the copy constructor gives a parameter that is not
        // equal to it.
        Assert.True(p.Clone() == p);
        Assert.False(new AParameter(p) == p);
        var given = new ParameterManager();
        var submodule = new ASubmodule("Sub", given);
        submodule.AddParameter("direction", p);
        // A submodule keeps its own manager, so the manager passed in is left empty.
        Assert.Empty(given.Parameters);
        Assert.Same(p, submodule.ParameterManager.Parameters["direction"]);
        Assert.Contains(p.Clone(), new HashSet<AParameter> { p });
        var sub = new LevelSubmodule { Level = 3 };
        sub.AddParameter("direction", p);
        var subClone = sub.Clone();
        // Cloned submodules and steps are equal to their originals, hash alike and keep subclass
        // fields such as Level.
        Assert.Contains(subClone, new HashSet<ASubmodule> { sub });
        Assert.Equal(3, ((LevelSubmodule)subClone).Level);
        // The clone gets its own manager that holds an equal parameter.
        Assert.NotSame(sub.ParameterManager, subClone.ParameterManager);
        Assert.Equal(p, subClone.ParameterManager.Parameters["direction"]);
        var step = new LevelStep { Level = 4 };
        Assert.Contains(step.Clone(), new HashSet<AStep> { step });
        Assert.Equal(4, ((LevelStep)step.Clone()).Level);
    }

    class LevelSubmodule : ASubmodule { public int Level; }
    class LevelStep : AStep { public int Level; }

    [Theory]
    [InlineData("Mesure 1", false, true)]
    [InlineData("Mesure 12", false, true)]
    [InlineData("Mesure 0", false, false)]
    [InlineData("Mesure de tête 1", false, false)]
    [InlineData("Mesure de tête 1", true, true)]
    [InlineData("Moyenne des angles de tête", true, false)]
    [InlineData(null, false, false)]
    public void ClearingRemovesMeasuresByFrenchName(string french, bool headAngles, bool removed)
    {
        var p = Param(french, "x");
        var handler = Handler(p);
        var measures = Make<AddDynamicMeasures>("Measures");
        if (headAngles) measures.ClearHeadAnglesIntoHandler(handler);
        else measures.ClearMeasuresIntoHandler(handler);
        Assert.Equal(!removed, handler.CommunicationModules[0].Parameters.ContainsKey(p.Id));
    }
}
