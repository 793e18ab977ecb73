/*
 * Drives GameManager through loading, passing and leaving levels, then through two shared panels:
 * a proof talk and a bought skip. The tests read the results straight from the static GameManager
 * fields, PlayerPrefs, the SQL store and the checkpoints. The panel tests first build a canvas
 * object with a Root child and expect the panels to open under it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The level flow and the shared panels of GameManager.</summary>
public class LevelFlowTests : LevelTestBase
{
    static GameManager Game => GameManager.GetInstance();

    /// <summary>The UI root the panels open under, as the level scenes hold it.</summary>
    static Transform UiRoot(string canvas = "Canvas_ui") => Child("Root", new GameObject(canvas).transform).transform;

    [Fact]
    public void Levels_load_and_pass_and_home_continues_the_last_level()
    {
        EngineLoop.Frame();
        Game.loadLevel(2);
        Assert.Equal("level2", SceneManager.GetActiveScene().name);
        Assert.Equal(2, GameManager.cur_level);
        Assert.Equal(1, GameManager.cur_scene);

        // Unlocking shows as PlayerPrefs key levelUnlock plus the level number; level 3 is
        // unlocked but not passed, so GetPassLevel(3) stays false.
        GameManager.UnlockLevel(3);
        GameManager.SetPassLevel(2);
        Assert.Equal(1, PlayerPrefs.GetInt("levelUnlock3"));
        Assert.True(GameManager.GetPassLevel(2));
        Assert.Equal(1, GameManager.GetLevelState(2));
        Assert.False(GameManager.GetPassLevel(3));
        Assert.Equal(0, Game.GetIsPassOver());

        // goHome resets cur_level to 0, while GetCurLevel still returns 2, the last level loaded.
        Game.goHome("home");
        Assert.Equal("home", SceneManager.GetActiveScene().name);
        Assert.Equal(0, GameManager.cur_level);
        Assert.Equal(2, Game.GetCurLevel());
        Assert.NotNull(SQLiter.SQLiteTT.Instance);

        // GetIsPassOver turns to 1 only once Max_level itself is passed.
        GameManager.SetPassLevel(GameManager.Max_level);
        Assert.Equal(1, Game.GetIsPassOver());

        // goToPJ and moGame are checked only by the request string each leaves on payManager.
        Game.goToPJ();
        Assert.Equal("rating", GameManager.payManager.lastRequest);
        Game.moGame();
        Assert.Equal("moreGames", GameManager.payManager.lastRequest);
    }

    [Fact]
    public void A_proof_talk_opens_under_its_parent_and_calls_back_when_passed()
    {
        var talkRoot = UiRoot("Canvas_talk");
        bool over = false;
        // Checkpoint 1 stays uncleared while the talk is open; passing the talk runs the callback,
        // empties the root and clears checkpoint 1.
        Game.showTalk("201", () => over = true, "Canvas_talk/Root", true);
        var panel = talkRoot.GetComponentInChildren<readMessagePanel>();
        Assert.NotNull(panel);
        Assert.False(CheckpointManager.Instance.GetCheckpoint(1).IsAllClear);

        EngineLoop.RunFor(0.2f);
        Click(panel.transform.Find("pass"));
        Assert.True(over);
        Assert.Equal(0, talkRoot.childCount);
        Assert.True(CheckpointManager.Instance.GetCheckpoint(1).IsAllClear);
    }

    [Fact]
    public void A_bought_skip_completes_the_waiting_step_and_stays_bought()
    {
        var ui = UiRoot();
        // The skip is bought through payManager, so the store must report ready first.
        Assert.True(EngineLoop.RunUntil(() => GameManager.storeInitOk, 2));
        var step = Step<baseGuizi>("lock", null, b =>
        {
            b.xiaoGameIdKey = "g1_lock";
            b.CallOverMethodString = "7";
            b.LevelInGame = 1;
            b.sceneInGame = 1;
            var pass = Child("pass", b.transform);
            Child("Text", pass.transform).AddComponent<Text>();
        });
        EngineLoop.Frame();
        Click(step.transform.Find("pass"));
        var waiting = ui.Find("waitingPanel");
        // Clicking pass on the step opens waitingPanel under the UI root with
        // GameTIshi.getInfo(30) as its text.
        Assert.Equal(GameTIshi.getInfo(30), waiting.Find("Text").GetComponent<Text>().text);

        // Completing purchase 4 closes the panel and records step 7 of level 1, scene 1 as done,
        // with the step's xiaoGamePass key set to 1.
        GameManager.payManager.CompletePurchase("4");
        EngineLoop.Frame();
        Assert.Equal(1, SQLManager.GetInstance().GetOverGuiZi(1, 1, 7));
        Assert.Equal(1, PlayerPrefs.GetInt("xiaoGamePass" + "g1_lock"));
        Assert.Equal(0, ui.childCount);
    }
}
