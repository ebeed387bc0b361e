/*
 * Exercises the game's UI and feedback components in a simulated Unity frame loop. Each test
 * builds its objects in code, wires listeners by hand and steps frames before checking what is
 * shown. Globals such as Screen size, the localization language, Input and the active scene are
 * set directly by the tests, so each test sets every global it relies on before its first frame.
 * Timed results are reached by passing a step to Frames; for example, eight frames at 1/16 are
 * expected to read as 16 FPS.
 */
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using LorreNix.Formatting;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

public class UiTests : UnityTest
{
    /// <summary>
    /// Creates a new named GameObject holding only the requested component, for stock Unity
    /// controls that need no setup before their first frame.
    /// </summary>
    static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

    [Fact]
    public void MenuOpensOneTabAndPanelsFollowTheirControls()
    {
        // Each of the three tabs has its own feedback object and panel, so the assertions can
        // check that selection, panel and feedback switch together.
        var tabs = Enumerable.Range(0, 3).Select(i => new Tab { activalbleFeedBack = new GameObject("F" + i), Panel = new GameObject("P" + i) }).ToArray();
        var menu = Make<MenuG>("Menu", m => m.tabs = tabs);
        var setUp = new GameObject("Session_SetUp");
        var panel = Make<ActivateSetUpOnPanel>("Panel", p => { p.gameObject.AddComponent<Animator>(); p.Session_SetUp = setUp; });
        var dropdown = Add<Dropdown>("Selection");
        dropdown.AddOptions(new List<string> { "A", "B", "C" });
        GameObject p1 = new GameObject("P1"), p2 = new GameObject("P2");
        var selector = Make<BipedSelector>("Selector", s => { s.UI_SelectionPersonnage = dropdown.gameObject; s.Personnage1 = p1; s.Personnage2 = p2; });
        // The selector is only reached through this listener, which routes every dropdown value
        // change to SelectionPersonnage.
        dropdown.onValueChanged.AddListener(v => selector.SelectionPersonnage());
        // After the first frame, only tab 0 should be selected with its panel and feedback active.
        Frames(1);
        Assert.Equal(new[] { true, false, false }, tabs.Select(t => t.isSelected && t.Panel.activeSelf && t.activalbleFeedBack.activeSelf));
        menu.onClick(2);
        Assert.Equal(new[] { false, false, true }, tabs.Select(t => t.isSelected && t.Panel.activeSelf && t.activalbleFeedBack.activeSelf));
        Assert.False(setUp.activeSelf);
        var shown = new List<bool>();
        // Each animator state gets one frame before it is read, and the expected sequence is shown
        // while opening and closing and hidden in Idle.
        foreach (string state in new[] { "Pannel_Open", "Pannel_Close", "Idle" })
        {
            panel.GetComponent<Animator>().Play(state);
            Frames(1);
            shown.Add(setUp.activeSelf);
        }
        Assert.Equal(new[] { true, true, false }, shown);
        // Option 1 shows only P2, and option 2 is expected to leave that same result.
        dropdown.value = 1;
        Assert.Equal((false, true), (p1.activeSelf, p2.activeSelf));
        dropdown.value = 2;
        Assert.Equal((false, true), (p1.activeSelf, p2.activeSelf));

        var text = Add<Text>("Typed");
        text.text = "AB";
        Make<AppendCharacter>("Keys", a => a.text = text).AppendText("C");
        Assert.Equal("ABC", text.text);
        var quitter = Add<Button>("Quitter");
        // QuitB is expected to reach Player.QuitRequested through this click listener on Quitter.
        quitter.onClick.AddListener(Make<ApplicationManager>("Manager").Quit);
        Make<QuitBehaviour>("Quit", q => q.Quitter = quitter).QuitB();
        Assert.True(Player.QuitRequested);
    }

