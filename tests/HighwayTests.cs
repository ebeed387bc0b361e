/*
 * Drives a set of Unity simulation scripts through the test base's Make, Frames and Input helpers,
 * and checks what they do with one shared Config_SimulationAutoroute object. Each test builds that
 * config first, wires the components under test with small helpers, and advances frames,
 * optionally with a fixed frame time. It then compares component state in tuples, so one assertion
 * covers several values. Most scenarios change config fields or inputs between frame steps, so the
 * order of assignments and the frame counts carry the timing the assertions rely on. Random
 * weather picks are pinned by reseeding Random just before the frames that use them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.XR;
using Xunit;
using Random = UnityEngine.Random;

/// <summary>
/// Every test begins with Config, because the scripts look for the config object at run time and
/// only log an error when it is absent.
/// </summary>
public class HighwayTests : UnityTest
{
    /// <summary>
    /// Builds the config through Make with the optional setup, so its fields are set before the
    /// first frame runs the scripts that read them.
    /// </summary>
    static Config_SimulationAutoroute Config(Action<Config_SimulationAutoroute> setup = null) { return Make("Config_SimulationAutoroute", setup); }
    /// <summary>
    /// Creates a fresh GameObject on each call, so every helper component lives on its own object
    /// with no parent until a test sets one.
    /// </summary>
    static T Add<T>(string name = "X") where T : Component { return new GameObject(name).AddComponent<T>(); }
    /// <summary>
    /// Only the maximum is set; the minimum stays at the Slider default.
    /// </summary>
    static Slider Slider(float max) { var s = Add<Slider>(); s.maxValue = max; return s; }
    /// <summary>
    /// Options are the strings "0" to count-1, so a dropdown value equals the option index the
    /// scripts read; Drop(6) gives values 0 to 5.
    /// </summary>
    static Dropdown Drop(int count) { var d = Add<Dropdown>(); d.AddOptions(Enumerable.Range(0, count).Select(i => "" + i).ToList()); return d; }
    /// <summary>
    /// A 1x1 texture carries only a name, which is what the assertions compare when a script swaps
    /// textures.
    /// </summary>
    static Texture Tex(string name) { return new Texture2D(1, 1, TextureFormat.RGB24, false) { name = name }; }
    /// <summary>
    /// The shader is looked up by the same name, so comparing a material's shader later shows which
    /// named material it was taken from.
    /// </summary>
    static Material Mat(string name = "M") { return new Material(Shader.Find(name)) { name = name }; }
    /// <summary>
    /// Rounds before wrapping, so an angle that rounds to 360 reads as 0; 359.6 becomes 360 and
    /// then 0.
    /// </summary>
    static float Z(Component c) { return Mathf.Round(c.transform.localEulerAngles.z) % 360; }
    /// <summary>
    /// Any log line starting with "Exception" counts, which lets tests assert that edge cases run
    /// without throwing.
    /// </summary>
    bool Thrown() { return Log.Any(l => l.StartsWith("Exception")); }

    [Fact]
    public void MenuShowsAndKeepsTheSettings()
    {
        // Limit 130 should show as dropdown index 5 and density 0 as the traffic toggle off, while
        // spawn 1 selects the second spawn point.
        var config = Config(c => { c.clientSpeedLimitation = 130; c.vehiculesDensity = 0; c.spawn = 1; c.weatherIndex = 2; });
        // Every UI field is filled because the menu reads and writes all of them; the dropdown
        // sizes and slider maxima match the ranges the config values map into.
        var menu = Make<LoadFromMenu>("Menu", m => { m.controller = Drop(3); m.tunnel = Add<Toggle>(); m.tunnel_speed = Slider(4); m.maxSpeed = Drop(6); m.avatar = Add<Toggle>(); m.gender = Drop(2); m.ias = Add<Toggle>(); m.nb_ias = Slider(50); m.weather = Drop(3); m.weatherspeed = Slider(20); m.hour = Slider(23); m.hourspeed = Slider(20); m.spawn = Drop(2); });
        // The preview texture names let the test tell which picture is chosen for the current
        // weather, hour and tunnel setting.
        var image = Make<Preview>("Preview", p => { p.gameObject.AddComponent<RawImage>(); p.Day_Rain = Tex("DayRain"); p.Night_Rain = Tex("NightRain"); p.TunnelDef = Tex("TunnelDef"); p.Cars = Add<RawImage>(); }).GetComponent<RawImage>();
        GameObject male = new GameObject("Male"), female = new GameObject("Female"), car = new GameObject("Car");
        Make<ChooseAvatar>("Avatar", a => { a.avatar_male = male; a.avatar_female = female; });
        // Two spawn points become children of Spawns; the second has its own position and yaw, so
        // the test can see it was chosen.
        Transform first = new GameObject("S0").transform, second = new GameObject("S1").transform;
        second.position = new Vector3(5, 0, 7);
        second.eulerAngles = new Vector3(0, 90, 0);
        Make<Spawn>("Spawns", s => { s.gameObjectToSpawn = car; first.SetParent(s.transform); second.SetParent(s.transform); });
        // One frame is enough for the scripts to load the UI from the config and place the car.
        Frames(1);
        // The hour slider shows 12 although this config sets no hour.
        Assert.Equal((5, false, 2, 12f), (menu.maxSpeed.value, menu.ias.isOn, menu.weather.value, menu.hour.value));
        Assert.Equal(("DayRain", true, false), (image.texture.name, male.activeSelf, female.activeSelf));
        // The car is moved to S1 at (5, 0, 7) with yaw 90, matching spawn index 1.
        Assert.Equal(new Vector3(5, 0, 7), car.transform.position);
        Assert.Equal(90f, car.transform.eulerAngles.y, 3);

        // Index 3 should write 90 where index 5 showed 130, which fits twenty per step; nb_ias
        // changes while the traffic toggle is still off.
        menu.maxSpeed.value = 3; menu.nb_ias.value = 30; menu.gender.value = 1; menu.weatherspeed.value = 5; menu.hour.value = 8;
        Frames(1);
        // Density stays 0 because the toggle is off. Gender index 1 maps to Female, and a weather
        // speed of 5 turns rotation on with a 5 minute period.
        Assert.Equal((90, 0, Gender.Female, true, 5f), (config.clientSpeedLimitation, config.vehiculesDensity, config.avatarGender, config.weatherRotation, config.weatherRotationDurationInMinutes));
        Assert.Equal(("NightRain", false, true), (image.texture.name, male.activeSelf, female.activeSelf));
        // Turning tunnels on takes priority over the weather and hour preview.
        menu.tunnel.isOn = true; menu.tunnel_speed.value = 3;
        Frames(1);
        Assert.Equal("TunnelDef", image.texture.name);

        // The sceneLoaded handler builds a second config in the new scene, to check that a
        // duplicate does not replace the first one.
        Config_SimulationAutoroute copy = null;
        SceneManager.sceneLoaded += (scene, mode) => copy = Config(c => c.clientSpeedLimitation = 50);
        SceneManager.LoadScene("B");
        Frames(2);
        // "copy is object" skips Unity's overloaded equality. Together the two checks mean the
        // duplicate still has a C# reference but was destroyed.
        Assert.True(copy is object && copy == null);
        // The surviving config is the original object and keeps the 90 the menu wrote, not the 50
        // set on the duplicate.
        Assert.Same(config.gameObject, GameObject.Find("Config_SimulationAutoroute"));
        Assert.Equal(90, config.clientSpeedLimitation);
    }

    [Theory]
    [InlineData(typeof(LoadFromMenu))]
    [InlineData(typeof(ChooseAvatar))]
    [InlineData(typeof(Spawn))]
    [InlineData(typeof(Reglages))]
    [InlineData(typeof(CM_SkyDome))]
    public void WithoutTheConfigTheScriptsLogAndGoOn(Type type)
    {
        // Only the script under test exists; the scene has no config object.
        new GameObject("Lonely").AddComponent(type);
        // Two frames cover scripts that look for the config after their first frame.
        Frames(2);
        Assert.Contains("Error: Can't find config GameObject", Log);
        // The error must be logged and the frames must still run without an exception.
        Assert.False(Thrown());
    }

    [Fact]
    public void DrivePanelStepsTheLimitAndSetsTheVolume()
    {
        // Controller type 1 is the type whose input names end in _T500 in the presses below.
        var config = Config(c => { c.clientSpeedLimitation = 90; c.controllerType = 1; c.volumeSonore = 0.3f; });
        var panel = Make<Reglages>("Panel", r => { r.tunnel_speed = Slider(4); r.maxSpeed = Drop(6); r.nb_ias = Slider(50); r.weather = Drop(3); r.weatherspeed = Slider(20); r.hour = Slider(23); r.hourspeed = Slider(20); r.volantS = Slider(5); r.volantH = Slider(2); r.volantE = Slider(4); r.toggleTunnel = Add<Toggle>(); r.soundVolume = Slider(100); });
        // The audio source starts at 0.8, so the test can see that the volume slider scales it
        // rather than replacing it.
        var source = Make<CM_AudioManager>("Audio", a => a.gameObject.AddComponent<AudioSource>().volume = 0.8f).GetComponent<AudioSource>();
        var limits = new List<int>();
        // Holds the input for one frame, releases it for one frame and then records the limit, so
        // each press counts once.
        void Press(Action<bool> input) { input(true); Frames(1); input(false); Frames(1); limits.Add(config.clientSpeedLimitation); }
        Frames(1);
        // KeypadPlus raises 90 to 110.
        Press(b => Input.SetKey(KeyCode.KeypadPlus, b));
        // With controller type 1 the plain LimitationUp button leaves 110 unchanged.
        Press(b => Input.SetButton("LimitationUp", b));
        // The _T500 button raises 110 to 130 and then 150; the third press stays at 150, the top
        // step.
        for (int i = 0; i < 3; i++) Press(b => Input.SetButton("LimitationUp_T500", b));
        Assert.Equal(new[] { 110, 110, 130, 150, 150 }, limits);
        panel.soundVolume.value = 50;
        Frames(1);
        // Slider 50 of 100 stores 0.5, and the source gets 0.8 × 0.5 = 0.4.
        Assert.Equal((0.5f, 0.4f), (config.volumeSonore, source.volume));
    }

    [Fact]
    public void ControllerTypeMapsTheAxesAndTheRecenter()
    {
        // Controller type 2 selects the "Horizontal_458v2" steering axis and the plain "Accel"
        // axis.
        var config = Config(c => c.controllerType = 2);
        var inputs = Make<CM_Controller>("Car", c => c.gameObject.AddComponent<BasicInput>()).GetComponent<BasicInput>();
        // The camera input reads the mouse axes and passes them to CameraControl unchanged.
        var cam = Make<BasicCameraInput>("Camera", b => { b.gameObject.AddComponent<CameraControl>(); b.xInputAxis = "Mouse X"; b.yInputAxis = "Mouse Y"; }).GetComponent<CameraControl>();
        Make<ResetViewG>("View");
        Input.SetAxis("Mouse X", 0.5f);
        Input.SetAxis("Mouse Y", -1f);
        Frames(1);
        Assert.Equal(("Horizontal_458v2", "Accel", 0.5f, -1f), (inputs.steerAxis, inputs.accelAxis, cam.xInput, cam.yInput));
        // Switching the type at run time must re-map the axes on the next frame without rebuilding
        // the car.
        config.controllerType = 1;
        Frames(1);
        Assert.Equal("Accel_T500", inputs.accelAxis);
        var counts = new List<int>();
        // Six quarter-second frames: the count is still 0 after one second, becomes 1 after the
        // fifth frame at 1.25 seconds, then stays there.
        for (int i = 0; i < 6; i++) { Frames(1, 0.25f); counts.Add(InputTracking.RecenterCount); }
        // With controller type 1, "Recenter" and "Recenter_T500" each trigger a recenter, raising
        // the count from 1 to 3.
        Input.SetAxis("Recenter", 1);
        Frames(1);
        Input.SetAxis("Recenter_T500", 1);
        Frames(2);
        counts.Add(InputTracking.RecenterCount);
        Assert.Equal(new[] { 0, 0, 0, 0, 1, 1, 3 }, counts);
    }

    [Fact]
    public void SpeedLimitDragAndGauges()
    {
        // Limit 110 maps to a drag of 0.30.
        Config(c => c.clientSpeedLimitation = 110);
        // 25 m/s forward is 90 km/h, the speed CarSpeed should report.
        var body = Make<CM_SpeedLimit>("Car", c => { c.gameObject.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 25); c.gameObject.AddComponent<CarSpeed>(); }).GetComponent<Rigidbody>();
        var needle = Make<RotationFromValue>("Needle", r => r.carSpeedListener = body.GetComponent<CarSpeed>());
        // 3000 RPM is half of the 6000 maximum, so the needle turns half of 270, that is 135
        // degrees.
        var rpm = Make<RotationFromRPM>("Rpm", r => { r.transmitionListener.feedbackRPM = 3000; r.value_max = 6000; r.angle_max = 270; });
        Frames(1);
        // The speed needle should read 81 degrees at 90 km/h.
        Assert.Equal((0.30f, 90f, 81f, 135f), (body.drag, Mathf.Round(body.GetComponent<CarSpeed>().speed), Z(needle), Z(rpm)));
    }

    /// <summary>
    /// Drag grows as the limit falls; limits outside the table, 200 and 0, fall back to 0.1.
    /// </summary>
    [Theory]
    [InlineData(150, 0.13f)]
    [InlineData(70, 0.50f)]
    [InlineData(50, 0.60f)]
    [InlineData(200, 0.1f)]
    [InlineData(0, 0.1f)]
    public void DragRisesAsTheLimitFalls(int limit, float drag)
    {
        Config(c => c.clientSpeedLimitation = limit);
        // The car has no velocity; the drag depends only on the configured limit.
        var body = Make<CM_SpeedLimit>("Car", c => c.gameObject.AddComponent<Rigidbody>()).GetComponent<Rigidbody>();
        Frames(1);
        Assert.Equal(drag, body.drag);
    }

    [Fact]
    public void TrafficFollowsTheDensityAndDrivesPedestrians()
    {
        // Density 30 should reach the spawner as its vehicle amount.
        var config = Config(c => c.vehiculesDensity = 30);
        var spawner = Make<CM_CarsDensity>("Traffic", c => c.gameObject.AddComponent<TSTrafficSpawner>()).GetComponent<TSTrafficSpawner>();
        // The walker's velocity and its AI component feed the animator values the controller sets.
        var walker = Make<PedestrianController>("Walker", p => { p.gameObject.AddComponent<Rigidbody>().velocity = new Vector3(1, 0, 1.5f); p.gameObject.AddComponent<Animator>(); p.gameObject.AddComponent<TSTrafficAI>(); });
        TSSimpleCar_Wheel left = Add<TSSimpleCar_Wheel>(), right = Add<TSSimpleCar_Wheel>();
        // The left wheel is more compressed, so it gets the positive anti-roll force and the right
        // wheel the equal negative one.
        left.compression = 0.3f;
        right.compression = 0.1f;
        Make<TSAntiRollBar>("Bar", b => { b.wheel1 = left; b.wheel2 = right; });
        Frames(1);
        Assert.Equal(30, spawner.amount);
        var ai = walker.GetComponent<TSTrafficAI>();
        // Called directly, so the AI's steering and speed values are set before the next frame
        // drives the animator.
        ai.OnUpdateAI(0.5f, 0.3f, 0.8f, false);
        ai.UpdateCarSpeed(out float speed);
        Frames(1);
        var animator = walker.GetComponent<Animator>();
        Assert.Equal((0.5f, 22.5f, 1.5f), ((float)Math.Round(animator.GetFloat("Speed"), 4), animator.GetFloat("Direction"), speed));
        // The pedestrian body must end with rotation frozen on all three axes.
        Assert.Equal(RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ, walker.GetComponent<Rigidbody>().constraints);
        Assert.Equal((1200, -1200), (Mathf.RoundToInt(left.AntiRollBarForce), Mathf.RoundToInt(right.AntiRollBarForce)));
        // Leaving simulation mode must empty the traffic even though the density is still 30.
        config.simulationMode = false;
        Frames(1);
        Assert.Equal(0, spawner.amount);
    }

    [Fact]
    public void TunnelsSwapTheSceneryAndTheTexture()
    {
        // Tunnels are off by default, so the first frame should hide tunnel scenery but still set
        // a texture.
        var config = Config(c => c.tunnelDefilementSpeed = 5);
        GameObject with = new GameObject("With"), without = new GameObject("Without"), tube = new GameObject("Tube");
        Make<CM_Tunnels>("Tunnels", t => { t.enabledWithTunnels = new[] { with }; t.disabledWithTunnels = new[] { without }; tube.transform.SetParent(t.transform); });
        // A second tunnel script with empty arrays and no children must run without throwing.
        Make<CM_Tunnels>("NoTunnels", t => { t.enabledWithTunnels = new GameObject[0]; t.disabledWithTunnels = new GameObject[0]; });
        // Speed 5 should choose the third texture, "C"; speed 4 later chooses the second, "B".
        var walls = Make<TunnelTextureModifier>("Walls", t => { t.textures = new[] { Tex("A"), Tex("B"), Tex("C") }; t.mat = Mat(); }).mat;
        // An empty texture array must leave the material without a main texture rather than throw.
        var bare = Make<TunnelTextureModifier>("Bare", t => { t.textures = new Texture[0]; t.mat = Mat(); }).mat;
        Frames(1);
        // The tube child is hidden, and the two lists are switched in opposite ways.
        Assert.Equal((false, false, true, "C"), (tube.activeSelf, with.activeSelf, without.activeSelf, walls.GetTexture("_MainTex").name));
        config.enableTunnels = true;
        config.tunnelDefilementSpeed = 4;
        Frames(1);
        Assert.Equal((true, true, false, "B"), (tube.activeSelf, with.activeSelf, without.activeSelf, walls.GetTexture("_MainTex").name));
        Assert.Null(bare.GetTexture("_MainTex"));
        Assert.False(Thrown());
    }

    /// <summary>
    /// Builds a sky with three weathers of rising cloud cover and fog; only the third, index 2, has
    /// a rain object to switch on.
    /// </summary>
    static GlobalScript_SkyDomeEnvironement Sky(Action<GlobalScript_SkyDomeEnvironement> setup = null)
    {
        // Rain starts at intensity 0, so the test can watch it ramp up.
        var rain = Make<RainIntensity>("Rain", r => { r._particules = r.gameObject.AddComponent<ParticleSystem>(); r.startIntensity = 0; });
        return Make<GlobalScript_SkyDomeEnvironement>("Sky", s =>
        {
            s.gameObject.AddComponent<TOD_Sky>();
            s.gameObject.AddComponent<TOD_Time>();
            s.weathers = new[] { new WeatherParams { fogDensity = 0.001f }, new WeatherParams { coverage = 0.5f, fogDensity = 0.01f, index = 1 }, new WeatherParams { coverage = 1, fogDensity = 0.05f, Activable = rain.gameObject, index = 2 } };
            s.gameObject.AddComponent<CM_SkyDome>();
            // The optional setup runs last, after the weathers and the sky components exist.
            setup?.Invoke(s);
        });
    }

    /// <summary>
    /// Builds a lamp at the given z with a Light as child 0 and a MeshRenderer as child 1, and
    /// returns both children in that order.
    /// </summary>
    static GameObject[] Lamp(float z)
    {
        var lamp = Make<PharesAutomatiques>("Lamp", p => { p.transform.position = new Vector3(0, 0, z); Add<Light>("Bulb").transform.SetParent(p.transform); Add<MeshRenderer>("Glass").transform.SetParent(p.transform); });
        return new[] { lamp.transform.GetChild(0).gameObject, lamp.transform.GetChild(1).gameObject };
    }

    [Fact]
    public void SkyFollowsTheHourAndTheWeather()
    {
        // Hour 20 is night and weather 2 is the rainy one; a rotation length of 0 keeps the
        // requested weather without cycling.
        var config = Config(c => { c.timeHour = 20; c.weatherIndex = 2; c.weatherRotationDurationInMinutes = 0; });
        // Set to a known 2 before the sky starts, so the night and day values can be checked
        // against it.
        QualitySettings.lodBias = 2;
        var sky = Sky();
        var tod = sky.GetComponent<TOD_Sky>();
        var rain = sky.weathers[2].Activable.GetComponent<RainIntensity>();
        var light = Make<DayCycleAutomaticLight>("Light").GetComponent<Light>();
        // Distinct shader names let the road material's shader show whether the day, night or mid
        // material was applied.
        Material day = Mat("Day"), night = Mat("Night"), road = Mat("Road"), grass = Mat("Grass"), barrier = Mat("Barrier");
        Make<ChangeMaterial>("Road", c => { c.material = road; c.day = day; c.night = night; c.mid = Mat("Mid"); });
        // The curve runs linearly from 0 to 1 over the day, so the shadow force equals the day
        // fraction.
        Make<MaterialFromHour>("Grass", m => { m.material = grass; m.colorOverDay = new Gradient(); m.usingShadowsOverDay = AnimationCurve.Linear(0, 0, 1, 1); });
        var gradient = new Gradient();
        // Black at 0 to white at 1, so the barrier's red channel equals the day fraction.
        gradient.SetKeys(new[] { new GradientColorKey(Color.black, 0), new GradientColorKey(Color.white, 1) }, new[] { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) });
        Make<BarrieresColor>("Barriers", b => { b.color = gradient; b.material = barrier; });
        // A car named "Car FWD" at the origin; the lamps are judged as being in front of it or
        // behind it.
        new GameObject("Car FWD");
        GameObject[] front = Lamp(10), behind = Lamp(-10);
        // Thirty frames let the rain ramp partway up from 0; it is read now and again one frame
        // later to show it is still rising.
        Frames(30);
        float raining = rain.getCurrentIntensity();
        Frames(1);
        // At night the LOD bias drops to two thirds of 2, that is 1.333, the fog takes weather 2's
        // 0.05, and the real weather index follows the request.
        Assert.Equal((20f, false, true, 1.333f, 0.05f, 2), (tod.Cycle.Hour, GlobalScript_SkyDomeEnvironement.isDayTime, light.enabled, (float)Math.Round(QualitySettings.lodBias, 3), RenderSettings.fogDensity, config.weatherIndex_real));
        Assert.InRange(raining, 0.1f, rain.getCurrentIntensity() - 0.001f);
        Assert.InRange(rain.getCurrentIntensity(), 0.1f, 0.99f);
        // Hour 20 is 20 / 24 ≈ 0.833 of the day, the value that both the linear shadow curve and
        // the black-to-white gradient give.
        Assert.Equal((night.shader, 0.833f, 0.833f), (road.shader, (float)Math.Round(grass.GetFloat("_ShadowsForce"), 3), (float)Math.Round(barrier.GetColor("_Color").r, 3)));
        // Only the lamp ahead of the car lights up; its light and glass are both active while the
        // lamp behind stays off.
        Assert.Equal((true, true, false), (front[0].activeSelf, front[1].activeSelf, behind[0].activeSelf));

        // Switching to day with clear weather; the rain must fade rather than cut off.
        config.timeHour = 10;
        config.weatherIndex = 0;
        Frames(30);
        // Daylight restores the LOD bias to 2 and the day material, and turns the front lamp's
        // glass off.
        Assert.Equal((true, false, 2f, 0, day.shader, false), (GlobalScript_SkyDomeEnvironement.isDayTime, light.enabled, QualitySettings.lodBias, config.weatherIndex_real, road.shader, front[1].activeSelf));
        Assert.InRange(rain.getCurrentIntensity(), 0.01f, raining - 0.01f);

        // Fixes the next two random weather picks to 2 and then 0.
        Seed(2, 0);
        sky.transitionSpeed = 1;
        config.weatherRotation = true;
        // 0.05 minutes is 3 seconds per weather, and a transition speed of 1 finishes each blend
        // within the frames stepped.
        config.weatherRotationDurationInMinutes = 0.05f;
        // Five seconds in 0.1 s frames: the first pick, weather 2, is fully blended in with full
        // cloud cover.
        Frames(50, 0.1f);
        Assert.Equal((2, 1f), (config.weatherIndex_real, tod.Clouds.Coverage));
        // Three more seconds reach the second pick, weather 0, with no clouds.
        Frames(30, 0.1f);
        Assert.Equal((0, 0f), (config.weatherIndex_real, tod.Clouds.Coverage));
        Assert.False(Thrown());
    }

    // Seeds Random so that the weather cycle's picks (of three weathers) come in this order.
    static void Seed(params int[] picks) { Random.InitState(Enumerable.Range(0, 500).First(seed => { Random.InitState(seed); return picks.All(p => Random.Range(0, 3) == p); })); }

    [Fact]
    public void RequestedWeatherWaitsForTheTimerThenBlends()
    {
        // Weather 1 is requested with a 3 second rotation period.
        var config = Config(c => { c.weatherIndex = 1; c.weatherRotation = true; c.weatherRotationDurationInMinutes = 0.05f; });
        var clouds = Sky(s => s.transitionSpeed = 1).GetComponent<TOD_Sky>().Clouds;
        // Fixes the random pick made after the request is served to weather 2. Seed tries seeds 0
        // to 499 and throws from First if none gives this order.
        Seed(2);
        var seen = new List<(float coverage, int weather)>();
        // With 0.05 s frames the steps end at 2, 3.5, 4.5, 8 and 11 seconds, and each records the
        // cloud cover and the real weather.
        foreach (int frames in new[] { 40, 30, 20, 70, 60 }) { Frames(frames, 0.05f); seen.Add((clouds.Coverage, config.weatherIndex_real)); }
        // At 2 seconds the request is still waiting for the 3 second timer, so the clouds are
        // still those of weather 0.
        Assert.Equal(0f, seen[0].coverage);
        // At 3.5 seconds the blend toward weather 1's 0.5 cover has started but not finished.
        Assert.InRange(seen[1].coverage, 0.01f, 0.49f);
        // At 4.5 seconds the blend is done and the real weather is 1.
        Assert.Equal((0.5f, 1), seen[2]);
        // Served once, the request gives way: back to the start weather, then a random pick.
        Assert.Equal(new[] { (0f, 0), (1f, 2) }, seen.Skip(3));
    }

    [Theory]
    [InlineData(0, 0.05f)]
    [InlineData(2, 0f)]
    public void WithNoRequestTheCyclePicksAtRandom(int weather, float minutesAtStart)
    {
        // Neither row turns rotation on; the starting period is either 3 seconds or 0.
        var config = Config(c => { c.weatherIndex = weather; c.weatherRotationDurationInMinutes = minutesAtStart; });
        var clouds = Sky(s => s.transitionSpeed = 1).GetComponent<TOD_Sky>().Clouds;
        Frames(1);
        // The period is set after the first frame, so both rows must pick up a change made at run
        // time.
        config.weatherRotationDurationInMinutes = 0.05f;
        // Fixes the random picks to weather 2 and then weather 1.
        Seed(2, 1);
        var coverage = new List<float>();
        // After 5 seconds the cover reaches 1 for weather 2; after 3 more it reaches 0.5 for
        // weather 1.
        foreach (int frames in new[] { 100, 60 }) { Frames(frames, 0.05f); coverage.Add(clouds.Coverage); }
        Assert.Equal(new[] { 1f, 0.5f }, coverage);
        Assert.False(Thrown());
    }

    static CarToogleLight CarLights() { return Make<CarToogleLight>("Car", c => { c.FeuxCroisement = new GameObject("Dipped"); c.FeuxRoute = new GameObject("Main"); }); }
    /// <summary>
    /// Reports 2 when the main beam is on, else 1 for dipped, else 0; the main beam wins even if
    /// both are active.
    /// </summary>
    static int Level(CarToogleLight l) { return l.FeuxRoute.activeSelf ? 2 : l.FeuxCroisement.activeSelf ? 1 : 0; }

    [Fact]
    public void LightsStepWithTheAxisAndTheKeys()
    {
        // With controller type 2 the lights step with the "Lights" axis as well as the P and M
        // keys.
        Config(c => c.controllerType = 2);
        // Daytime with clear weather, so the automatic lights stay out of the manual steps.
        GlobalScript_SkyDomeEnvironement.isDayTime = true;
        var lights = CarLights();
        var levels = new List<int>();
        // Holds the input for two frames before reading, so a held input must still step only
        // once.
        void Step(Action<bool> input) { input(true); Frames(2); levels.Add(Level(lights)); input(false); Frames(1); }
        Frames(1);
        Step(b => Input.SetAxis("Lights", b ? 1 : 0));
        Step(b => Input.SetAxis("Lights", b ? 1 : 0));
        Step(b => Input.SetAxis("Lights", b ? -1 : 0));
        Step(b => Input.SetKey(KeyCode.P, b));
        Step(b => Input.SetKey(KeyCode.M, b));
        Step(b => Input.SetKey(KeyCode.M, b));
        // Axis up gives 1 then 2, axis down gives 1, P goes back to 2, and M twice goes down to 0.
        Assert.Equal(new[] { 1, 2, 1, 2, 1, 0 }, levels);
    }

    /// <summary>
    /// Rows: night with clear weather turns the dipped beams on and then off again, and so does day
    /// with weather 2; a beam the driver turned on stays on after the night ends.
    /// </summary>
    [Theory]
    [InlineData(false, 0, 0, 1, 0)]
    [InlineData(true, 2, 0, 1, 0)]
    [InlineData(false, 0, 1, 1, 1)]
    public void AutomaticLightsUndoOnlyWhatTheyDid(bool day, int weather, int presses, int during, int after)
    {
        // With controller type 0 the "Lights" axis still steps the lights.
        var config = Config(c => c.controllerType = 0);
        GlobalScript_SkyDomeEnvironement.isDayTime = true;
        var lights = CarLights();
        Frames(1);
        // Each press raises the level by one before the automatic change applies.
        for (int i = 0; i < presses; i++) { Input.SetAxis("Lights", 1); Frames(1); Input.SetAxis("Lights", 0); Frames(1); }
        GlobalScript_SkyDomeEnvironement.isDayTime = day;
        // Sets the real weather index directly, without a sky script.
        config.weatherIndex_real = weather;
        Frames(1);
        Assert.Equal(during, Level(lights));
        // Back to a clear day; the lights must return to what the driver chose.
        GlobalScript_SkyDomeEnvironement.isDayTime = true;
        config.weatherIndex_real = 0;
        Frames(1);
        Assert.Equal(after, Level(lights));
    }

    [Fact]
    public void RainInTheCarFollowsSpeedIntensityAndShelter()
    {
        Config();
        // The car moves at 25 m/s, which is 90 km/h, and stands at (3, 0, 4) with yaw 30; the
        // weather follower must copy that position and yaw.
        var car = Make<CarSpeed>("Car", c => { c.gameObject.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 25); c.transform.position = new Vector3(3, 0, 4); c.transform.eulerAngles = new Vector3(0, 30, 0); });
        // Rain intensity is fixed at 0.5, so the emission rates halve.
        var rain = Make<RainIntensity>("RainIntensity", r => { r._particules = r.gameObject.AddComponent<ParticleSystem>(); r.startIntensity = 0.5f; });
        // Two child systems that emit 100 and 50 particles per second.
        var systems = new[] { 100, 50 }.Select(rate => { var ps = Add<ParticleSystem>(); var e = ps.emission; e.rateOverTime = rate; return ps; }).ToArray();
        var emitters = Make<ParticlesEmission>("Rain", p =>
        {
            p.rainIntensity = rain;
            p.carSpeedListener = car;
            // Per-system multipliers on the car's speed in km/h: −0.1 × 90 = −9 on z and −0.2 × 90
            // = −18 on y.
            p.particlesSystems_speedMultiplier = new[] { new Vector3(0, 0, -0.1f), new Vector3(0, -0.2f, 0) };
            foreach (ParticleSystem ps in systems) ps.transform.SetParent(p.transform);
        });
        var wiper = Make<WiperRotation>("Wiper", w => { w.speed = 2; w.rainIntensity = rain; w.particulesEmission = emitters; w.wiperUp = Add<AudioSource>(); w.wiperDown = Add<AudioSource>(); });
        // The linear pitch curve maps 0 to 0.5 and 1 to 1.5, so the expected pitch of 1 comes from
        // an input of 0.5.
        var sound = Make<RainSoundManager>("RainSound", r => { r.gameObject.AddComponent<AudioSource>(); r.VolumeFromSpeed = AnimationCurve.Linear(0, 0, 1, 1); r.PitchFromSpeed = AnimationCurve.Linear(0, 0.5f, 1, 1.5f); r.carSpeed = car; r.rainIntensity = rain; r.particlesEmission = emitters; }).GetComponent<AudioSource>();
        var drops = Add<ParticleSystem>("Drops");
        var velocity = drops.velocityOverLifetime;
        // The drop speed multiplier starts at 2 and should become 2 × 90 = 180.
        velocity.yMultiplier = 2;
        Make<SpeedController>("Speed", s => { s.particules = drops; s.carSpeedListener = car; });
        var follower = Make<WeatherParticulesScript>("Weather", w => w.follow = car.gameObject);
        var angles = new List<float>();
        // Eight frames of 0.125 s: the wiper sweeps up to 90 and back over four frames, rests at 0
        // for three, then starts again.
        for (int i = 0; i < 8; i++) { Frames(1, 0.125f); angles.Add(Z(wiper)); }
        Assert.Equal(new[] { 45f, 90f, 45f, 0f, 0f, 0f, 0f, 45f }, angles);
        // The rates are 100 and 50 halved by intensity 0.5, and the velocity multipliers are the
        // ones worked out above.
        Assert.Equal((50f, 25f, -9f, -18f), (systems[0].emission.rateOverTime.Evaluate(0), systems[1].emission.rateOverTime.Evaluate(0), Mathf.Round(systems[0].velocityOverLifetime.zMultiplier), Mathf.Round(systems[1].velocityOverLifetime.yMultiplier)));
        Assert.Equal((0.25f, 1f), ((float)Math.Round(sound.volume, 3), (float)Math.Round(sound.pitch, 3)));
        Assert.Equal((180f, 12f), (Mathf.Round(velocity.yMultiplier), Mathf.Round(drops.transform.localPosition.z)));
        Assert.Equal((car.transform.position, 30f), (follower.transform.position, Mathf.Round(follower.transform.eulerAngles.y)));

        // A collider tagged BlockRain 10 units above the car acts as shelter.
        var roof = Add<BoxCollider>("Roof");
        roof.tag = "BlockRain";
        roof.transform.position = new Vector3(0, 10, 0);
        Frames(2, 0.125f);
        // Under the roof the emission multiplier and rate drop to 0, and the rain sound falls to
        // volume 0.1 and pitch 0.5.
        Assert.Equal((0f, 0f, 0.1f, 0.5f), (emitters.getMultiplier(), systems[0].emission.rateOverTime.Evaluate(0), sound.volume, sound.pitch));
        // Once sheltered, the wiper ends at 0 and starts no new sweep.
        Frames(4, 0.125f);
        Assert.Equal(0f, Z(wiper));
    }

    [Fact]
    public void SteeringWheelFollowsItsSettings()
    {
        // Size 3 doubles to a scale of 6; height 2 and distance 4 become 0.1 and 0.2, at 0.05 per
        // step.
        Config(c => { c.tailleVolant = 3; c.hauteurVolant = 2; c.eloignementVolant = 4; });
        var wheel = Make<CM_volantsize>("Volant");
        Frames(1);
        Assert.Equal((new Vector3(6, 6, 6), new Vector3(0, 0.1f, 0.2f)), (wheel.transform.localScale, wheel.transform.localPosition));
    }

    [Fact]
    public void MinimapFollowsZoomsAndFits()
    {
        // Zoom 0.1 is in the range that uses the low camera set.
        var config = Config(c => c.minimapZoom = 0.1f);
        var car = new GameObject("Car");
        car.transform.position = new Vector3(10, 0, 20);
        var minimapCamera = Add<Camera>("MinimapCamera");
        var map = Make<MinimapClickable>("Map", m => { m.cameraMinimap = minimapCamera; m.objToFollow = car; m.carMarker = new GameObject("Marker"); });
        GameObject low = new GameObject("Low"), high = new GameObject("High");
        BasicCameraInput lowCam = Add<BasicCameraInput>(), highCam = Add<BasicCameraInput>();
        Make<ChooseMinimap>("Choose", c => { c.Camera_Low = new MonoBehaviour[] { lowCam }; c.Camera_High = new MonoBehaviour[] { highCam }; c.GCamera_Low = new[] { low }; c.GCamera_High = new[] { high }; c.minimapClickable = map; });
        var far = new GameObject("Far").transform;
        far.position = new Vector3(0, 500, 0);
        var live = Make<MinimapZoom>("Live", z => { z.gameObject.AddComponent<Camera>(); z.target = new GameObject("Target").transform; z.unzoomTarget = far; });
        var image = Make<MinimapOptimized>("Image", o => { o.gameObject.AddComponent<RawImage>(); o.realTimeCamera = live.GetComponent<Camera>(); o.realTimeTexture = Tex("Live"); o.bakedTexture = Tex("Baked"); }).GetComponent<RawImage>();
        var point = Make<UICarPoint>("Point", p => { p.gameObject.AddComponent<RectTransform>(); p.Camera = new GameObject("Eye").transform; p.Car = new GameObject("Target").transform; p.Car.position = new Vector3(2, 10, 5); });
        Screen.width = 1920;
        Screen.height = 1080;
        var view = Make<DisplayResolution>("View", d => d.gameObject.AddComponent<Camera>()).GetComponent<Camera>();
        Frames(1);
        // The minimap camera copies x 10 and z 20 from the car and sits at height 10000.
        Assert.Equal(new Vector3(10, 10000, 20), minimapCamera.transform.position);
        Assert.Equal((true, true, false, false), (lowCam.enabled, low.activeSelf, highCam.enabled, high.activeSelf));
        // At this zoom the live camera and its texture stay in use.
        Assert.Equal((5.152f, "Live"), ((float)Math.Round(live.transform.localPosition.y, 3), image.texture.name));
        Assert.Equal((0.2f, 0.5f), (point.transform.localPosition.x, point.transform.localPosition.y));
        // At 1920 × 1080 the view rectangle sits at x 0.8927, y 0.825.
        Assert.Equal((0.8927f, 0.825f), ((float)Math.Round(view.rect.x, 4), (float)Math.Round(view.rect.y, 4)));

        // One scroll step should raise the zoom to about 0.909 and switch to the high camera set;
        // the axis is cleared after one frame, so it is read once.
        Input.SetAxis("Mouse ScrollWheel", 0.1f);
        Frames(1);
        Input.SetAxis("Mouse ScrollWheel", 0);
        Assert.Equal((0.909f, false, true), ((float)Math.Round(map.zoom, 3), low.activeSelf, high.activeSelf));
        // Full zoom switches to the baked texture, disables the live camera and moves it to the
        // unzoom target; its localPosition equals that world position because it has no parent.
        config.minimapZoom = 1;
        Frames(1);
        Assert.Equal(("Baked", false, far.position), (image.texture.name, live.GetComponent<Camera>().enabled, live.transform.localPosition));
    }

    /// <summary>
    /// The toggle starts off, so a later value shows whether the manager turned it on.
    /// </summary>
    static QualitySettingsManager Quality() { return Make<QualitySettingsManager>("Quality", q => { q.QualityToggle = Add<Toggle>(); q.QualityToggle.isOn = false; q.QualitySettingsChoice = Add<Dropdown>(); q.QualitySettingsText = Add<Text>(); }); }

    [Fact]
    public void QualityPicksAndAppliesALevel()
    {
        // A device name for which the manager should suggest level 4, shown as "Very High".
        SystemInfo.graphicsDeviceName = "NVIDIA GeForce GTX 1060 6GB";
        var config = Config();
        var manager = Quality();
        Frames(1);
        // Six levels are offered, and the suggestion is applied to the dropdown, Unity's quality
        // level and the config together.
        Assert.Equal((6, 4, 4, 4), (manager.QualitySettingsChoice.options.Count, manager.QualitySettingsChoice.value, QualitySettings.GetQualityLevel(), config.qualityLevel));
        Assert.Equal("Warning:\nGraphics settings may affect performance.\nRecommended setting : Very High", manager.QualitySettingsText.text);
        manager.QualitySettingsChoice.value = 2;
        // Applying the dropdown sets both the quality level and the stored config value.
        manager.SetSettingsFromDropdown();
        Assert.Equal((2, 2), (QualitySettings.GetQualityLevel(), config.qualityLevel));
    }

    /// <summary>
    /// Rows: suggestions for three device names with no stored level (-1); a stored level of 1
    /// overrides the suggestion and turns the toggle on.
    /// </summary>
    [Theory]
    [InlineData("NVIDIA GeForce GTX 1080 Ti", -1, 5)]
    [InlineData("NVIDIA GeForce GTX 970", -1, 3)]
    [InlineData("Intel(R) UHD Graphics", -1, 4)]
    [InlineData("NVIDIA GeForce GTX 1080 Ti", 1, 1)]
    public void QualitySuggestedByTheGraphicsCard(string device, int stored, int level)
    {
        SystemInfo.graphicsDeviceName = device;
        Config(c => c.qualityLevel = stored);
        var manager = Quality();
        Frames(1);
        Assert.Equal((level, level, stored != -1), (manager.QualitySettingsChoice.value, QualitySettings.GetQualityLevel(), manager.QualityToggle.isOn));
    }

    [Fact]
    public void SceneryCablesCamerasSidesTreesAndPitch()
    {
        // Three pylons 100 units apart along x, each with one cable point 20 units high.
        var pylons = new List<HighVoltageCables>();
        Make<HighVoltageNetwork>("Network", n =>
        {
            for (int i = 0; i < 3; i++)
            {
                var point = Add<LineRenderer>("Point");
                point.transform.position = new Vector3(100 * i, 20, 0);
                var pylon = Add<HighVoltageCables>("Pylon");
                pylon.cablesPoints = new[] { point.gameObject };
                // Two segments give three positions on each cable line.
                pylon.segments = 2;
                pylon.distance = 10;
                pylon.transform.SetParent(n.transform);
                pylons.Add(pylon);
            }
        });
        // The first pylon's cable runs to the next pylon and sags from 20 to 10 at the middle, x
        // 50.
        var first = pylons[0].cablesPoints[0].GetComponent<LineRenderer>();
        Assert.Equal(new[] { new Vector3(0, 20, 0), new Vector3(50, 10, 0), new Vector3(100, 20, 0) }, Enumerable.Range(0, first.positionCount).Select(first.GetPosition));
        // The last pylon has no next pylon, so its line stays empty.
        Assert.Equal(0, pylons[2].cablesPoints[0].GetComponent<LineRenderer>().positionCount);

        // Three cameras ahead of the main camera, at z 10, 20 and 30, and one behind it at −10.
        var cams = new[] { 10, 20, 30, -10 }.Select(z => { var c = Add<Camera>("Cam"); c.transform.position = new Vector3(0, 0, z); return c; }).ToArray();
        Make<CamerasOptimisation>("Cameras", c => { c.mainCamera = Add<Camera>("Main"); c.cameras = cams; c.interval = 2; });
        var side = Make<SpawnTrees>("Side", s => { s.tag = "Side_O"; s.gameObject.AddComponent<BoxCollider>(); s.transform.position = new Vector3(-10, 0, 0); });
        Make<DirectionsFromCar>("Directions", d => d.centre = d.transform);
        Material leaves = Mat("Leaves"), trunk = Mat("Tree"), bark = Mat("Bark");
        leaves.color = new Color(1, 1, 1, 0.5f);
        trunk.color = bark.color = Color.white;
        var renderers = new[] { leaves, trunk, bark }.Select(m => { var r = Add<MeshRenderer>(m.name); r.sharedMaterial = m; return r; }).ToArray();
        Make<RandomTreeColor>("Trees", t => { renderers[0].transform.SetParent(t.transform); renderers[1].transform.SetParent(renderers[0].transform); renderers[2].transform.SetParent(t.transform); });
        var rendered = new List<string>();
        // Records which cameras are enabled after each frame, as a string of 0s and 1s in camera
        // order.
        for (int i = 0; i < 6; i++) { Frames(1); rendered.Add(string.Concat(cams.Select(c => c.enabled ? 1 : 0))); }
        // With interval 2 the cameras ahead take turns, one on every second frame; the one behind
        // is never enabled.
        Assert.Equal(new[] { "1000", "0000", "0100", "0000", "0010", "0000" }, rendered);
        // The collider at x −10 reports rightSide true, and a value set by hand is kept over the
        // next frame.
        Assert.True(side.rightSide);
        side.rightSide = false;
        Frames(1);
        Assert.False(side.rightSide);
        Color[] colors = renderers.Select(r => r.materials[0].color).ToArray();
        // Leaves and its child trunk share the same random color, while each keeps its own alpha.
        Assert.Equal((colors[0].r, colors[0].g, colors[0].b, 0.5f, 1f), (colors[1].r, colors[1].g, colors[1].b, colors[0].a, colors[1].a));
        Assert.NotEqual(Color.white, colors[1]);
        // Bark keeps its white color.
        Assert.Equal(Color.white, colors[2]);

        // Draws once with seed 9, then reseeds so RandomPitch gets the same first value.
        Random.InitState(9);
        float value = Random.value;
        Random.InitState(9);
        var engine = Make<RandomPitch>("Engine", p => p.pitch_amplitude = 0.4f).GetComponent<AudioSource>();
        Frames(1);
        // Pitch varies around 1 by the amplitude: 1 + 0.4 × (value − 0.5), so a value of 0.75
        // gives 1.1 and the range runs from 0.8 to 1.2.
        Assert.Equal(1 + 0.4f * (value - 0.5f), engine.pitch, 5);
    }
}
