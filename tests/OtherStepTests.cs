/*
 * Exercises a set of single-purpose level steps, each built with the base class's Step or Make
 * helpers and a configuring lambda, then driven by EngineLoop frames, simulated clicks and enable
 * toggles. Completion is read back through Done, which asks SQLManager for the saved flag of level
 * 1, section 1 at the index the step was given in CallOverMethodString. Where one test creates two
 * steps, their indices differ, so the second assertion cannot be satisfied by the first step's
 * flag. Tests that need scene panels or the game manager call Level first. Other persisted results
 * are checked through PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OtherStepTests : LevelTestBase
{
    /// <summary>
    /// Reads flag (1, 1, index); the number passed here must match the step's CallOverMethodString,
    /// for example "4" with Done(4).
    /// </summary>
    static bool Done(int index) => SQLManager.GetInstance().GetOverGuiZi(1, 1, index) == 1;

    [Fact]
    public void Chose1to2ShowsOneChoiceOnEachEnable()
    {
        // Three choices a, b and c; exactly one must be active after the first enable, and again
        // after disabling and re-enabling, which runs OnEnable a second time.
        chose1to2 step = Step<chose1to2>("chose", null, g =>
            g.seleRoot = new[] { Child("a", g.transform).transform, Child("b", g.transform).transform, Child("c", g.transform).transform });
        Assert.Single(step.seleRoot, t => t.gameObject.activeSelf);
        step.gameObject.SetActive(false);
        step.gameObject.SetActive(true);
        Assert.Single(step.seleRoot, t => t.gameObject.activeSelf);
    }

    [Fact]
    public void ColorChangeFadesThenCompletes()
    {
        colorChange step = Step<colorChange>("fade", null, g =>
        {
            // The image starts hidden, so being active at 0.2 s shows the step turned it on before
            // fading; time 0.5 with EndValue 1 fades alpha up to 1 over half a second.
            g.changeImage = Child("image", g.transform).AddComponent<Image>();
            g.changeImage.gameObject.SetActive(false);
            g.time = 0.5f;
            g.EndValue = 1;
            g.CallOverMethodString = "4";
        });
        // At 0.2 s of 0.5 s the fade is part-way, so alpha should fall inside 0.1 to 0.9 and flag
        // 4 is still unset; after another 0.5 s (0.7 s in all) alpha is exactly 1 and the flag is
        // saved.
        EngineLoop.RunFor(0.2f);
        Assert.True(step.changeImage.gameObject.activeSelf);
        Assert.InRange(step.changeImage.color.a, 0.1f, 0.9f);
        Assert.False(Done(4));
        EngineLoop.RunFor(0.5f);
        Assert.Equal(1f, step.changeImage.color.a);
        Assert.True(Done(4));
    }

    [Fact]
    public void DeadOPShowsTheDeathScreenWhoseAgainGoesBackToTheScreenAndPlaysTheTalk()
    {
        Level();
        scenePanel_common screen = ScenePanel(2);
        // Screen 2 is hidden here so that its reactivation can be attributed to the death screen's
        // "again" button.
        screen.gameObject.SetActive(false);
        // The step stores deadToLiveTalkId in PlayerPrefs and saves flag 5 at once, without
        // waiting for the death screen to be dismissed.
        Step<deadOP>("dead", null, g => { g.deadToLiveTalkId = 12; g.toscreen = 2; g.talkId = "101"; g.pos_name = "pos_scene2_1"; g.pos = 150; g.CallOverMethodString = "5"; });
        Assert.Equal(12, PlayerPrefs.GetInt("deadToLiveTalkId"));
        Assert.True(Done(5));

        // "again" destroys deadPanel, sets cur_scene and curScene_1 to toscreen 2, shows screen 2
        // with its root at x = pos 150, saves 150 under pos_name and opens a readMessagePanel for
        // talkId.
        Click(GameObject.Find("deadPanel/again"));
        Assert.Null(GameObject.Find("deadPanel"));
        Assert.Equal(2, GameManager.cur_scene);
        Assert.Equal(2, PlayerPrefs.GetInt("curScene_1"));
        Assert.True(screen.gameObject.activeSelf);
        Assert.Equal(150f, screen.root.localPosition.x);
        Assert.Equal(150f, PlayerPrefs.GetFloat("pos_scene2_1"));
        Assert.NotEmpty(Object.FindObjectsOfType<readMessagePanel>());

        // With isCheck set and prerequisite flag 9 unset, the step must not complete, so flag 6
        // stays 0.
        Step<deadOP>("locked", null, g => { g.isCheck = true; g.checkStringList = new[] { "9" }; g.CallOverMethodString = "6"; });
        Assert.False(Done(6));
    }

    [Fact]
    public void CheckHasNewInfoOpensOnlyForAnUnseenEnding()
    {
        // The latest ending "end2" differs from the last looked-at "end1", so the step completes;
        // once both keys hold "end2" a second step finds nothing new.
        PlayerPrefs.SetString("EndEventKey", "end2");
        PlayerPrefs.SetString("Look_EndEventKey", "end1");
        Step<checkHasNewInfo>("new", null, g => g.CallOverMethodString = "1");
        EngineLoop.RunFor(0.1f);
        Assert.True(Done(1));

        PlayerPrefs.SetString("Look_EndEventKey", "end2");
        Step<checkHasNewInfo>("seen", null, g => g.CallOverMethodString = "2");
        EngineLoop.RunFor(0.1f);
        Assert.False(Done(2));
    }

    [Fact]
    public void GalleryAndEndingStepsOpenTheirElementAtStart()
    {
        // Both targets start inactive, so their activation after 0.1 s shows that each step opened
        // its 完成后要打开的物体列表 entries at start.
        GameObject exhibit = new GameObject("exhibit");
        exhibit.SetActive(false);
        GameObject ending = new GameObject("ending");
        ending.SetActive(false);
        Step<AddCLP>("clp", null, g => { g.itemName = "clp1"; g.完成后要打开的物体列表 = new[] { exhibit }; });
        Step<AddEndEventImage>("end", null, g => { g.eventName = "end1"; g.完成后要打开的物体列表 = new[] { ending }; });
        EngineLoop.RunFor(0.1f);
        Assert.True(exhibit.activeSelf);
        Assert.True(ending.activeSelf);
    }

    [Fact]
    public void ChangeScenePositionMovesTheMapAndKeepsItForNextTime()
    {
        Level();
        scenePanel_common scene2 = ScenePanel(2);
        // changeValue -400 becomes scene 2's root x immediately; destroying the panel and building
        // a new one still yields -400, so the value is stored and reapplied when a panel is made.
        Step<changeScenePosition>("pos", null, g => { g.ChangeSceneIndex = 2; g.changeValue = -400; g.CallOverMethodString = "3"; });
        Assert.Equal(-400f, scene2.root.localPosition.x);
        Assert.True(Done(3));

        UnityEngine.Object.DestroyImmediate(scene2.gameObject);
        Assert.Equal(-400f, ScenePanel(2).root.localPosition.x);
    }

    [Fact]
    public void MoveCPansTheNamedSceneAndCompletes()
    {
        Level();
        scenePanel_common scene = Make<scenePanel_common>("scene1", null, s =>
        {
            // MoveC locates the panel by sceneName "scene1" and pans its View/Content child, so
            // both the name and that path must exist.
            s.root = Child("root", s.transform).transform;
            Child("Content", Child("View", s.transform).transform);
            s.gameObject.AddComponent<MoveSceneC>();
        });
        // Runs the panel's start-up frames before the MoveC step is created.
        EngineLoop.RunFor(0.1f);
        Step<MoveC>("move", null, g => { g.sceneName = "scene1"; g.xPos = 300; g.CallOverMethodString = "2"; });
        // The flag is saved straight away while the pan takes about a second; the x check uses
        // precision 1.
        Assert.True(Done(2));
        EngineLoop.RunFor(1.1f);
        Assert.Equal(300f, scene.transform.Find("View/Content").localPosition.x, 1);
    }

    [Fact]
    public void MoveSceneCameraCompletesWhenTheCameraArrives()
    {
        GameObject camera = new GameObject("camera");
        GameObject target = new GameObject("target");
        target.transform.position = new Vector3(50, 20, 0);
        // The camera moves from the origin to (50, 20, 0) over 0.5 s: still unfinished at 0.2 s,
        // exactly on the target with flag 8 saved at 0.7 s.
        Step<MoveSceneCamera>("cam", null, g => { g.startGo = camera.transform; g.endGo = target.transform; g.time = 0.5f; g.CallOverMethodString = "8"; });
        EngineLoop.RunFor(0.2f);
        Assert.False(Done(8));
        EngineLoop.RunFor(0.5f);
        Assert.Equal(target.transform.position, camera.transform.position);
        Assert.True(Done(8));
    }

    [Fact]
    public void TheFirstTalkStepIsRemembered()
    {
        Step<Qgxq1>("talk", null);
        Assert.Equal(1, PlayerPrefs.GetInt("startTalkOne"));
    }

    [Fact]
    public void QGXQ2GoesOutHoldsComesBackThenCompletes()
    {
        GameObject mover = new GameObject("mover");
        // tra moves out to x 100 over 0.2 s and holds there; Click starts the return, and isClick
        // only turns true once it is back at 0, when flag 9 is saved as well.
        QGXQ2 step = Step<QGXQ2>("q", null, g => { g.tra = mover.transform; g.end = new Vector2(100, 0); g.time = 0.2f; g.CallOverMethodString = "9"; });
        EngineLoop.RunFor(0.3f);
        Assert.Equal(100f, mover.transform.localPosition.x, 1);
        step.Click();
        Assert.False(step.isClick);
        EngineLoop.RunFor(0.5f);
        Assert.Equal(0f, mover.transform.localPosition.x, 1);
        Assert.True(step.isClick);
        Assert.True(Done(9));
    }

    [Fact]
    public void EnterTXOpensItsPanelOnEachEnable()
    {
        Level();
        // enterTX opens the panel at str and hides its own object; lastPanel(false, false) closes
        // that panel, and re-enabling tx opens it again.
        enterTX tx = Make<enterTX>("tx", null, t => t.str = "public/aboutPanel");
        Assert.False(tx.gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("aboutPanel"));

        gameSceneManager.instance.lastPanel(false, false);
        EngineLoop.RunFor(0.1f);
        Assert.Null(GameObject.Find("aboutPanel"));
        tx.gameObject.SetActive(true);
        Assert.NotNull(GameObject.Find("aboutPanel"));
    }

    [Fact]
    public void CallCliclOpOpensTheCabinetAtStartAndAClickOpensItAgainAtFullSizeAfterReturn()
    {
        // closeUp is a hidden cabinet close-up with a "return" child; cabinet points at it and
        // callCliclOp triggers cabinet at start, which shows closeUp.
        baseGuizi closeUp = Step<baseGuizi>("closeUp", null, g => Child("return", g.transform));
        closeUp.gameObject.SetActive(false);
        open_guizi cabinet = Make<open_guizi>("cabinet", null, o => { o.guizi = closeUp.gameObject; Child("click", o.transform); });
        Make<callCliclOp>("auto", null, c => c.go = cabinet.gameObject);
        EngineLoop.RunFor(0.1f);
        Assert.True(closeUp.gameObject.activeSelf);

        Click(closeUp.transform.Find("return"));
        Assert.False(closeUp.gameObject.activeSelf);
        // After a return, a click on the cabinet with a 0.3 s wait must leave closeUp at scale one
        // with its image alpha 0.6 to two decimals.
        Click(cabinet.transform.Find("click"), 0.3f);
        Assert.Equal(Vector3.one, closeUp.transform.localScale);
        Assert.Equal(0.6f, closeUp.GetComponent<Image>().color.a, 2);
    }

    [Fact]
    public void AutoSetKeysNumbersTheStepsOfARoom()
    {
        // AutoSetKeys numbers the baseGuizi steps under the room in hierarchy order, including
        // inactive ones nested under "shelf", as g{LevelInGame}_{room name}_{n}; DefaultValue
        // follows each step's active state, true for "first" and false for "second".
        AutoSetKeys room = Make<AutoSetKeys>("Room", null, r =>
        {
            r.LevelInGame = 2;
            Step<baseGuizi>("first", r.transform);
            Step<baseGuizi>("second", Child("shelf", r.transform).transform).gameObject.SetActive(false);
        });
        EngineLoop.RunFor(0.1f);
        baseGuizi[] steps = room.GetComponentsInChildren<baseGuizi>(true);
        Assert.Equal(new[] { "g2_Room_1", "g2_Room_2" }, steps.Select(s => s.saveOpenInfoKey));
        Assert.Equal(new[] { true, false }, steps.Select(s => s.DefaultValue));
    }
}