    [Fact]
    public void SliderAndToggleHelpersShowAndCopyValues()
    {
        var slider = Add<Slider>("Slider");
        slider.maxValue = 10;
        var text = Add<Text>("Value");
        // The slider still holds its initial zero, so the zero label is shown: the configured text
        // in French and NONE in English.
        Make<SliderValue>("SliderValue", s => { s.slider = slider; s.text = text; s.zero = "Aucun"; s.decimals = 2; });
        var shown = Make<SliderBehaviour>("Shown", s => { s.gameObject.AddComponent<Text>(); s.S = slider; }).GetComponent<Text>();
        LocalizationManager.CurrentLanguage = "French";
        Frames(1);
        Assert.Equal("Aucun", text.text);
        LocalizationManager.CurrentLanguage = "English";
        Frames(1);
        Assert.Equal("NONE", text.text);
        // With decimals 2, 3.14159 becomes 3.14, while SliderBehaviour is expected to show 2.46 as
        // 2.5.
        slider.value = 3.14159f;
        Frames(1);
        Assert.Equal("3.14", text.text);
        slider.value = 2.46f;
        Frames(1);
        Assert.Equal("2.5", shown.text);

        var sliders = new[] { Add<Slider>("A"), Add<Slider>("B") };
        var syncSliders = Make<SyncSliders>("SyncSliders", s => s.sliders = sliders);
        // Both sliders notify the same syncer, and setting B to 0.7 must end with both at 0.7.
        foreach (Slider s in sliders) s.onValueChanged.AddListener(syncSliders.OnChangeValue);
        sliders[1].value = 0.7f;
        Assert.Equal(new[] { 0.7f, 0.7f }, sliders.Select(s => s.value));

        var toggles = new[] { Add<Toggle>("T1"), Add<Toggle>("T2") };
        toggles[0].isOn = false;
        // T1 starts off and T2 on; one OnChangeValue(false) call must turn both off and raise
        // OnValueChanged exactly once.
        var syncToggle = Make<SyncToggle>("SyncToggle", s => s.toggles = toggles);
        var raised = new List<bool>();
        syncToggle.OnValueChanged.AddListener(raised.Add);
        syncToggle.OnChangeValue(false);
        Assert.Equal(new[] { false, false }, toggles.Select(t => t.isOn));
        Assert.Equal(new[] { false }, raised);

        Slider s1 = Add<Slider>("S1"), s2 = Add<Slider>("S2");
        (s1.value, s2.value) = (0.6f, 0.3f);
        var linked = Make<LinkedSliders>("Linked", l => { (l.slider1, l.slider2, l.image) = (s1, s2, Add<Image>("Lock")); });
        s1.onValueChanged.AddListener(v => linked.ChangeValue1());
        s2.onValueChanged.AddListener(v => linked.ChangeValue2());
        Frames(1);
        // After locking and nine more frames, moving s1 from 0.6 to 0.7 leaves s2 at 0.3. The next
        // move to 0.8 then carries s2 along by the same 0.1, to 0.4.
        linked.ToggleLocked();
        Frames(9);
        s1.value = 0.7f;
        Assert.Equal(0.3f, s2.value);
        Frames(1);
        s1.value = 0.8f;
        Assert.Equal(0.4f, s2.value);
    }

    /// <summary>
    /// Decimals 0 rounds 2.6 to 3, and decimals -1 shows the raw 2.5 unchanged.
    /// </summary>
    [Theory]
    [InlineData(0, 2.6f, "3")]
    [InlineData(-1, 2.5f, "2.5")]
    public void SliderValueRoundsOrShowsTheRawValue(int decimals, float value, string expected)
    {
        var slider = Add<Slider>("Slider");
        slider.maxValue = 10;
        slider.value = value;
        var text = Add<Text>("Value");
        Make<SliderValue>("SliderValue", s => { s.slider = slider; s.text = text; s.decimals = decimals; });
        Frames(1);
        Assert.Equal(expected, text.text);
    }

