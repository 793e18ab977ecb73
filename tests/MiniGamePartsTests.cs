/*
 * Builds node mini-games from completion checks, complete actions, set-ups and save operations on
 * a MiniGameController, clicks their nodes and asserts what changes in scene objects, other
 * controllers, GameManager and the SQL store. Flag, Label, Gate and Tap keep the one-node cases
 * short: a flag starts inactive and a complete action turns it on, so the flag's state shows
 * completion. Several tests join controllers, so that one game's complete actions edit another's
 * click order, or a parent with an exclude check watches a child's click path.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The complete actions, completion checks, random set-up and whole-board save of the node
/// mini-games, joined to a controller and run by clicks on its nodes.
/// </summary>
public class MiniGamePartsTests : LevelTestBase
{
    /// <summary>
    /// Loads a sprite from Resources/test; the tests compare these sprites by reference.
    /// </summary>
    static Sprite Sp(string name) => Resources.Load<Sprite>("test/" + name);

    /// <summary>
    /// Starts inactive, so activeSelf becomes true only when some complete action switches it on.
    /// </summary>
    static GameObject Flag(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static Text Label(string name) => new GameObject(name).AddComponent<Text>();

    /// <summary>A one-node game that shows its flag once its check <typeparamref name="C"/> passes.</summary>
    static MiniGameController Gate<C>(GameObject done, System.Action<C> fill, System.Action<MiniGameController> more = null)
        where C : MiniGameCompletionCheck =>
        Game<Image>(1, g =>
        {
            // The check goes first and the activation last, so more can add further checks or
            // settings in between.
            Part(g, fill);
            more?.Invoke(g);
            Part<MiniGameCompleteSetActivation>(g, p => p.ActiveGO = new[] { done });
        });

    /// <summary>
    /// A flag left on by an earlier completion still reads true here, which is why one test turns
    /// free off before tapping again.
    /// </summary>
    static bool Tap(MiniGameController game, GameObject done)
    {
        Click(game.Nodes[0]);
        return done.activeSelf;
    }

    [Fact]
    public void Completing_runs_every_action_at_once_and_can_send_the_player_home()
    {
        Sprite b = Sp("b");
        GameObject lamp = new GameObject("lamp"), shade = Flag("shade"), sign = new GameObject("sign"), box = new GameObject("box");
        GameObject lid = Child("lid", box.transform);
        var bell = Flag("bell").AddComponent<Button>();
        var gong = new GameObject("gong").AddComponent<Button>();
        int rung = 0;
        bell.onClick.AddListener(() => rung += 1);
        gong.onClick.AddListener(() => rung += 10);
        var typed = Label("typed");
        // other records its clicks and clears typed whenever it is enabled, so re-enabling it from
        // game's last action empties the label.
        var other = Game<Image>(2, g =>
        {
            g.RecordClickOrder = true;
            Part<MiniGameClearTextSetUp>(g, p => { p.text = typed; p.SetUpOnEnable = true; });
        });
        var game = Game<Image>(1, g =>
        {
            g.RecordClickOrder = true;
            Part<MiniGameAlwaysTrueCheck>(g);
            // lamp starts active and shade inactive, and switching flips each one.
            Part<MiniGameCompleteSwitchActivation>(g, p => p.SwitchGos = new[] { lamp, shade });
            Part<MiniGameCompleteDestroyByName>(g, p => p.DestroyName = "sign");
            // Only the named children of box are removed, so lid goes and box stays; the absent
            // name "none" does not stop the action.
            Part<MiniGameCompleteDestroyChild>(g, p => { p.DestroyChildGOs = new[] { box }; p.DestroyNames = new[] { "lid", "none" }; });
            Part<MiniGameCompleteSetSprites>(g, p => { Set(p, "sprites", new[] { b }); Set(p, "Gos", new[] { g.Nodes[0] }); });
            // bell starts inactive and is clicked after clickDelay; the test expects it to end up
            // active and both listeners to fire, 1 + 10 = 11.
            Part<MiniGameCompleteClickButton>(g, p => { Set(p, "clickDelay", 100); Set(p, "clickButton", bell.gameObject); });
            Part<MiniGameCompleteClickButtonByName>(g, p => Set(p, "clickButtonName", "gong"));
            // The first part clears game's own click order; the second drops other's last click
            // (nodes 0,1 become 0) and re-enables other, which reruns its clear-text set-up.
            Part<MiniGameSetOtherController>(g, p => { p.gameController = g; p.ClearClickOrder = true; });
            Part<MiniGameSetOtherController>(g, p => { p.gameController = other; p.RemoveLastClickOrder = true; p.ReEnable = true; });
        });
        EngineLoop.Frame();
        Click(other.Nodes[0]);
        Click(other.Nodes[1]);
        typed.text = "typed";

        // One click completes game and runs every action, and the asserts come after Settle so
        // that the delayed bell click has had its time.
        Click(game.Nodes[0]);
        Settle(game);
        Assert.False(lamp.activeSelf);
        Assert.True(shade.activeSelf);
        // Unity's overloaded == makes a destroyed object compare equal to null, which is how sign
        // and lid are checked.
        Assert.True(sign == null);
        Assert.True(lid == null && box != null);
        Assert.Same(b, game.Nodes[0].GetComponent<Image>().sprite);
        Assert.Equal(11, rung);
        Assert.True(bell.gameObject.activeSelf);
        Assert.Empty(game.ClickOrder);
        Assert.Equal(new[] { other.Nodes[0] }, other.ClickOrder);
        Assert.Equal("", typed.text);

        // The answer board keeps the last three answers, oldest first.
        Text answer = Label("answer"), board = Label("board");
        var record = Game<Image>(1, g =>
        {
            Part<MiniGameAlwaysTrueCheck>(g);
            Part<CompleteRecordHistory>(g, p => { p.text = board; p.recordText = answer; });
        });
        // Four answers, 1 to 4, are recorded; 1 drops out and each kept answer ends with a
        // newline, giving "2\n3\n4\n".
        foreach (char c in "1234")
        {
            answer.text = c.ToString();
            Click(record.Nodes[0]);
        }
        Assert.Equal("2\n3\n4\n", board.text);

        // On completion ReturnToHome loads the home scene and resets cur_level to 0.
        var exit = Game<Image>(1, g => { Part<MiniGameAlwaysTrueCheck>(g); Part<ReturnToHome>(g); });
        Click(exit.Nodes[0]);
        Assert.Equal("home", SceneManager.GetActiveScene().name);
        Assert.Equal(0, GameManager.cur_level);
    }

    [Fact]
    public void Leaving_the_click_path_resets_it_and_another_game_counts_only_while_it_is_unsolved()
    {
        GameObject done = Flag("done"), wrong = Flag("wrong"), free = Flag("free");
        // path completes only when nodes 0, 1 and 2 are clicked in that order.
        var path = Game<Image>(3, g =>
        {
            g.RecordClickOrder = true;
            Part<MiniGameClickOrderCompletionCheck>(g, p => p.CorrectOrder = g.Nodes);
            Part<MiniGameCompleteSetActivation>(g, p => p.ActiveGO = new[] { done });
        });
        // Its parent shows "wrong" and clears the path's order as soon as a click leaves the path.
        var referee = Game<Image>(0, g =>
        {
            // referee has no nodes of its own; it completes when path's recorded order stops being
            // a prefix of the correct order.
            Part<MiniGameExcludeClickOrderCheck>(g, p => { p.order = path.GetComponent<MiniGameClickOrderCompletionCheck>(); p.checkController = path; });
            Part<MiniGameSetOtherController>(g, p => { p.gameController = path; p.ClearClickOrder = true; });
            Part<MiniGameCompleteSetActivation>(g, p => p.ActiveGO = new[] { wrong });
        });
        // Only with referee as path's parent does a click on path run referee's check, so this
        // line is what links the two.
        Set(path, "ParentControllers", new[] { referee });
        // side completes only while path is unsolved.
        var side = Gate<MiniGameExcludeConditionCheck>(free, p => Set(p, "Controllers", new[] { path }));
        EngineLoop.Frame();

        // Node 0 is a valid start, so wrong stays off and side still completes; then 0 followed by
        // 2 leaves the path, referee fires and path's order is emptied.
        Click(path.Nodes[0]);
        Assert.False(wrong.activeSelf);
        Assert.True(Tap(side, free));
        Click(path.Nodes[2]);
        Assert.True(wrong.activeSelf);
        Assert.Empty(path.ClickOrder);

        foreach (var n in path.Nodes) Click(n);
        Assert.True(done.activeSelf);
        Assert.Equal(path.Nodes, path.ClickOrder);
        // free is turned off by hand because Tap reads the flag, which the earlier completion left
        // on; with path solved, side no longer completes.
        free.SetActive(false);
        Assert.False(Tap(side, free));

        // One click past the end leaves the path too.
        Click(path.Nodes[0]);
        Assert.Empty(path.ClickOrder);
    }

    [Fact]
    public void Checks_wait_for_the_item_held_or_chosen_the_level_passed_and_the_proof_cleared()
    {
        gameSceneManager level = Level();
        Inventory();
        GameObject held = Flag("held"), chosen = Flag("chosen"), passed = Flag("passed"), proven = Flag("proven");
        // has completes only while a key item is held.
        var has = Gate<MiniGameHasItemCompletionCheck>(held, p => p.itemID = new[] { "key" });
        // pick records a click only while key or coin is selected, and it completes only when key
        // is selected.
        var pick = Gate<MiniGameSelectedItemCompletionCheck>(chosen, p => p.ItemNames = new[] { "key" }, g =>
        {
            g.RecordClickOrder = true;
            Part<MiniGameSelectedItemClickCheck>(g, p => p.ItemNames = new[] { "key", "coin" });
        });
        var state = Gate<MiniGameNodeStatesCompletionCheck>(passed, p => p.level = 2);
        var proof = Gate<ProofPanelCheckForComplete>(proven, p => p.checkpointID = 2);
        EngineLoop.Frame();

        // With nothing held, neither game completes, and pick's click check rejects the click, so
        // nothing is recorded.
        Assert.False(Tap(has, held));
        Assert.False(Tap(pick, chosen));
        Assert.Empty(pick.ClickOrder);
        level.getItem(null, "coin", 1);
        level.getItem(null, "key", 1);
        Assert.True(Tap(has, held));
        // coin passes the click check, so one click is recorded, but it fails the completion
        // check, which wants key.
        Click(Slot("coin"));
        Assert.False(Tap(pick, chosen));
        Assert.Single(pick.ClickOrder);
        Click(Slot("key"));
        Assert.True(Tap(pick, chosen));

        Assert.False(Tap(state, passed));
        // state completes once level 2 is passed.
        GameManager.SetPassLevel(2);
        Assert.True(Tap(state, passed));

        // Viewing sentence 1022 alone leaves proof incomplete; after 2031 is viewed as well, the
        // check on checkpoint 2 passes.
        SentenceManager.Instance.GetSentence(1022).View();
        Assert.False(Tap(proof, proven));
        SentenceManager.Instance.GetSentence(2031).View();
        Assert.True(Tap(proof, proven));
    }

    [Fact]
    public void A_dealt_board_never_starts_solved_and_a_move_saves_the_whole_board()
    {
        Sprite blank = Sp("blank");
        var sprites = new[] { Sp("a"), Sp("b") };
        // The set-up's random is seeded so that the check asks for exactly its first deal.
        var r = new System.Random(7);
        // Three draws of 0 or 1 from Random(7), the seed the set-up gets below, so firstDeal
        // matches the set-up's first deal.
        var firstDeal = new[] { sprites[r.Next(2)], sprites[r.Next(2)], sprites[r.Next(2)] };
        // With deal false the game has no check and no random set-up, so whatever it shows after
        // the first frame comes from the saved board.
        MiniGameController Build(bool deal) => Game<Image>(3, g =>
        {
            foreach (var n in g.Nodes) n.GetComponent<Image>().sprite = blank;
            // Node sprites are saved among sprites under key board, level 1, scene 2; each node
            // starts blank.
            var op = Part<MiniGameNodeSpriteSQLOperation>(g, p => { Set(p, "sprites", sprites); p.Key = "board"; p.LevelInGame = 1; p.SceneInLevel = 2; });
            // Wrapping op in the save-all part makes a change save every node, not just the
            // clicked one.
            Part<MiniGameSaveAllNodeSpriteSQLOperation>(g, p => Set(p, "operation", op));
            if (!deal) return;
            var check = Part<MiniGameSpriteOrderCompletionCheck>(g, p => p.CorrectSpritesOrder = firstDeal);
            Part<MiniGameGeneralSprtesSetUp>(g, p =>
            {
                p.Sprites = sprites;
                p.spriteOrderCompletionChecks = new[] { check };
                Set(p, "rdm", new System.Random(7));
            });
        });

        var game = Build(true);
        EngineLoop.Frame();
        var dealt = game.Nodes.Select(n => n.GetComponent<Image>().sprite).ToArray();
        Assert.All(dealt, s => Assert.Contains(s, sprites));
        // The set-up rejects a deal that already passes the check, so the board differs from
        // firstDeal, though every sprite still comes from sprites.
        Assert.NotEqual(firstDeal, dealt);
        // The game has no click parts, so this click only triggers the whole-board save.
        Click(game.Nodes[0]);

        Object.DestroyImmediate(game.gameObject);
        RestartStore();
        game = Build(false);
        EngineLoop.Frame();
        // The rebuilt game starts blank and has no deal, so showing dealt means the board came
        // back from the store after RestartStore.
        Assert.Equal(dealt, game.Nodes.Select(n => n.GetComponent<Image>().sprite));
    }
}
