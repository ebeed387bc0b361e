// The start: plays the Unity player's part for the launch scene (the menu, build index 0).
// Usage: dotnet run --project example [-- frames]   (default: until Application.Quit, at most 600 frames)
using System;
using System.IO;
using LorreNix.MotionPlatformPackage;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

static class Example
{
    static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 600;
        Player.Scenes = new[] { "Menu" };
        string root = Path.Combine(Path.GetTempPath(), "Program");
        Player.DataPath = Path.Combine(root, "Data");
        Player.PersistentDataPath = Path.Combine(root, "PersistentData");
        Directory.CreateDirectory(Player.DataPath);
        Directory.CreateDirectory(Player.PersistentDataPath);
        Application.logMessageReceived += (condition, stack, type) => { if (type == LogType.Exception) Environment.ExitCode = 1; };

        BuildMenu();
        BuildGpLink(root);
        BuildConfig();
        BuildCibleVrManager();
        BuildMotionPlatform();
        for (int i = 0; i < frames && !Player.QuitRequested; i++) Player.Frame(1f / 60f);
        Debug.Log("Stopped after " + Time.frameCount + " frames" + (Player.QuitRequested ? " (quit)" : ""));
        return Environment.ExitCode;
    }

    // The launch scene's objects, with their real components.
    static void BuildMenu()
    {
        var camera = new GameObject("Main Camera").AddComponent<Camera>();

        new GameObject("LoadScene").AddComponent<LoadScene>().m_camera = camera;

        var manager = new GameObject("ApplicationManager");
        manager.AddComponent<OnlyOneInstance>();
        manager.AddComponent<ApplyFullscreen>();
        manager.AddComponent<ApplicationManager>();
        manager.AddComponent<ChangeScene>();
        manager.AddComponent<OpenURL>();
        manager.AddComponent<QLMLicenseSwitcher>().licenceType = QLMLicenseSwitcher.LicenceType.CibleVR;
        manager.AddComponent<PhysioVR_LoadPannel>();
        manager.AddComponent<ReturnToMenu>();
        Debug.Log("Licence file: " + QLMLicenseSwitcher.GetXmlSettingsFile() + ", panel " + manager.GetComponent<PhysioVR_LoadPannel>().GetPannel());
    }

    // The launch scene's GP link: the preferences proxy, and the environment dropdown filled from
    // the GP's input file (the shipped Input.json, left beside the data folder as the GP does).
    static void BuildGpLink(string root)
    {
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Input.json"), Path.Combine(root, "Input.json"), true);
        new GameObject("PlayerPrefsQProxy").AddComponent<PlayerPrefsQProxyScript>();
        var environment = new GameObject("EnvironmentDropdown");
        environment.AddComponent<TMP_Dropdown>();
        environment.AddComponent<DropdownEnvironmentGetter>();
    }

    // The highway simulation's settings, kept across scenes and found by name.
    static void BuildConfig()
    {
        new GameObject("Config_SimulationAutoroute").AddComponent<Config_SimulationAutoroute>();
    }

    // The exercises' persistent session manager, with the session panel's widgets that it reads.
    static void BuildCibleVrManager()
    {
        var manager = new GameObject("CibleVrManager");
        UnityEngine.Object.DontDestroyOnLoad(manager);
        var session = manager.AddComponent<SessionParameters>();
        session.DropDownTailleLigne = Widget<Dropdown>("DropDownTailleLigne");
        session.DropDownCircuit = Widget<Dropdown>("DropDownCircuit");
        session.DropDownBezier = Widget<Dropdown>("DropDownBezier");
        session.DropDownDisparition = Widget<Dropdown>("DropDownDisparition");
        session.InputFieldSpeed = Widget<InputField>("InputFieldSpeed");
        session.InputFieldSpeed.GetComponent<InputField>().text = "1";
        session.SliderReticulesize = Widget<Slider>("SliderReticulesize");
        session.InputFieldReticulesize = Widget<InputField>("InputFieldReticulesize");
        session.InputfieldDisparitionIntervale = Widget<InputField>("InputfieldDisparitionIntervale");
        session.InputfieldDisparitionPendant = Widget<InputField>("InputfieldDisparitionPendant");
        session.RepositionnementRepetitionsUIText = Widget<Text>("RepositionnementRepetitionsUIText");
        manager.AddComponent<ApplyParameterWhenCibleVrLoaded>().SceneMenu = "Menu";
        manager.AddComponent<LoadNextScene>();
    }

    static GameObject Widget<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>().gameObject;
    }

    // The motion platforms' manager, kept across scenes, with the ForceSeat seat as its current controller.
    static void BuildMotionPlatform()
    {
        var manager = new GameObject("MotionPlatform_Manager");
        var seat = new GameObject("MotionSystem_PS_2RM_150").AddComponent<MotionPlatform_Controller>();
        seat.transform.SetParent(manager.transform);
        seat.plateformSettings = seat.gameObject.AddComponent<PS_2RM_150_Settings>();
        seat.plateformFactors = seat.gameObject.AddComponent<MotionPlatform_Factors>();
        seat.plateformFlexibleMode = seat.gameObject.AddComponent<MotionPlatform_FlexibleMode>();
        manager.AddComponent<MotionPlatform_Manager>().controller_MotionVR = new MotionVR_BaseController[] { seat, null, null };
        MotionPlatform_Manager.SetCurrentController(MotionPlatform_Manager.PlatformType.MotionSystem_PS_2RM_150);
    }
}