    [Fact]
    public void TextIsScaledToTheScreen()
    {
        // At 960 by 540, the Title format with font size 30 is expected to give best fit with
        // minimum 1, maximum 15 and bold style.
        Screen.width = 960;
        Screen.height = 540;
        var manager = Make<FormatManager>("Formats", f => f.formatTypes = new List<Format>
        {
            new Format(),
            new Format { formatName = "Title", fontSize = 30, fontStyle = FontStyle.Bold },
        });
        var auto = Make<TextAutoFormatting>("Title", t => { t.gameObject.AddComponent<Text>(); t.formatIndex = 1; });
        var text = auto.GetComponent<Text>();
        Frames(1);
        Assert.Equal((true, 1, 15, FontStyle.Bold), (text.resizeTextForBestFit, text.resizeTextMinSize, text.resizeTextMaxSize, text.fontStyle));
        // A format left unnamed is expected to be named Format_0 after its index.
        Assert.Equal("Format_0", manager.formatTypes[0].formatName);
        // Index 5 is past both formats, and the text is expected to keep its previous size and
        // style.
        auto.formatIndex = 5;
        Frames(1);
        Assert.Equal((15, FontStyle.Bold), (text.resizeTextMaxSize, text.fontStyle));
    }

    [Theory]
    [InlineData(1280, 1080, 9)]
    [InlineData(100, 100, 1)]
    public void MaximumSizeFollowsTheTighterAxisAndIsAtLeastOne(int width, int height, int expected)
    {
        Screen.width = width;
        Screen.height = height;
        Make<FormatManager>("Formats", f => f.formatTypes = new List<Format> { new Format() });
        var text = Make<TextAutoFormatting>("Label", t => t.gameObject.AddComponent<Text>()).GetComponent<Text>();
        Frames(1);
        Assert.Equal(expected, text.resizeTextMaxSize);
    }

    [Fact]
    public void FeedbackVisualsFadeScrollAndShowTheFrameRate()
    {
        // firstDuration 0.5 is spanned exactly by eight frames at 1/16.
        var black = Make<BlackScreen>("Black", b => { b.gameObject.AddComponent<SpriteRenderer>(); b.firstDuration = 0.5f; });
        var content = new GameObject("Content");
        var layout = content.AddComponent<HorizontalLayoutGroup>();
        var tile = new GameObject("Tile");
        tile.AddComponent<RectTransform>();
        var strip = Make<DefilementFeedBack>("Strip", d =>
        {
            // The strip is 800 wide and starts at offset 150. After one frame it should hold nine
            // tiles, with padding -150 and 150, offset 50 and the first tile at x -100.
            d.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(800, 100);
            (d.content, d.prefab, d.horizontalLayoutGroup, d.offset) = (content.transform, tile, layout, 150);
        });
        var fps = Add<Text>("FPS");
        Make<InformationPanel>("Info", p => { p.Text_FPS = fps; p.targetFPS = 20; });
        Frames(1, 1 / 16f);
        Assert.Equal(9, content.transform.childCount);
        Assert.Equal((-150, 150, 50f), (layout.padding.left, layout.padding.right, strip.offset));
        Assert.Equal(-100f, ((RectTransform)content.transform.GetChild(0)).anchoredPosition.x);
        // Seven more frames are expected to bring the left padding to -50 with offset still 50 and
        // the rate to 16 FPS, shown green against a target of 20. By then the black screen should
        // be fully transparent but still report its state as true, and two further frames clear
        // it.
        Frames(7, 1 / 16f);
        Assert.Equal((-50, 50f), (layout.padding.left, strip.offset));
        Assert.Equal("16.00 FPS", fps.text);
        Assert.Equal(Color.green, fps.color);
        Assert.Equal((0f, true), (black.GetComponent<SpriteRenderer>().color.a, black.GetState()));
        Frames(2, 1 / 16f);
        Assert.False(black.GetState());

        var reticule = Add<Image>("Reticule");
        reticule.material.color = Color.clear;
        var fade = Make<FadeReticule>("Fade", f => f.Reticule = reticule.gameObject);
        // The reticule starts at alpha 0, and each FadeIn call raises it by 1 until it stops at 3.
        Assert.Equal(new[] { 1f, 2f, 3f, 3f }, Enumerable.Range(0, 4).Select(i => { fade.FadeIn(); return reticule.material.color.a; }));
    }

