/*
 * Tests of the core scene, input, window and licence scripts, each run on a fresh scene through
 * the UnityTest harness. A test builds components with Make, drives simulated frames with Frames
 * (count and, where given, seconds per frame), sets keys with Input.SetKey and checks the shared
 * Log, the scene manager and Player flags. Several tests depend on frame timing, so the number of
 * frames and their length are part of what is checked.
 */
using System;
using System.IO;
using System.Linq;
using LorreNix.Debugger;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CoreTests : UnityTest
{
    [Fact]
    public void LaunchRunsTheMenuWithoutExceptions()
    {
        // The entry point is a static non-public Main found by reflection on the Example type, so
        // renaming it or making it public breaks this lookup.
        var entry = Type.GetType("Example, Example").GetMethod("Main", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
        // The single argument "120" matches the frame count asserted below, so the run lasts
        // exactly that many frames before Main returns 0.
        int result = (int)entry.Invoke(null, new object[] { new[] { "120" } });
        Assert.Equal(0, result);
        Assert.Equal(120, Time.frameCount);
        // A settings-file lookup line in the log shows that the licence switcher was queried
        // during the run.
        Assert.Contains(Log, l => l.StartsWith("GetXmlSettingsFile for CibleVR"));
        Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));

        // The menu's scene loader goes with the scene that it replaces, so it loads once.
        UnityEngine.Object.FindObjectOfType<LoadScene>().LoadSingleScene("Menu");
        // Twelve frames of 0.25 s cover 3 s, well past the one-second load delay, so a second load
        // would have had time to appear in the log.
        Frames(12, 0.25f);
        Assert.Single(Log, l => l.Contains("Load scene Menu"));
    }

    [Fact]
    public void LoadSingleSceneBlanksTheCameraThenLoadsAfterOneSecond()
    {
        // The camera is handed to the loader through m_camera so its blanking can be checked right
        // after the call, with no frame in between.
        var camera = new GameObject("Camera").AddComponent<Camera>();
        var loader = Make<LoadScene>("Loader", l => l.m_camera = camera);
        string loaded = null;
        SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
        loader.LoadSingleScene("B");
        Assert.Equal(0, camera.cullingMask);
        Assert.Equal(Color.black, camera.backgroundColor);
        // Three frames of 0.25 s add up to 0.75 s, still short of the one-second wait, so no scene
        // may be loaded yet.
        Frames(3, 0.25f);
        Assert.Null(loaded);
        // The fourth 0.25 s frame reaches 1.0 s and the load happens on it.
        Frames(1, 0.25f);
        Assert.Equal("B", loaded);
        // The loader lived in the replaced scene, so Unity's null check reports it destroyed after
        // a single load.
        Assert.True(loader == null);
        Assert.Equal("B", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LoadByIndexReplacesAndAdditiveKeepsTheScene()
    {
        var loader = Make<LoadScene>("Loader");
        // An additive load keeps the loader's scene, so the loader survives and two scenes are
        // open.
        loader.LoadAdditiveScene("B");
        Frames(1);
        Assert.True(loader != null);
        Assert.Equal(2, SceneManager.sceneCount);
        // Loading build index 0 as a single scene unloads both open scenes, including the loader's
        // own.
        loader.LoadSingleScene_i(0);
        Frames(1);
        Assert.True(loader == null);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, SceneManager.sceneCount);
    }

    [Fact]
    public void EscapeFiresOncePerPress()
    {
        var menu = Make<ReturnToMenu>("Return");
        int fired = 0;
        menu.onEscapePressed.AddListener(() => fired++);
        // The key stays held for three frames but must fire only once, on the press itself.
        Input.SetKey(KeyCode.Escape, true);
        Frames(3);
        Assert.Equal(1, fired);
        Input.SetKey(KeyCode.Escape, false);
        Frames(1);
        // Releasing for one frame and pressing again must fire a second time.
        Input.SetKey(KeyCode.Escape, true);
        Frames(1);
        Assert.Equal(2, fired);
    }

    /// <summary>
    /// Counts OnApplicationQuit calls so the test can check that each Quit path sends the message.
    /// </summary>
    class QuitListener : MonoBehaviour
    {
        public int quits;
        void OnApplicationQuit() { quits++; }
    }

    [Fact]
    public void QuitRequestsTheHostToStopAndSendsOnApplicationQuit()
    {
        var listener = Make<QuitListener>("Listener");
        Make<ApplicationManager>("Manager").Quit();
        Assert.True(Player.QuitRequested);
        // The flag is cleared so the next assertion shows that LoadScene.Quit sets it on its own.
        Player.QuitRequested = false;
        Make<LoadScene>("Loader").Quit();
        Assert.True(Player.QuitRequested);
        // Two quits through two different scripts give two OnApplicationQuit messages.
        Assert.Equal(2, listener.quits);
    }

    [Fact]
    public void OpenURLSkipsTheEmptyString()
    {
        var url = Make<OpenURL>("Url");
        // An empty URL must not reach the log at all.
        url.ApplicationOpenURL("");
        Assert.Empty(Log);
        url.ApplicationOpenURL("https://example.org");
        Assert.Equal(new[] { "OpenURL https://example.org" }, Log);
    }

    [Fact]
    public void ASecondInstanceIsRemovedAndTheFirstSurvivesALoad()
    {
        // Two instances are created in the same scene and the second one is removed.
        var first = Make<OnlyOneInstance>("First");
        var second = Make<OnlyOneInstance>("Second");
        // A single-mode load replaces the scene, so the first instance survives only because it is
        // kept across loads.
        SceneManager.LoadScene("B");
        Frames(1);
        Assert.True(first != null);
        Assert.True(second == null);
    }

    [Fact]
    public void FullscreenSetsTheResolutionThenMovesAndMaximisesTheWindow()
    {
        string log = Path.Combine(Directory.GetCurrentDirectory(), "user32.log");
        // The log is deleted first so the lines read below come from this run alone.
        File.Delete(log);
        Screen.width = 1280;
        Screen.height = 720;
        // The screen starts at 1280 by 720 in fullscreen, and these are the sizes the window calls
        // must repeat.
        Screen.fullScreen = true;
        Make<ApplyFullscreen>("Fullscreen");
        Frames(1);
        Assert.False(Screen.fullScreen);
        // Order matters: the resolution is set, windowed, before the window is fetched, moved to
        // 0,0 at the screen size and then shown.
        Assert.Equal(new[] { "GetActiveWindow", "MoveWindow 1 0 0 1280 720 1", "ShowWindowAsync 1 3" }, File.ReadAllLines(log));
        var second = Make<ApplyFullscreen>("Second");
        Frames(1);
        // The second instance removes only its component, since its GameObject is still there
        // afterwards.
        Assert.True(second == null);
        Assert.True(second.gameObject != null);
    }

    [Fact]
    public void AwakeDeactivatesThenActivatesTheListedObjects()
    {
        var a = new GameObject("A");
        var b = new GameObject("B");
        b.SetActive(false);
        Make<OnAwakeActivations>("Activations", o =>
        {
            // Null entries in both arrays are skipped without error, and the checks run right
            // after creation, so the switching happens in Awake.
            o.desactiveOnAwake = new[] { a, null };
            o.activeOnAwake = new[] { null, b };
        });
        Assert.False(a.activeSelf);
        Assert.True(b.activeSelf);
    }

    [Theory]
    [InlineData("3", "3")]
    [InlineData(" 3", "-1")]
    [InlineData("9", "-1")]
    [InlineData(null, "-1")]
    public void PanelFileAcceptsOnlyTheEightPanels(string content, string expected)
    {
        // A trailing newline is added to every written value, so the reader must tolerate it.
        if (content != null) File.WriteAllText(Path.Combine(Folder, "Pannel.txt"), content + "\n");
        Assert.Equal(expected, Make<PhysioVR_LoadPannel>("Panel").GetPannel());
    }

    [Fact]
    public void LicenceSettingsFollowTheEdition()
    {
        // Before any switcher exists, GetLicence throws, so a switcher must be in the scene first.
        Assert.Throws<NullReferenceException>(() => QLMLicenseSwitcher.GetLicence());
        var switcher = Make<QLMLicenseSwitcher>("Switcher", s => s.licenceType = QLMLicenseSwitcher.LicenceType.CibleVR);
        // The file name is built from the edition and from major and minor versions 0 and 61, as
        // the next asserts confirm.
        Assert.Equal("CibleVR 0.61.lw.xml", QLMLicenseSwitcher.GetXmlSettingsFile());
        var lic = QLMLicenseSwitcher.GetLicence();
        Assert.Equal((10, "CibleVR", 0, 61), (lic.ProductID, lic.ProductName, lic.MajorVersion, lic.MinorVersion));
        Assert.Equal(QlmLicenseLib.QlmEncryptionAlgorigthm.AES, lic.EncryptionAlgorithm);
        Assert.Equal(QlmLicenseLib.EStoreKeysTo.StoreKeysInXmlLicenseFile, lic.StoreKeysLocation);
        // Changing licenceType on the live switcher changes the next GetLicence result with no
        // rebuild.
        switcher.licenceType = QLMLicenseSwitcher.LicenceType.SimulationAutoroutiere;
        Assert.Equal(8, QLMLicenseSwitcher.GetLicence().ProductID);
    }

    [Fact]
    public void SequenceStartsAtOnceAndEndsAfterFiveRealSeconds()
    {
        var tester = Make<Tester>("Tester", t => t.sequenceIndex = 3);
        int started = -1, ended = 0;
        tester.StartSequence.AddListener(i => started = i);
        tester.EndSequence.AddListener(() => ended++);
        tester.Trigger_Start = true;
        // Game time is frozen, so the five-second wait can only be measured in real time.
        Time.timeScale = 0;
        Frames(1, 1f);
        // The sequence starts on the first frame and clears the trigger, so it starts only once.
        Assert.Equal(3, started);
        Assert.False(tester.Trigger_Start);
        // Started at 1 s, so by 5 s only four of the five seconds have passed and no end has
        // fired.
        Frames(4, 1f);
        Assert.Equal(0, ended);
        // At 6 s the five seconds since the start are over and EndSequence fires once.
        Frames(1, 1f);
        Assert.Equal(1, ended);
    }

    [Fact]
    public void TaggedLogsCarryTheirColourAndLevel()
    {
        LorreNix.Debugger.Debug.Log("Serial port opened", "PlatformCommunicationManager", DebugType.PLATFORM);
        LorreNix.Debugger.Debug.LogError("failed", "", null);
        // A tagged message is prefixed with a bold bracketed tag wrapped in a colour, then the
        // caller name; an error gets an "Error: " prefix and a colour, and the empty caller and
        // null type add nothing.
        Assert.Equal(new[] { "<color=#ffa500><b>[PLATFORM]</b></color> PlatformCommunicationManager : Serial port opened", "Error: <color=#ff0000>failed</color>" }, Log);
    }

    [Fact]
    public void TransformsMoveAsTheirScriptsSay()
    {
        // A speed of 90 over one 0.5 s frame turns the ship by 45 degrees the negative way, read
        // back as 360 − 45 = 315.
        var ship = Make<RotateVaisseau>("Ship", r => r.speed = 90);
        var parent = new GameObject("Parent");
        parent.transform.eulerAngles = new Vector3(0, 45, 0);
        // The keeper sits under a parent turned 45 degrees yet must keep a world rotation of
        // identity.
        var keeper = Make<KeepOriginalRotation>("Keeper", null, parent.transform);
        var rig = new GameObject("Rig");
        Make<AdjustCamera>("Adjust", a => a.CameraRig = rig);
        Frames(1, 0.5f);
        Assert.Equal(315f, ship.transform.eulerAngles.y, 3);
        Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, keeper.transform.rotation), 3);
        Input.SetKey(KeyCode.UpArrow, true);
        Frames(10);
        // Ten frames with the up arrow held raise the rig by 0.01 in total.
        Assert.Equal(0.01f, rig.transform.position.y, 5);
    }
}
