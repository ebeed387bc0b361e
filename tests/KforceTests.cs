/*
 * Drives the KFORCE manager against simulated force plates on pseudo-terminal serial links and
 * checks searching, reading, taring, the tare file, the consumers of the centre of mass, and how
 * ports are handled. Each test creates its devices through Plate or Peer, which register them in
 * _devices, and builds a manager through Manager, Listening or Reading. It then steps play time
 * with Until, Frames and Player.Frame while the reader and search threads run beside the main
 * thread. Loads are raw corner counts around Zero, and the assertions expect one raw unit for each
 * 10 000 counts above the baseline.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using LorreNix.KFORCEPackage;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;
using K = LorreNix.KFORCEPackage.KFORCE_Manager;
using KI = LorreNix.KFORCEPackage.Input;
using Tick = LorreNix.KFORCEPackage.KFORCE_Listener.Data.TickInformation;

// The force plates are played on serial links by KforcePlate (or a bare PtyPeer); every reader and
// search thread is stopped (Application.Quit) before the links go.
public class KforceTests : UnityTest
{
    /// <summary>
    /// Raw corner counts. Zero is what an unloaded plate reads, and Loaded adds 300 000, which the
    /// reading tests expect as 30 per corner and 120 per plate.
    /// </summary>
    const int Zero = 1000000, Loaded = 1300000;
    /// <summary>
    /// Static, so every device created in the process gets a /dev/ttyUSB name that has not been
    /// used yet, starting at 180.
    /// </summary>
    static int s_tty = 180;
    /// <summary>
    /// Everything Plate and Peer create, disposed in this order by Dispose.
    /// </summary>
    readonly List<IDisposable> _devices = new List<IDisposable>();

    /// <summary>
    /// A plate that answers with the given name; each call takes the next device number.
    /// </summary>
    KforcePlate Plate(string name) { var p = new KforcePlate("/dev/ttyUSB" + s_tty++, name); _devices.Add(p); return p; }
    PtyPeer Peer() { var p = new PtyPeer("/dev/ttyUSB" + s_tty++); _devices.Add(p); return p; }
    /// <summary>
    /// The same raw count on all four corners.
    /// </summary>
    static int[] Corners(int load) { return new[] { load, load, load, load }; }

    public override void Dispose()
    {
        Application.Quit();
        foreach (IDisposable device in _devices)
        {
            // Bare peers are read out first, waiting up to 200 ms for pending bytes; plates are
            // disposed directly.
            if (device is PtyPeer peer) peer.Read(int.MaxValue, 200);
            device.Dispose();
        }
        base.Dispose();
    }

    /// <summary>
    /// Puts the manager, its localization, both listeners, settings, inputs and file manager on one
    /// GameObject; search and read set whether it searches and reads on start.
    /// </summary>
    static K Manager(bool search = true, bool read = true) => Make<K>("KFORCE", k =>
    {
        GameObject go = k.gameObject;
        (k.localization, k.listenerLeft, k.listenerRight) = (go.AddComponent<KFORCE_Localization>(), go.AddComponent<KFORCE_Listener>(), go.AddComponent<KFORCE_Listener>());
        (k.settings, k.inputs, k.fileManager) = (go.AddComponent<KFORCE_Settings>(), go.AddComponent<KFORCE_Input>(), go.AddComponent<KFORCE_FileManager>());
        (k.searchPlatformsOnStart, k.readPlatformsOnStart) = (search, read);
        // The threads stay quiet: the test's log is read on the main thread only.
        k.verbose_debugLocalization = k.verbose_debugLocalizationError = k.verbose_debugListener = k.verbose_debugListenerError = false;
    });

    // Frames of real time (0.02 s), or only real time, until done, at most 5 s.
    static bool Until(Func<bool> done, bool frames = true)
    {
        var clock = Stopwatch.StartNew();
        // done is checked before each step, so a condition that already holds costs no frame; the
        // final call gives the result even when the 5 s have run out.
        while (!done() && clock.ElapsedMilliseconds < 5000)
        {
            // With frames false, only wall-clock time passes and the main thread is not stepped.
            if (frames) Player.Frame(0.02f);
            Thread.Sleep(20);
        }
        return done();
    }

    // A manager reading from the two peers as its found ports, once the left reader has asked for data.
    static K Listening(PtyPeer left, PtyPeer right)
    {
        // Search is off because the ports are assigned by hand; with auto-tare off, the baseline
        // stays unset, so frames are read as sent.
        K k = Manager(search: false);
        k.autoTareOnStart = false;
        (k.localization.foundPortNameLeft, k.localization.foundPortNameRight) = (left.Name, right.Name);
        k.StartListeningFromPlatforms();
        // One second of play time, then three frames, let the left reader start and send its
        // three-byte request, which must arrive before any frame is written to the peer.
        Player.Frame(1f);
        Frames(3);
        Assert.Equal(new byte[] { 0x46, 0x56, 0x11 }, left.Read(3));
        return k;
    }

    static K Reading(UnityAction ready = null)
    {
        // Waits for the search to find both plates, then for one second of play time to start
        // reading; ready is registered on both listeners before either of them can fire.
        K k = Manager();
        if (ready != null) { k.listenerLeft.OnReadingReady.AddListener(ready); k.listenerRight.OnReadingReady.AddListener(ready); }
        // The localization's debug text becomes the failure message.
        Assert.True(Until(() => k.state == K.State.PlatformsFound), k.localization.GetDebugInformations());
        Player.Frame(1f);
        Assert.True(Until(() => k.state == K.State.Reading));
        return k;
    }

    static void Tared(K k)
    {
        Player.Frame(1f);
        // The tare is taken after a second of play time; a total raw weight of 0 confirms it.
        Assert.True(Until(() => k.GetWeight_TotalRaw() == 0));
    }

    static void Near(Vector2 expected, Vector2 actual)
    {
        // A tolerance of 0.001 on the length of the difference; the message shows both vectors.
        Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);
    }

    /// <summary>
    /// Rear-left, rear-right, front-right, front-left: the order in which Corners(int) arrays are
    /// compared.
    /// </summary>
    static float[] Corners(Tick t) { return new[] { t.rearLeft, t.rearRight, t.frontRight, t.frontLeft }; }

    [DllImport("libc")] static extern int readlink(string path, byte[] buffer, int size);
    /// <summary>
    /// Returns null when readlink fails, otherwise the ASCII target of the returned length, at most
    /// 256 bytes.
    /// </summary>
    static string Target(string link) { var b = new byte[256]; int n = readlink(link, b, b.Length); return n < 0 ? null : Encoding.ASCII.GetString(b, 0, n); }
    // How many descriptors of the test host are open on a pseudo-terminal (/dev/pts/N), even once it is gone.
    static int Opened(string pts) => Directory.GetFiles("/proc/self/fd").Count(fd => Target(fd) == pts || Target(fd) == pts + " (deleted)");

    [Fact]
    public void SearchFindsBothPlatesAmongOtherPorts()
    {
        KforcePlate left = Plate("KFORCEPlateL"), right = Plate("KFORCEPlateR");
        // A plate with any other name must be passed over.
        Plate("hello");
        K k = Manager(read: false);
        int found = 0;
        // Counts OnPortsFound; exactly one call is expected even though the search is started
        // twice.
        k.localization.OnPortsFound.AddListener(() => found++);
        Frames(1);
        Assert.Equal(K.State.Searching, k.state);
        k.StartSearchingForPlatforms(); // asked again while the search runs
        Assert.True(Until(() => k.state == K.State.PlatformsFound));
        // Extra frames give a second event time to arrive before the count is checked.
        Frames(5);
        Assert.Equal((left.Name, right.Name, 1), (k.localization.foundPortNameLeft, k.localization.foundPortNameRight, found));
        Assert.True(k.IsAllPortsFound());
        Assert.False(k.localization.IsSearching());
    }

    [Fact]
    public void SearchProbesOtherPortsAgainAndGivesUpAfter15Seconds()
    {
        KforcePlate left = Plate("KFORCEPlateL"), other = Plate("hello");
        PtyPeer silent = Peer();
        K k = Manager();
        var heard = new List<byte>();
        var clock = new Stopwatch();
        // The clock starts at the first byte the silent peer hears; the loop also waits for the
        // left plate to be found and the other plate to be probed.
        Assert.True(Until(() =>
        {
            heard.AddRange(silent.Read(1, 0));
            if (heard.Count > 0) clock.Start();
            return clock.IsRunning && k.localization.foundPortNameLeft == left.Name && other.Received.Length > 0;
        }));
        // The silent port hears the request and then, 1.7 to 2.6 s later with no answer, the 0x10
        // byte.
        heard.AddRange(silent.Read(1, 3000));
        Assert.Equal(new byte[] { 0x08, 0x10 }, heard);
        Assert.InRange(clock.ElapsedMilliseconds, 1700, 2600);
        Assert.True(Until(() => k.localization.GetDebugInformations().Contains(other.Name + " : Unknown device")));
        // The wrongly named plate is asked at least twice, so unknown devices are probed again.
        Assert.True(other.Received.Count(b => b == 0x08) >= 2);
        // No right plate exists, so the right port name stays empty.
        Assert.Equal("", k.localization.foundPortNameRight);

        // Play time jumps to half a second before the search deadline, so the search is still
        // valid.
        Player.Frame(k.localization.GetTimeRemaining() - 0.5f);
        Assert.True(k.IsSearchingValid());
        Assert.Equal(K.State.Searching, k.state);
        // Two more seconds end the search: state Stopped, search no longer valid, no time
        // remaining.
        Frames(2, 1f);
        Assert.Equal((K.State.Stopped, false, 0f), (k.state, k.IsSearchingValid(), k.localization.GetTimeRemaining()));
        Assert.False(k.localization.IsSearching());
    }

    [Fact]
    public void ReadingTaresThenFollowsTheLoadsUntilTheLinkFails()
    {
        KforcePlate left = Plate("KFORCEPlateL"), right = Plate("KFORCEPlateR");
        int ready = 0, failed = 0;
        K k = Reading(() => ready++);
        k.listenerLeft.OnConnectionFail.AddListener(() => failed++);
        // Each listener raised OnReadingReady once.
        Assert.Equal(2, ready);
        // Each plate received only the name request followed by the three-byte read request.
        Assert.Equal(new byte[] { 0x08, 0x46, 0x56, 0x11 }, left.Received);
        Assert.Equal(new byte[] { 0x08, 0x46, 0x56, 0x11 }, right.Received);
        // Before the tare every corner reads Zero: 1 000 000 / 10 000 = 100 per corner, and eight
        // corners give 800.
        Assert.Equal(800, k.GetWeight_TotalRaw());
        Tared(k);
        Assert.Equal(Corners(Zero).Select(v => (float)v), Corners(k.listenerLeft.platformData.baseLine));

        left.Loads = Corners(Loaded);
        // 300 000 counts above the baseline on all four left corners: 30 each, 120 in all.
        Assert.True(Until(() => k.GetLeftWeight_TotalRaw() == 120));
        Assert.Equal(new[] { 30f, 30, 30, 30 }, Corners(k.GetLeftWeightsRaw()));
        // All weight on the left plate puts the average centre at x 0.1603, halfway up.
        Near(new Vector2(0.1603f, 0.5f), k.GetAverageUnitCenterOfMassRaw());
        // The axis is (x − 0.5) × 2: (0.1603 − 0.5) × 2 ≈ −0.6795; with Sensitivity 2 it would be
        // −1.359, which is clamped to −1.
        Near(new Vector2(-0.6795f, 0), k.inputs.GetAxisRaw());
        k.inputs.Sensitivity = 2;
        Near(new Vector2(-1, 0), k.inputs.GetAxisRaw());
        k.inputs.Sensitivity = 1;
        left.Loads = new[] { Zero, Zero, Zero, Loaded };
        Assert.True(Until(() => k.GetLeftWeight_TotalRaw() == 30));
        // Only the front-left corner is loaded, so the axis goes to the corner (−1, 1).
        Near(new Vector2(-1, 1), k.inputs.GetAxisRaw());
        // 5 000 counts (0.5 unit) fall in the dead band and read 0, while 200 000 reads the full
        // 20.
        left.Loads = new[] { Zero + 5000, Zero + 5000, Zero + 5000, Zero + 200000 };
        Assert.True(Until(() => k.GetLeftWeight_TotalRaw() == 20));
        Assert.Equal(new[] { 0f, 0, 0, 20 }, Corners(k.GetLeftWeightsRaw()));

        var clock = Stopwatch.StartNew();
        // A stopped stream must be reported as a connection failure within 0.45 to 1.5 s, raised
        // once, and the manager goes back to searching.
        left.StreamStopped = true;
        Assert.True(Until(() => Log.Contains("Warning: Connection Fail")));
        Assert.InRange(clock.ElapsedMilliseconds, 450, 1500);
        Assert.Equal((1, K.State.Searching), (failed, k.state));
        // The renewed search sends the plate more bytes after its first four, including 0x10.
        Assert.True(Until(() => left.Received.Skip(4).Contains((byte)0x10)));
    }

    [Fact]
    public void TareIsSavedPerPortAndLoadedOnTheNextRun()
    {
        KforcePlate left = Plate("KFORCEPlateL"), right = Plate("KFORCEPlateR");
        // The tare file sits in the parent of the data folder.
        string path = Path.Combine(Player.DataPath, "..", "Tare.config");
        K k = Reading();
        // Reading alone writes no file; only the tare does.
        Assert.False(File.Exists(path));
        Tared(k);
        string text = File.ReadAllText(path);
        Assert.Contains("\"baseLineList\": [", text);
        Assert.DoesNotContain("dateTime", text);
        var saved = JsonUtility.FromJson<KFORCE_FileManager.BaseLineList>(text).baseLineList;
        // One entry per port, in either order.
        Assert.Equal(new[] { left.Name, right.Name }, saved.Select(b => b.portName).OrderBy(n => n));
        Assert.All(saved, b => Assert.Equal(Corners(Zero).Select(v => (float)v), Corners(b.baseLine)));
        // The saved order plus COM7 is the order the file must keep after COM7 is added and the
        // left plate is re-tared.
        var order = saved.Select(b => b.portName).Append("COM7").ToList();
        // A frame after destroying the manager lets a new one take its place.
        UnityEngine.Object.Destroy(k.gameObject);
        Frames(1);

        // An entry for a port that is not plugged in, which must survive the re-tare of the
        // others.
        KFORCE_FileManager.SetTare("COM7", new Tick { frontLeft = 7 });
        // The left plate now rests 100 000 above the old zero: 10 per corner, 40 in all.
        left.Loads = Corners(Zero + 100000);
        k = Reading();
        // The saved baseline for this port is loaded instead of a new tare being taken, so the
        // extra 40 shows.
        Assert.Equal(Zero, k.listenerLeft.platformData.baseLine.frontLeft);
        Assert.True(Until(() => k.GetLeftWeight_TotalRaw() == 40));
        // TarePlatforms acts at once: the total is 0 right after the call.
        k.TarePlatforms();
        Assert.Equal(0, k.GetWeight_TotalRaw());
        saved = JsonUtility.FromJson<KFORCE_FileManager.BaseLineList>(File.ReadAllText(path)).baseLineList;
        // The re-tare replaces the left entry in place, keeping the order, updating frontLeft, and
        // leaving COM7 at index 2 untouched.
        Assert.Equal(order, saved.Select(b => b.portName));
        Assert.Equal(Zero + 100000, saved.Single(b => b.portName == left.Name).baseLine.frontLeft);
        Assert.Equal(7, saved[2].baseLine.frontLeft);
    }

    [Fact]
    public void CentreOfMassMovesTheCursorsTheAxesAndTheGraph()
    {
        RectTransform Cursor() => new GameObject("Cursor").AddComponent<RectTransform>();
        var feedback = Make<KFORCE_AxisFeedBackPanel>("Feedback", f => f.cursor = Cursor());
        // With no plates, the feedback cursor follows Unity's Horizontal axis: 1 gives anchor x 1.
        UnityEngine.Input.SetAxis("Horizontal", 1);
        Frames(1);
        Assert.Equal(new Vector2(1, 0.5f), feedback.cursor.anchorMin);

        KforcePlate left = Plate("KFORCEPlateL");
        Plate("KFORCEPlateR");
        K k = Reading();
        Tared(k);
        // Both plates at their tare give a triangular centre of (0.5, 0.5).
        Near(new Vector2(0.5f, 0.5f), k.GetTriangularAverageUnitCenterOfMassRaw());
        var panel = Make<KFORCE_CenterOfMassPanel>("Panel", p => (p.cursorLeft, p.cursorRight, p.cursor) = (Cursor(), Cursor(), Cursor()));
        var line = new GameObject("X").AddComponent<UILineRenderer>();
        var graph = Make<HeadRotationGraph>("Graph", g => (g.LineRenderer_X, g.borneX) = (line, new Vector2(-1, 1)));
        var plot = Make<KFORCE_UIGraph>("Plot", p => p.graph = graph);
        left.Loads = Corners(Loaded);
        Assert.True(Until(() => k.GetLeftWeight_TotalRaw() == 120));
        Player.Frame(1f);
        // Each plate's own cursor stays centred because the left load is even across its corners;
        // only the average cursor moves.
        Near(new Vector2(0.5f, 0.5f), panel.cursorLeft.anchorMin);
        Near(new Vector2(0.5f, 0.5f), panel.cursorRight.anchorMin);
        Near(new Vector2(0.1603f, 0.5f), panel.cursor.anchorMax);
        Near(new Vector2(0.1603f, 0.5f), feedback.cursor.anchorMin);
        // The named axis carries the same −0.6795 as GetAxisRaw.
        Assert.Equal(-0.6795f, KI.GetAxis("KFORCEAxis_Horizontal"), 3);
        int points = line.Points.Length;
        Frames(2);
        // The graph gains one point per frame, and its y is the centre's x.
        Assert.Equal(points + 2, line.Points.Length);
        Assert.Equal(0.1603f, line.Points.Last().y, 3);
        plot.enabled = false;
        // Disabling the plotter clears the line.
        Assert.Empty(line.Points);
    }

    [Fact]
    public void ShiftingTheWeightFromSideToSideWalks()
    {
        KforcePlate left = Plate("KFORCEPlateL"), right = Plate("KFORCEPlateR");
        K k = Reading();
        Tared(k);
        left.Loads = Corners(Loaded);
        // The whole 120 sits on the left plate.
        Assert.True(Until(() => k.GetWeight_LeftRaw() == 120));
        var tile = new GameObject("Tile");
        tile.AddComponent<RectTransform>();
        var content = new GameObject("Content");
        // The strip is 800 units wide.
        var strip = Make<DefilementFeedBack>("Strip", d =>
        {
            d.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(800, 100);
            (d.content, d.prefab, d.horizontalLayoutGroup) = (content.transform, tile, content.AddComponent<HorizontalLayoutGroup>());
        });
        Transform rig = new GameObject("Rig").transform, camera = new GameObject("Camera").transform;
        camera.SetParent(rig, false);
        // Yaw 90 makes the rig move along +x.
        camera.rotation = Quaternion.Euler(30, 90, 0);
        var walk = Make<WalkingManager>("Walk", w => (w.defilementFeedBack, w.m_camera, w.m_cameraParent) = (strip, camera, rig));
        Player.Frame(0.02f);
        // After one 0.02 s frame, speed and strip offset are 1.5 and the rig has moved 1.5.
        Assert.Equal((1.5f, 1.5f), (strip.offset, walk.GetWalkingSpeed()));
        Assert.True(Vector3.Distance(new Vector3(1.5f, 0, 0), rig.position) < 1e-4f);
        Player.Frame(0.02f);
        // One frame later the speed has dropped to 1.4 and the rig sits at 1.5 + 1.4 = 2.9; with
        // no further shift it is not walking.
        Assert.Equal(1.4f, walk.GetWalkingSpeed(), 4);
        Assert.True(Vector3.Distance(new Vector3(2.9f, 0, 0), rig.position) < 1e-4f);
        Assert.False(walk.IsWalking());
        (left.Loads, right.Loads) = (Corners(Zero), Corners(Loaded));
        // Moving all the load onto the right plate is the next step.
        Assert.True(Until(walk.IsWalking));

        // Looking straight down leaves no horizontal forward: the rig stays put while the strip
        // still scrolls.
        camera.rotation = Quaternion.Euler(90, 0, 0);
        (Vector3 position, float offset) = (rig.position, strip.offset);
        Player.Frame(0.02f);
        Assert.Equal(position, rig.position);
        Assert.NotEqual(offset, strip.offset);
    }

    [Fact]
    public void StartReadingOnStartReadsFoundPlatesOrSearchesAgain()
    {
        Make<StartReadingOnStart>("Start");
        Frames(1);
        // Without a manager it only logs this line.
        Assert.Equal(new[] { "Start code here !!!" }, Log);

        KforcePlate left = Plate("KFORCEPlateL");
        Plate("KFORCEPlateR");
        K k = Manager(search: false, read: false);
        Frames(1);
        // Neither search nor read on start leaves the manager Inactive.
        Assert.Equal(K.State.Inactive, k.state);
        Make<StartReadingOnStart>("Start");
        Frames(1);
        // It starts the search and turns readPlatformsOnStart on.
        Assert.Equal((K.State.Searching, true), (k.state, k.readPlatformsOnStart));
        Assert.True(Until(() => k.state == K.State.PlatformsFound));
        // Once the plates are found, a new one starts listening; the log shows
        // StartListeningFromPlatforms only once.
        Make<StartReadingOnStart>("Start");
        Player.Frame(1f);
        Assert.True(Until(() => k.state == K.State.Reading));
        Assert.Single(Log, "StartListeningFromPlatforms");
        Assert.Equal(new byte[] { 0x08, 0x46, 0x56, 0x11 }, left.Received);
    }

    [Fact]
    public void FramesSplitOnTheMarkerAndSmallLoadsFallInTheDeadBand()
    {
        PtyPeer left = Peer(), right = Peer();
        K k = Listening(left, right);
        // RL 5 000, RR 10 000, FR 10 001, FL 4 000 000, cut anywhere.
        left.Write(0xFF, 0xFF, 0xFE, 1, 2, 0x00, 0x13, 0x88, 0x00, 0x27, 0x10, 0x00);
        // The second write stops inside the closing marker, so the frame must not be published
        // until its last byte arrives.
        left.Write(0x27, 0x11, 0x3D, 0x09, 0x00, 0xFF, 0xFF);
        Thread.Sleep(100);
        Assert.False(k.listenerLeft.platformData.IsInitialized());
        left.Write(0xFE);
        Assert.True(Until(k.listenerLeft.platformData.IsInitialized, frames: false));
        // With no baseline, counts are divided by 10 000; 5 000 and 10 000 are in the dead band
        // and read 0, while 10 001 reads 1.0001 and 4 000 000 reads 400.
        Assert.Equal(new[] { 0f, 0, 1.0001f, 400 }, Corners(k.GetLeftWeightsRaw()));
        // The marker kept from the last frame starts the next one.
        left.Write(0, 0, 0x0F, 0x42, 0x40, 0x0F, 0x42, 0x40, 0x0F, 0x42, 0x40, 0x1E, 0x84, 0x80, 0xFF, 0xFF, 0xFE);
        // Front-left is the corner that changes, from 400 to 200.
        Assert.True(Until(() => k.GetLeftWeight_FrontLeftRaw() == 200, frames: false));
        Assert.Equal(new[] { 100f, 100, 100, 200 }, Corners(k.GetLeftWeightsRaw()));
    }

    [Fact]
    public void AForcedSearchStopsTheProbesOfTheLastOne()
    {
        Plate("KFORCEPlateL");
        PtyPeer silent = Peer();
        K k = Manager();
        var heard = new List<byte>();
        // Waits for the first probe to reach the silent port.
        Assert.True(Until(() => { heard.AddRange(silent.Read(1, 0)); return heard.Count > 0; }));
        Frames(5);
        // A second later the old probe is still waiting for its answer.
        Thread.Sleep(1000);
        k.StartSearchingForPlatforms(true);
        heard.Clear();
        var clock = Stopwatch.StartNew();
        // The old probe asked more than 1 s before the forced search, so 1.6 s more goes past the
        // point where it would have timed out.
        Until(() => { heard.AddRange(silent.Read(1, 0)); return clock.ElapsedMilliseconds > 1600; });
        // The new probe's ask only: the last one's wait would have timed out (0x10) and asked again.
        Assert.Equal(new byte[] { 0x08 }, heard);
    }

    [Fact]
    public void AReaderWhosePlateIsUnpluggedClosesItsPort()
    {
        PtyPeer left = Peer(), right = Peer();
        // Two links deep: from the peer's name to its pseudo-terminal.
        string pts = Target(Target(left.Name));
        K k = Listening(left, right);
        // A single empty frame between two markers gives the left reader its first data.
        left.Write(0xFF, 0xFF, 0xFE, 0, 0, 0xFF, 0xFF, 0xFE);
        Assert.True(Until(k.listenerLeft.platformData.IsInitialized, frames: false));
        // Exactly one descriptor of the process holds the left pseudo-terminal while reading.
        Assert.Equal(1, Opened(pts));
        // Taken out of _devices so Dispose does not close it a second time.
        _devices.Remove(left);
        left.Dispose();
        // The reader ends by itself (no stop yet) and lets its port go.
        Assert.True(Until(() => Opened(pts) == 0 && k.listenerLeft.GetDebugInformations() == "Not Started", frames: false));
    }

    [Fact]
    public void ASecondManagerLeavesTheFirstInPlace()
    {
        K k = Manager(search: false), twin = Manager(search: false);
        Frames(1);
        // Unity's bool conversion is false once the duplicate has been destroyed.
        Assert.False(twin);
        // The static accessors all still point at the first manager and its components.
        Assert.Equal((k, k.localization, k.settings, k.inputs, k.fileManager), (K.instance, K.Localization, K.Settings, K.Inputs, K.FileManager));
    }

    [Theory]
    [InlineData(null)]
    [InlineData("COM4")]
    [InlineData("COM3")]
    public void SavedTareIsReadForItsPortOnly(string saved)
    {
        // Only a tare saved under COM3 is returned for COM3; none at all, or one saved for COM4,
        // gives null.
        if (saved != null) KFORCE_FileManager.SetTare(saved, new Tick { frontLeft = 3 });
        Assert.Equal(saved == "COM3" ? 3f : (float?)null, KFORCE_FileManager.GetTare("COM3")?.frontLeft);
    }
}