    [Theory]
    [InlineData(40, false)]
    [InlineData(50, true)]
    public void FrameRateColourDependsOnTheTarget(int target, bool bad)
    {
        var fps = Add<Text>("FPS");
        Make<InformationPanel>("Info", p => { p.Text_FPS = fps; p.targetFPS = target; });
        Frames(8, 1 / 16f);
        Assert.Equal(bad ? Color.red : Color.yellow, fps.color);
    }

    [Fact]
    public void DemoGuiCountsFramesAndWrapsLevels()
    {
        Object.DontDestroyOnLoad(Make<SgtDemoGui>("Gui").gameObject);
        // Four frames at 0.25 are expected to draw FPS: 4. Prev from scene 0 should load index 1,
        // and Next from there should return to 0.
        Frames(4, 0.25f);
        Assert.Contains("FPS: 4", GUI.Drawn);
        GUI.QueueClick("Prev");
        Frames(1);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        GUI.QueueClick("Next");
        Frames(1);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void VrCursorFollowsTheMouseAndClicksTheButtonItTouches()
    {
        // At sensitivity 0.01, mouse x 200 is expected to bring the cursor onto the button at (2,
        // 2, 0), with VRInputModule reporting the same position.
        var cursor = Make<VRCursor>("Cursor", c => { c.xSens = c.ySens = 0.01f; c.gameObject.AddComponent<BoxCollider>().isTrigger = true; });
        var button = Add<Button>("Button");
        button.gameObject.AddComponent<BoxCollider>();
        button.transform.position = new Vector3(2, 2, 0);
        int clicks = 0;
        button.onClick.AddListener(() => clicks++);
        // Pressing and releasing over the button counts one click, and the second pass at x 800
        // must not add another.
        foreach (float x in new[] { 200f, 800f })
        {
            Input.SetMousePosition(new Vector3(x, 300));
            Frames(2);
            Input.SetMouseButton(0, true);
            Frames(2);
            Input.SetMouseButton(0, false);
            Assert.Equal(1, clicks);
            if (x == 200) Assert.Equal((new Vector3(2, 2, 0), new Vector3(2, 2, 0)), (cursor.transform.position, VRInputModule.cursorPosition));
        }

        // OVRPointerEventData stores a swipe start and reports itself as a VR pointer, while a
        // plain PointerEventData does not.
        PointerEventData vr = new OVRPointerEventData();
        vr.SetSwipeStart(new Vector2(1, 2));
        Assert.Equal(new Vector2(1, 2), vr.GetSwipeStart());
        Assert.True(vr.IsVRPointer());
        Assert.False(new PointerEventData().IsVRPointer());
    }

    [Fact]
    public void GraphDemosPlotTheTransientAndMoveThePlayer()
    {
        // Without an NGraph, this instance is expected to log the abort warning and not throw.
        Make<TransientExampleGraphScript>("NoGraph");
        var graph = Make<TransientExampleGraphScript>("Graph", g => g.gameObject.AddComponent<NGraph>()).GetComponent<NGraph>();
        var player = Make<NGraphSimplePlayerScript>("Player");
        // Holding right for a 0.1 frame moves the player to x 8. After another 0.1 frame, adding
        // down for a 0.2 frame ends at (10, 0, -10).
        Input.SetKey(KeyCode.RightArrow, true);
        Frames(1, 0.1f);
        Assert.Equal(8f, player.transform.position.x, 4);
        Frames(1, 0.1f);
        Input.SetKey(KeyCode.DownArrow, true);
        Frames(1, 0.2f);
        Assert.Equal(new Vector3(10, 0, -10), player.transform.position);
        Assert.Contains("Warning: NGraph component not found.  Aborting.", Log);
        Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
        // After three frames the graph ranges are checked, along with the last Transient point,
        // (0, sin(0.2) * 7).
        Assert.Equal(new Vector4(-10, 0, -8, 8), graph.Ranges);
        var series = (NGraphDataSeriesXyLiveTransient)graph.Series["Transient"];
        Assert.Equal(new Vector2(0, Mathf.Sin(0.2f) * 7f), series.Data.Last());
    }
}
