/*
 * Exercises baseGuizi steps and the close-ups that hold them (guiziContl, Event_guiziContl).
 * LevelTestBase helpers build each object and set its fields in a lambda before use. A test drives
 * a step through onOpen, Click, SetActive or a sent message, then advances simulated time with
 * EngineLoop.RunFor so delayed closes and timers run. It then checks the SQLManager store, which
 * objects are active, the inventory and tip text. The store, gameSceneManager.instance,
 * uiManager.instance, GameManager's static fields and PlayerPrefs are shared state, so most tests
 * call Level() before building anything.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CloseUpStepTests : LevelTestBase
{
    /// <summary>
    /// The singleton the steps save to. Completions read back as 1 from GetOverGuiZi, and a panel's
    /// saved open or closed state comes from GetOPState.
    /// </summary>
    static SQLManager Store => SQLManager.GetInstance();

    /// <summary>A cabinet close-up of scene 1 with its "return" button.</summary>
    static guiziContl CloseUp() => Make<guiziContl>("closeUp", null, c => Child("return", c.transform));

    [Fact]
    public void CompletingAStepSavesOpensGivesAndClosesItsCloseUp()
    {
        // One step is loaded with nearly every completion option, so a single onOpen is checked
        // against all of them at once.
        Level();
        Inventory();
        scenePanel_common scene = ScenePanel(1, "drawer", "lamp");
        // The cabinet sits at openGuiziRoot/1 under the scene root and starts inactive; the step's
        // guiziPath names that same path, and the completion is expected to make it active again.
        GameObject cabinet = Child("1", Child("openGuiziRoot", scene.root).transform);
        cabinet.SetActive(false);
        // A help panel with three pages, left inactive; OverChangeHelpPage = 3 only shows once it
        // is enabled again: page3 on, page1 off.
        helpPanel help = Make<helpPanel>("help", null, h => { h.pages = Child("pages", h.transform).transform; for (int i = 1; i <= 3; i++) Child("page" + i, h.pages); });
        help.gameObject.SetActive(false);
        // A coin is given first so that overDesotryItemNameList has something to take; afterwards
        // the inventory holds only the key from overGetItemNameList.
        gameSceneManager.instance.getItem(null, "coin", 1);
        guiziContl closeUp = CloseUp();
        // The door is listed in 完成后要打开的物体列表, so completing the step activates it and saves its key
        // "g1_s1_door" as open.
        baseGuizi door = Step<baseGuizi>("door", closeUp.transform, g => { g.saveOpenInfoKey = "g1_s1_door"; });
        GameObject hint = Child("hint", closeUp.transform);
        int overEvents = 0;
        baseGuizi step = Step<baseGuizi>("step", closeUp.transform, g =>
        {
            g.saveOpenInfoKey = "g1_s1_step";
            g.DefaultValue = true;
            g.CallOverMethodString = "3";
            g.完成后要打开的物体列表 = new[] { door.gameObject };
            g.完成后要关闭的物体列表 = new[] { hint };
            g.overGetItemNameList = new[] { "key" };
            g.overDesotryItemNameList = new[] { "coin" };
            g.Overed_Open_guizi_stringList = new[] { "lamp" };
            g.Overed_Dont_Open_guizi_stringList = new[] { "drawer" };
            g.完成后是否隐藏自己 = true;
            g.over_Aoto_close = true;
            g.OverOpenOtherGUiziChildList = new[] { "g1_s2_box,2" };
            g.OverCloseOtherGUiziChildList = new[] { "g1_s1_old" };
            g.guiziPath = "openGuiziRoot/1";
            g.OPOverAudio = true;
            g.OverChangeHelpPage = 3;
        });
        step.OverEvent += () => overEvents++;

        // After onOpen and 0.1 s, the completion is saved under step 3, which CallOverMethodString
        // names.
        step.onOpen();
        EngineLoop.RunFor(0.1f);
        Assert.Equal(1, Store.GetOverGuiZi(1, 1, 3));
        Assert.True(door.gameObject.activeSelf);
        Assert.True(Store.GetOPState("g1_s1_door", 1, 1, false));
        Assert.False(hint.activeSelf);
        Assert.Equal(new object[] { "key" }, uiManager.instance.itemListName.ToArray());
        // Overed_Dont_Open_guizi_stringList hides the scene's btn_drawer, while
        // Overed_Open_guizi_stringList leaves btn_lamp shown.
        Assert.False(scene.root.Find("btn_drawer").gameObject.activeSelf);
        Assert.True(scene.root.Find("btn_lamp").gameObject.activeSelf);
        Assert.Equal(1, overEvents);
        Assert.False(step.gameObject.activeSelf);
        // 完成后是否隐藏自己 both hides the step and saves its own key as closed.
        Assert.False(Store.GetOPState("g1_s1_step", 1, 1, true));
        // The entry "g1_s2_box,2" opens key g1_s2_box in scene 2 of the current level, not in the
        // step's scene 1.
        Assert.True(Store.GetOPState("g1_s2_box", 1, 2, false));
        Assert.False(Store.GetOPState("g1_s1_old", 1, 1, true));
        Assert.True(cabinet.activeSelf);
        // OPOverAudio plays the clip music/guizi on the audioManager object's AudioSource.
        Assert.Contains(Resources.Load<AudioClip>("music/guizi"), GameObject.Find("audioManager").GetComponent<AudioSource>().played);
        help.gameObject.SetActive(true);
        Assert.True(help.pages.Find("page3").gameObject.activeSelf);
        Assert.False(help.pages.Find("page1").gameObject.activeSelf);

        // over_Aoto_close waits over_Aoto_time, which defaults to 0.3 s; by 0.1 + 0.4 = 0.5 s that
        // has passed and the close-up is shut.
        EngineLoop.RunFor(0.4f);
        Assert.False(closeUp.gameObject.activeSelf);
    }

    [Fact]
    public void AStepWaitsForTheStepsItNeeds()
    {
        Level();
        // The step needs three entries: "2" is step 2 of scene 1, "2,5" is step 5 of scene 2, and
        // "9,3,1" is checked against the current level 1, not LevelInGame 4.
        baseGuizi step = Step<baseGuizi>("step", null, g => { g.isCheck = true; g.checkStringList = new[] { "2", "2,5", "9,3,1" }; g.LevelInGame = 4; });
        Assert.False(step.GetCanOp());
        Store.SaveOverGuiZi(1, 1, 2, 1);
        Store.SaveOverGuiZi(1, 2, 5, 1);
        // Two of the three entries are met here, and that is still not enough: every entry must be
        // saved before GetCanOp turns true.
        Assert.False(step.GetCanOp());
        // The three-part form reads the current level, not the step's own.
        Store.SaveOverGuiZi(1, 3, 1, 1);
        Assert.True(step.GetCanOp());
    }

    [Fact]
    public void ReturnAndABackgroundClickCloseTheStepForGood()
    {
        Level();
        // One step closes through a child named "return"; the other, with isCanClose and
        // PlayAnimationOnClose, closes when its own background is clicked.
        baseGuizi withReturn = Step<baseGuizi>("withReturn", null, g => { g.saveOpenInfoKey = "g1_s1_a"; g.DefaultValue = true; Child("return", g.transform); });
        baseGuizi background = Step<baseGuizi>("background", null, g => { g.saveOpenInfoKey = "g1_s1_b"; g.DefaultValue = true; g.isCanClose = true; g.PlayAnimationOnClose = true; });

        Click(withReturn.transform.Find("return"));
        Click(background);
        Assert.False(withReturn.gameObject.activeSelf);
        // The background close waits for its closing animation, so the step is still active right
        // after the click and gone after 0.4 s.
        Assert.True(background.gameObject.activeSelf);
        EngineLoop.RunFor(0.4f);
        Assert.False(background.gameObject.activeSelf);

        // Rebuilding both steps after RestartStore, with DefaultValue true, leaves them inactive:
        // each close was saved, not just shown.
        RestartStore();
        Assert.False(Step<baseGuizi>("withReturn", null, g => { g.saveOpenInfoKey = "g1_s1_a"; g.DefaultValue = true; }).gameObject.activeSelf);
        Assert.False(Step<baseGuizi>("background", null, g => { g.saveOpenInfoKey = "g1_s1_b"; g.DefaultValue = true; }).gameObject.activeSelf);
    }

    /// <summary>
    /// A step carrying xiaoGameIdKey and a pass/Text child; it completes step 7, and when check is
    /// set its skip waits for step 6 of scene 1.
    /// </summary>
    static baseGuizi PayStep(string key, bool check) => Step<baseGuizi>("payStep", null, g =>
    {
        g.xiaoGameIdKey = key;
        g.CallOverMethodString = "7";
        g.isCheck = check;
        g.checkStringList = new[] { "6" };
        Child("Text", Child("pass", g.transform).transform).AddComponent<Text>();
    });

    [Fact]
    public void AnUnboughtSkipNeverCompletesTheStep()
    {
        Level();
        GameManager.storeInitOk = true;
        baseGuizi locked = PayStep("g1_lock", true);
        Transform pass = locked.transform.Find("pass");
        // Unbought, the skip label only starts with otherInfo.getInfo(30), while the bought case
        // compares it for equality.
        Assert.StartsWith(otherInfo.getInfo(30), pass.Find("Text").GetComponent<Text>().text);

        // Step 6 is not done yet, so clicking the skip only shows tip GameTIshi.getInfo(22).
        Click(pass);
        Assert.Equal(GameTIshi.getInfo(22), GameObject.Find("tipPanel/info/Text").GetComponent<Text>().text);

        // Once step 6 is saved, the click sends the purchase request "buy 4" instead. No purchase
        // comes back within a second, so step 7 stays unsaved.
        Store.SaveOverGuiZi(1, 1, 6, 1);
        Click(pass);
        Assert.Equal("buy 4", GameManager.payManager.lastRequest);
        EngineLoop.RunFor(1f);
        Assert.Equal(0, Store.GetOverGuiZi(1, 1, 7));
    }

    [Fact]
    public void ABoughtSkipCompletesAtOnceAndTheSkipHidesUntilTheStoreIsReady()
    {
        Level();
        GameManager.storeInitOk = true;
        // Setting "xiaoGamePass" plus the step's key to 1 marks the skip as already bought before
        // the step is built.
        PlayerPrefs.SetInt("xiaoGamePass" + "g1_paid", 1);
        baseGuizi paid = PayStep("g1_paid", true);
        int completions = 0;
        paid.OverEvent += () => completions++;
        Assert.Equal(otherInfo.getInfo(30), paid.transform.Find("pass/Text").GetComponent<Text>().text);
        // Each enable registers the skip again; it still completes once a click.
        paid.gameObject.SetActive(false);
        paid.gameObject.SetActive(true);
        Click(paid.transform.Find("pass"));
        Assert.Equal(1, Store.GetOverGuiZi(1, 1, 7));
        Assert.Equal(1, completions);

        // With the store not initialised, a newly built step starts with its skip hidden.
        GameManager.storeInitOk = false;
        Assert.False(PayStep("g1_other", false).transform.Find("pass").gameObject.activeSelf);
    }

    class TimedStep : baseGuizi
    {
        public List<(int id, int arg, float at)> fired = new List<(int, int, float)>();
        /// <summary>
        /// Logs each timer's handle, its user data and Time.time when it fires, so the test can
        /// count firings per handle.
        /// </summary>
        public override void onTimer(int timerHandle, int userData) => fired.Add((timerHandle, userData, Time.time));
    }

    [Fact]
    public void PanelTimersFireOnceOrRepeat()
    {
        Level();
        TimedStep step = Step<TimedStep>("timed", null);
        int once = step.addTimer(0.2f, 0, 7);
        // The counts fit a first delay followed by a repeat interval. Repeat fires at 0.1, 0.35,
        // 0.6 and 0.85 s, four within the first second, and is deleted before 1.1 s, so it stays
        // at four. Once fires a single time at 0.2 s.
        int repeat = step.addTimer(0.1f, 0.25f, 8);
        EngineLoop.RunFor(1f);
        step.delTimer(repeat);
        EngineLoop.RunFor(0.5f);

        Assert.Single(step.fired, f => f.id == once && f.arg == 7);
        Assert.Equal(4, step.fired.FindAll(f => f.id == repeat && f.arg == 8).Count);
    }

    class Puzzle : MonoBehaviour
    {
        public List<object> clicks = new List<object>();
        /// <summary>
        /// The button parts below reach this private method, and the assertion checks what each one
        /// passes.
        /// </summary>
        void Click1(object what) => clicks.Add(what);
    }

    [Fact]
    public void ButtonPartsForwardTheirClicks()
    {
        Puzzle puzzle = Make<Puzzle>("puzzle", null, p =>
        {
            GameObject row = Child("row", p.transform);
            Child("b1", row.transform).AddComponent<btnClick>();
            Child("b2", row.transform).AddComponent<btnClick_c>();
            Child("b3", p.transform).AddComponent<btnClick_one>();
        });
        EngineLoop.RunFor(0.1f);
        Click(puzzle.transform.Find("row/b1"));
        puzzle.transform.Find("row/b2").gameObject.SendMessage("OnMouseUp");
        puzzle.transform.Find("b3").gameObject.SendMessage("OnMouseUp");

        // btnClick and btnClick_c pass their GameObject, but btnClick_one passes its Transform;
        // the list records the clicks in order.
        Assert.Equal(new object[] { puzzle.transform.Find("row/b1").gameObject, puzzle.transform.Find("row/b2").gameObject, puzzle.transform.Find("b3") }, puzzle.clicks);
    }

    // Rules and error paths the completion rests on.

    [Fact]
    public void ItemPanelsAreSavedUnderSceneZero()
    {
        Level();
        // isItemPanelShow saves the panel under scene 0, even though the step that opens it has
        // sceneInGame 2.
        baseGuizi itemPanel = Step<baseGuizi>("itemPanel", null, g => { g.saveOpenInfoKey = "g1_item"; g.isItemPanelShow = true; });
        baseGuizi step = Step<baseGuizi>("step", null, g => { g.sceneInGame = 2; g.完成后要打开的物体列表 = new[] { itemPanel.gameObject }; g.关闭后页会关闭的物体列表 = new[] { itemPanel.gameObject }; });
        step.onOpen();
        Assert.True(Store.GetOPState("g1_item", 1, 0, false));
        Assert.False(Store.GetOPState("g1_item", 1, 2, false));

        // Disabling the step closes what 关闭后页会关闭的物体列表 lists, and the panel's closed state is also
        // saved under scene 0.
        step.gameObject.SetActive(false);
        Assert.False(itemPanel.gameObject.activeSelf);
        Assert.False(Store.GetOPState("g1_item", 1, 0, true));
    }

    [Fact]
    public void AShortOtherSceneValueStopsTheRestOfTheCompletion()
    {
        Level();
        // overChangeValue_inOtherScene holds only two parts, and the completion throws. Step 1 was
        // saved before the throw, but 完成后是否隐藏自己 never hides the step.
        baseGuizi step = Step<baseGuizi>("step", null, g => { g.CallOverMethodString = "1"; g.overChangeValue_inOtherScene = "2,4"; g.完成后是否隐藏自己 = true; });
        Assert.ThrowsAny<System.Exception>(() => step.onOpen());
        Assert.Equal(1, Store.GetOverGuiZi(1, 1, 1));
        Assert.True(step.gameObject.activeSelf);
    }

    [Fact]
    public void AutoCloseClosesTheOwningCloseUp()
    {
        Level();
        guiziContl outer = CloseUp();
        GameObject middle = Child("middle", outer.transform);
        // The step sits two levels below the close-up, and auto-close still finds and closes the
        // outer guiziContl.
        baseGuizi deep = Step<baseGuizi>("deep", middle.transform, g => g.over_Aoto_close = true);
        deep.onOpen();
        Assert.Equal(0.3f, deep.over_Aoto_time);
        EngineLoop.RunFor(0.4f);
        Assert.False(outer.gameObject.activeSelf);

        // An event close-up is a panel opened over the scene; auto-close goes back from it.
        Event_guiziContl eventPanel = Make<Event_guiziContl>("eventPanel", null, e => { Child("middle", e.transform); Child("return", e.transform); });
        // The event close-up is registered with PanelManager and shown through gameSceneManager;
        // auto-close from a step inside it removes it, so GameObject.Find returns null.
        PanelManager.GetInstance().addPanel(eventPanel.transform);
        gameSceneManager.instance.showPanel("eventPanel", true, false);
        baseGuizi step = Step<baseGuizi>("step", eventPanel.transform.Find("middle"), g => g.over_Aoto_close = true);
        step.onOpen();
        EngineLoop.RunFor(0.4f);
        Assert.Null(GameObject.Find("eventPanel"));
    }
}
