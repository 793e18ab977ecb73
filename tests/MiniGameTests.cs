/*
 * Exercises MiniGameController together with the click parts, completion checks, complete actions
 * and set-ups that Part adds to a game made by Game<Image>. A click applies the click parts, then
 * runs the checks, and if they pass it runs the complete actions. NeedAllComplete,
 * RecordClickOrder, MaxClickOrderCount, ReInitiateClickOrderWhenFull, PauseOnComplete and
 * CompletionChecksOnUpdate each change that cycle. Flags that start inactive show completion, and
 * RestartStore between two builds shows what the store keeps across sessions.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The node mini-game controller with the parts that register on it through the MiniGame* bases.
/// </summary>
public class MiniGameTests : TestBase
{
    static Sprite Sp(string name) => Resources.Load<Sprite>("test/" + name);

    static GameObject Flag(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Sets only the first sprites.Length nodes and needs no more sprites than nodes.
    /// </summary>
    static void SetSprites(MiniGameController game, params Sprite[] sprites)
    {
        for (int i = 0; i < sprites.Length; i++) game.Nodes[i].GetComponent<Image>().sprite = sprites[i];
    }

    /// <summary>
    /// Reads the sprites in Nodes order, the order the sprite checks compare against.
    /// </summary>
    static Sprite[] Shown(MiniGameController game) => game.Nodes.Select(n => n.GetComponent<Image>().sprite).ToArray();

    [Fact]
    public void Click_changes_the_nodes_completes_and_the_sprites_come_back_next_session()
    {
        Sprite a = Sp("a"), b = Sp("b");
        var done = Flag("done");
        MiniGameController Build() => Game<Image>(2, g =>
        {
            SetSprites(g, a, a);
            // Clicking sets node 0 to b, turning a,a into b,a, which is the order the check wants.
            Part<MiniGameSetSpritesClick>(g, p => { Set(p, "sprites", new[] { b }); Set(p, "Gos", new[] { g.Nodes[0] }); });
            // The save operation keeps node sprites, chosen from a and b, under key lamp, level 1,
            // scene 2.
            Part<MiniGameNodeSpriteSQLOperation>(g, p => { Set(p, "sprites", new[] { a, b }); p.Key = "lamp"; p.LevelInGame = 1; p.SceneInLevel = 2; });
            Part<MiniGameSpriteOrderCompletionCheck>(g, p => p.CorrectSpritesOrder = new[] { b, a });
            Part<MiniGameCompleteSetActivation>(g, p => { p.ActiveGO = new[] { done }; });
        });

        var game = Build();
        EngineLoop.Frame();
        Click(game.Nodes[0]);
        Assert.Equal(new[] { b, a }, Shown(game));
        Assert.True(done.activeSelf);

        Object.DestroyImmediate(game.gameObject);
        RestartStore();
        // Build sets a,a again, so b,a after RestartStore shows the saved sprites were laid over
        // the build's own.
        game = Build();
        EngineLoop.Frame();
        Assert.Equal(new[] { b, a }, Shown(game));
    }

    [Fact]
    public void Swapping_shuffled_tiles_into_order_completes_the_puzzle()
    {
        var order = new[] { Sp("1"), Sp("2"), Sp("3") };
        var done = Flag("done");
        var game = Game<Image>(3, g =>
        {
            Part<MiniGameSwapClick>(g);
            Part<MiniGameNormalSwapBehavior>(g);
            var check = Part<MiniGameSpriteOrderCompletionCheck>(g, p => p.CorrectSpritesOrder = order);
            // The set-up uses the check's order to shuffle the tiles, so after the first frame the
            // nodes hold the same three sprites in some order.
            Part<MiniGameSpritesOrderSetUp>(g, p => { p.completionCheck = check; });
            Part<MiniGameCompleteSetActivation>(g, p => { p.ActiveGO = new[] { done }; });
        });
        EngineLoop.Frame();
        Assert.Equal(order.OrderBy(s => s.name), Shown(game).OrderBy(s => s.name));

        // Picking the same tile twice swaps nothing; the check still runs.
        Click(game.Nodes[0]);
        Click(game.Nodes[0]);
        // done must be on exactly when the shuffle happened to come out solved.
        Assert.Equal(Shown(game).SequenceEqual(order), done.activeSelf);
        // Each pass finds where order[i] now sits and swaps it into slot i with two clicks; e.g.
        // shown 2,3,1: i=0 finds 1 at j=2, swap gives 1,3,2; i=1 finds 2 at j=2, swap gives 1,2,3;
        // i=2 skips.
        for (int i = 0; i < 3; i++)
        {
            int j = System.Array.IndexOf(Shown(game), order[i]);
            if (j == i) continue;
            Click(game.Nodes[i]);
            Click(game.Nodes[j]);
        }
        Assert.Equal(order, Shown(game));
        Assert.True(done.activeSelf);
    }

    [Fact]
    public void Index_swap_trades_places_within_each_tiles_own_set()
    {
        Sprite a0 = Sp("a0"), a1 = Sp("a1"), b0 = Sp("b0"), b1 = Sp("b1");
        var game = Game<Image>(2, g =>
        {
            SetSprites(g, a0, b1);
            Part<MiniGameSwapClick>(g);
            // Each node uses the set that holds its sprite: node 0 has a0 (index 0 of a's set),
            // node 1 has b1 (index 1 of b's set).
            var sets = new[] { new MiniGameIndexSwapBehavior.SeperateSprites { sprites = new[] { a0, a1 } },
                               new MiniGameIndexSwapBehavior.SeperateSprites { sprites = new[] { b0, b1 } } };
            Part<MiniGameIndexSwapBehavior>(g, p => Set(p, "nodeSprites", sets));
        });
        EngineLoop.Frame();
        // The swap trades indices, not sprites: node 1 takes index 0 in its own set (b0) and node
        // 0 takes index 1 (a1), giving a1,b0.
        Click(game.Nodes[1]);
        Click(game.Nodes[0]);
        Assert.Equal(new[] { a1, b0 }, Shown(game));
    }

    [Fact]
    public void Lights_complete_only_in_the_right_pattern_once_the_level_is_passed()
    {
        var done = Flag("done");
        var game = Game<Image>(3, g =>
        {
            // With NeedAllComplete both the pattern check and the level check must pass.
            g.NeedAllComplete = true;
            Part<MiniGameSwitchAcitivationClick>(g);
            Part<MiniGameActivationCompletionCheck>(g, p => p.Activations = new[] { true, false, true });
            Part<CheckLevelClear>(g, p => p.level = 1);
            Part<MiniGameCompleteSetActivation>(g, p => { p.ActiveGO = new[] { done }; });
        });
        EngineLoop.Frame();
        // Nodes 0 and 2 on give true,false,true, yet done stays off because level 1 is not passed.
        Click(game.Nodes[0]);
        Click(game.Nodes[2]);
        Assert.False(done.activeSelf);

        GameManager.SetPassLevel(1);
        // After the pass, turning node 1 on breaks the pattern; turning it off again restores it,
        // and that click completes.
        Click(game.Nodes[1]);
        Assert.False(done.activeSelf);
        Click(game.Nodes[1]);
        Assert.True(done.activeSelf);
    }

    [Fact]
    public void Completing_passes_and_unlocks_levels_saves_its_key_and_removes_the_hint()
    {
        var hint = new GameObject("hint");
        var game = Game<Image>(1, g =>
        {
            Part<MiniGameAlwaysTrueCheck>(g);
            // Passing, unlocking, the SQL key save and the destroy all run from the one completing
            // click.
            Part<LevelClear>(g, p => p.level = 1);
            Part<UnlockLevel>(g, p => p.level = 2);
            Part<MiniGameCompleteSetSQLKey>(g, p => { p.key = "gate"; p.value = "open"; p.level = 1; p.scene = 3; });
            Part<MiniGameCompleteDestroy>(g, p => p.DestroyGos = new[] { hint });
        });
        EngineLoop.Frame();
        Assert.False(GameManager.GetPassLevel(1));
        Click(game.Nodes[0]);
        Assert.True(GameManager.GetPassLevel(1));
        Assert.Equal(1, PlayerPrefs.GetInt("levelUnlock2"));
        Assert.True(hint == null);
        // The key is read back after RestartStore, so gate=open for level 1, scene 3 must have
        // been written to the store.
        RestartStore();
        Assert.Equal("open", SQLManager.GetInstance().GetOtherInfo("gate", "", 1, 3));
    }

    [Fact]
    public void Clearing_a_level_wipes_its_saves_and_proof_checkpoint_but_not_other_levels()
    {
        var store = SQLManager.GetInstance();
        // Levels 2 and 3 get the same saves and passes, so the asserts can show that only level 2
        // is wiped.
        store.SaveOverGuiZi(2, 1, 4, 1);
        store.SaveOverGuiZi(3, 1, 4, 1);
        GameManager.SetPassLevel(2);
        GameManager.SetPassLevel(3);
        PlayerPrefs.SetInt(" new_showPage1", 1);
        PlayerPrefs.SetInt(" new_showPage2", 1);
        // Together these three sentences clear checkpoint 2, which the clear must reset.
        foreach (int id in new[] { 2012, 1022, 2031 }) SentenceManager.Instance.GetSentence(id).View();
        Assert.True(CheckpointManager.Instance.GetCheckpoint(2).IsAllClear);

        // SendClearLevel comes first, so it names the level before ClearLevelData runs.
        var game = Game<Image>(1, g =>
        {
            Part<MiniGameAlwaysTrueCheck>(g);
            var send = Part<SendClearLevel>(g, p => p.level = 2);
            // send.clear links SendClearLevel to the ClearLevelData part, and through that link
            // the level number reaches it.
            send.clear = Part<ClearLevelData>(g, p => p.Clear = true);
        });
        EngineLoop.Frame();
        Click(game.Nodes[0]);

        Assert.Equal(0, store.GetOverGuiZi(2, 1, 4));
        Assert.False(GameManager.GetPassLevel(2));
        Assert.False(CheckpointManager.Instance.GetCheckpoint(2).IsAllClear);
        // Checkpoint 1 is expected to stay clear, and level 3 keeps its save and pass.
        Assert.True(CheckpointManager.Instance.GetCheckpoint(1).IsAllClear);
        Assert.Equal(1, store.GetOverGuiZi(3, 1, 4));
        Assert.True(GameManager.GetPassLevel(3));
        // Clearing level 2 is expected to delete " new_showPage1" but keep " new_showPage2", both
        // keys written with a leading space.
        Assert.False(PlayerPrefs.HasKey(" new_showPage1"));
        Assert.True(PlayerPrefs.HasKey(" new_showPage2"));
    }

    /// <summary>
    /// Adds the action that turns flag on when g completes.
    /// </summary>
    static void Shows(MiniGameController g, GameObject flag) =>
        Part<MiniGameCompleteSetActivation>(g, p => { p.ActiveGO = new[] { flag }; });

    [Fact]
    public void Needing_all_checks_waits_for_every_one_and_needing_any_takes_the_first()
    {
        foreach (bool all in new[] { true, false })
        {
            var done = Flag("done");
            var game = Game<Image>(2, g =>
            {
                g.NeedAllComplete = all;
                g.RecordClickOrder = true;
                // The checks want one and two recorded clicks; with all, the first click satisfies
                // only the first check, so done waits for the second click, and with any, the
                // first click already completes.
                Part<MiniGameClickOrderCountCompletionCheck>(g, p => p.count = 1);
                Part<MiniGameClickOrderCountCompletionCheck>(g, p => p.count = 2);
                Shows(g, done);
            });
            EngineLoop.Frame();
            Click(game.Nodes[0]);
            Assert.Equal(!all, done.activeSelf);
            Click(game.Nodes[1]);
            Assert.True(done.activeSelf);
        }
    }

    [Fact]
    public void A_full_click_order_starts_over_unless_told_to_keep_it()
    {
        foreach (bool startOver in new[] { true, false })
        {
            var done = Flag("done");
            var game = Game<Image>(3, g =>
            {
                g.RecordClickOrder = true;
                g.MaxClickOrderCount = 3;
                g.ReInitiateClickOrderWhenFull = startOver;
                Part<MiniGameClickOrderCompletionCheck>(g, p => p.CorrectOrder = g.Nodes);
                Shows(g, done);
            });
            EngineLoop.Frame();
            // Starting over, the full order 2,0,1 gives way to a new one and the last clicks 0,1,2
            // complete the path; kept, it never completes.
            foreach (int i in new[] { 2, 0, 1, 0, 1, 2 }) Click(game.Nodes[i]);
            Assert.Equal(startOver, done.activeSelf);
        }
    }

    [Fact]
    public void A_paused_game_ignores_clicks_and_its_parent_completes_with_it()
    {
        GameObject childDone = Flag("childDone"), parentDone = Flag("parentDone");
        var parent = Game<Image>(1, g =>
        {
            Part<MiniGameGOActivationCompletionCheck>(g, p => { p.GameObjects = new[] { childDone }; p.Activations = new[] { true }; });
            Shows(g, parentDone);
        });
        var child = Game<Image>(2, g =>
        {
            // With parent as its parent, child's completion reruns parent's check on childDone.
            Set(g, "ParentControllers", new[] { parent });
            g.PauseOnComplete = true;
            Part<MiniGameSwitchAcitivationClick>(g);
            Part<MiniGameActivationCompletionCheck>(g, p => p.Activations = new[] { true, false });
            Shows(g, childDone);
        });
        EngineLoop.Frame();
        // Node 0 on gives true,false, so child completes and turns childDone on, and parent then
        // completes on it.
        Click(child.Nodes[0]);
        Assert.True(childDone.activeSelf);
        Assert.True(parentDone.activeSelf);
        // child paused on completing, so this click is ignored and node 1 gets no Activation
        // overlay.
        Click(child.Nodes[1]);
        Assert.Null(child.Nodes[1].transform.Find("Activation"));

        // Checked on every frame, a game that pauses on complete completes once.
        var flip = Flag("flip");
        Game<Image>(1, g =>
        {
            // flip is switched, not set, so a second completion would turn it off again; after two
            // frames it is still on.
            g.CompletionChecksOnUpdate = g.PauseOnComplete = true;
            Part<MiniGameAlwaysTrueCheck>(g);
            Part<MiniGameCompleteSwitchActivation>(g, p => p.SwitchGos = new[] { flip });
        });
        EngineLoop.Frame();
        EngineLoop.Frame();
        Assert.True(flip.activeSelf);
    }

    /// <summary>
    /// Counts its SetUp calls so the test can see how often the controller runs a set-up.
    /// </summary>
    public class CountingSetUp : MiniGameSetUp
    {
        public int runs;
        public override void SetUp() => runs++;
    }

    [Fact]
    public void Set_up_runs_once_when_first_shown_and_on_each_later_show_only_when_asked()
    {
        // A set-up before the controller on its object, as in the proof panel's detail view, hears
        // the controller's first OnEnable as well as its Start.
        var root = new GameObject("game");
        // root starts inactive so all components are in place before the first OnEnable.
        root.SetActive(false);
        var first = root.AddComponent<CountingSetUp>();
        first.SetUpOnEnable = true;
        var game = root.AddComponent<MiniGameController>();
        Set(game, "ReturnButton", Child("return", root.transform));
        var every = Child("every", root.transform).AddComponent<Text>();
        var once = Child("once", root.transform).AddComponent<Text>();
        every.text = once.text = "old";
        Part<MiniGameClearTextSetUp>(game, p => { p.text = every; p.SetUpOnEnable = true; });
        Part<MiniGameClearTextSetUp>(game, p => p.text = once);
        root.SetActive(true);
        EngineLoop.Frame();
        // On the first show, first runs once although it hears both OnEnable and Start, and both
        // text set-ups clear.
        Assert.Equal(1, first.runs);
        Assert.Equal("", every.text);
        Assert.Equal("", once.text);

        every.text = once.text = "typed";
        // A later show reruns only the set-ups with SetUpOnEnable: first reaches 2, every is
        // cleared again and once keeps "typed".
        root.SetActive(false);
        root.SetActive(true);
        EngineLoop.Frame();
        Assert.Equal(2, first.runs);
        Assert.Equal("", every.text);
        Assert.Equal("typed", once.text);
    }
}
