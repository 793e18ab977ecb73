/*
 * Checks the click parts of node mini-games one at a time, each added to a controller made by
 * Game<Image> and driven by clicks on its nodes. Delayed and animated parts are read after Settle
 * or after a delay, the others right after the click. Parts that keep state per node are checked
 * across several clicks: focus, node state counters and the gem's selected slot.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The click parts of the node mini-games.</summary>
public class NodeClickTests : TestBase
{
    static Sprite Sp(string name) => Resources.Load<Sprite>("test/" + name);

    [Fact]
    public void Clicked_node_moves_after_its_delay_turns_fades_opens_its_page_and_reports_the_click()
    {
        var other = Game<Image>(1, g => { });
        var game = Game<Image>(2, g =>
        {
            // The move waits out StartDelay, so x is still 0 straight after the click; after
            // Settle the node is at MoveX 30, turned 90 and faded to alpha 0.25.
            Part<MiniGameMoveClick>(g, p => { p.MoveX = 30; p.StartDelay = 300; p.Duration = 200; });
            Part<MiniGameRotateClick>(g, p => { p.RotateValue = 90; p.Duration = 200; });
            Part<MiniGameFadeClick>(g, p => { p.TargetValue = 0.25f; p.Duration = 200; });
            Part<OpenUrl>(g, p => p.Url = "https://example.org/more");
            // Each click on game is also added to other's click order.
            Part<MiniGameSendClickOrderClick>(g, p => p.gameController = other);
        });
        var node = game.Nodes[0].transform;
        Click(node, 0.15f);
        Assert.Equal(0, node.localPosition.x);
        Settle(game);
        Assert.Equal(30, node.localPosition.x, 1);
        Assert.Equal(90, node.localEulerAngles.z, 1);
        Assert.Equal(0.25f, node.GetComponent<Image>().color.a, 2);
        // Only the clicked node moves; node 1 stays at the origin.
        Assert.Equal(Vector3.zero, game.Nodes[1].transform.localPosition);
        // OpenUrl is checked through the URL it leaves in Application.lastOpenedURL.
        Assert.Equal("https://example.org/more", Application.lastOpenedURL);
        Assert.Equal(new[] { node.gameObject }, other.ClickOrder);
    }

    [Fact]
    public void Focus_lights_the_node_with_its_own_sprite_and_the_next_click_puts_it_out()
    {
        var lit = new[] { Sp("lit0"), Sp("lit1") };
        var game = Game<Image>(2, g => Part<MiniGameFocusClick>(g, p =>
        {
            Set(p, "focusSprites", lit);
            // With a separate focus sprite, each node gets the sprite at its own index, so node 1
            // shows lit1.
            Set(p, "useSeparateFocusSprite", true);
        }));
        var n = game.Nodes;
        Click(n[1]);
        var focus = n[1].transform.Find("Focus").GetComponent<Image>();
        Assert.Same(lit[1], focus.sprite);
        Assert.Equal(1, focus.color.a);
        // The next click puts node 1's focus out by setting its alpha to 0 and does not focus node
        // 0.
        Click(n[0]);
        Assert.Equal(0, focus.color.a);
        Assert.Null(n[0].transform.Find("Focus"));
        // Focusing node 1 again reuses its Focus child, so alpha returns to 1 and it still has one
        // child.
        Click(n[1]);
        Assert.Equal(1, focus.color.a);
        Assert.Equal(1, n[1].transform.childCount);
    }

    [Fact]
    public void Temporary_object_shows_after_the_delay_then_hides()
    {
        GameObject hint = null;
        var game = Game<Image>(1, g => Part<MiniGameTemporarySetActiveClick>(g, p =>
        {
            hint = p.GO = Child("hint", g.transform);
            hint.SetActive(false);
            p.Active = true;
            p.StartDelay = 300;
            p.Duration = 600;
        }));
        // Nothing shows at the click; hint appears after StartDelay and is hidden again once
        // Duration has run, by the end of Settle.
        Click(game.Nodes[0]);
        Assert.False(hint.activeSelf);
        Assert.True(EngineLoop.RunUntil(() => hint.activeSelf, 2));
        Settle(game);
        Assert.False(hint.activeSelf);
    }

    [Fact]
    public void Switch_activation_lays_an_opaque_copy_over_the_node_then_toggles_it()
    {
        var game = Game<Image>(1, g => Part<MiniGameSwitchAcitivationClick>(g));
        var node = game.Nodes[0];
        // The node is fully transparent, so the overlay's alpha of 1 shows the copy does not take
        // over the node's alpha.
        node.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        Click(node);
        var overlay = node.transform.Find("Activation").GetComponent<Image>();
        Assert.Equal(1, overlay.color.a);
        // raycastTarget is off, so later clicks still reach the node and toggle the overlay.
        Assert.False(overlay.raycastTarget);
        Click(node);
        Assert.False(overlay.gameObject.activeSelf);
        Click(node);
        Assert.True(overlay.gameObject.activeSelf);
    }

    [Fact]
    public void Set_sprites_dresses_each_listed_object()
    {
        var s = new[] { Sp("a"), Sp("b") };
        var game = Game<Image>(3, g => Part<MiniGameSetSpritesClick>(g, p =>
        {
            Set(p, "sprites", s);
            // Gos and sprites pair by index, so Nodes[2] gets s[0] and Nodes[1] gets s[1],
            // whichever node is clicked.
            Set(p, "Gos", new[] { g.Nodes[2], g.Nodes[1] });
        }));
        Click(game.Nodes[0]);
        Assert.Same(s[0], game.Nodes[2].GetComponent<Image>().sprite);
        Assert.Same(s[1], game.Nodes[1].GetComponent<Image>().sprite);
    }

    [Fact]
    public void Node_states_start_from_the_set_up_and_wrap_at_the_maximum()
    {
        var game = Game<Image>(2, g =>
        {
            // Node 0 starts at 2 and node 1 at 0; one click each gives 3 and 1, and with maxState
            // 3 the 3 wraps to 0, so states run 0 to 2.
            Part<MiniGameNodeStateSetUp>(g, p => { p.maxState = 3; p.NodeStates = new[] { 2, 0 }; });
            Part<MiniGameIncreaseNodeStateClick>(g);
        });
        EngineLoop.Frame();
        Click(game.Nodes[0]);
        Click(game.Nodes[1]);
        var states = game.GetComponent<MiniGameNodeStateSetUp>().StateDic;
        Assert.Equal(0, states[game.Nodes[0]]);
        Assert.Equal(1, states[game.Nodes[1]]);
    }

    [Fact]
    public void Gem_moves_from_the_focused_slot_only_along_a_line()
    {
        Sprite gem = Sp("gem"), lit = Sp("gemLit"), empty = Sp("empty");
        var game = Game<Image>(3, g => Part<GemMoveGameNodeClick>(g, p =>
        {
            p.empty = empty;
            p.focusSpritesGroups = new[] { new GemMoveGameNodeClick.FocusSpritesGroup { normal = gem, focus = lit } };
            // The one line joins nodes 0 and 1, so node 2 cannot be reached from node 0.
            p.lines = new[] { new GemMoveGameNodeClick.Lines { gos = new[] { g.Nodes[0], g.Nodes[1] } } };
        }));
        var img = game.Nodes.Select(n => n.GetComponent<Image>()).ToArray();
        img[0].sprite = gem;
        img[1].sprite = img[2].sprite = empty;
        // Node 1 sits at x 100, so the move covers a distance; node 0 is expected back at its own
        // position afterwards.
        game.Nodes[1].transform.localPosition = new Vector3(100, 0);
        // Clicking the gem's slot focuses it, which shows the lit sprite.
        Click(game.Nodes[0]);
        Assert.Same(lit, img[0].sprite);
        // Node 2 is off the line, so the gem stays focused in node 0 and node 2 stays empty.
        Click(game.Nodes[2]);
        Assert.Same(lit, img[0].sprite);
        Assert.Same(empty, img[2].sprite);
        // Node 1 is on the line: after Settle the gem, back to its normal sprite, is in node 1,
        // and node 0 is empty and back at zero.
        Click(game.Nodes[1]);
        Settle(game);
        Assert.Same(gem, img[1].sprite);
        Assert.Same(empty, img[0].sprite);
        Assert.Equal(Vector3.zero, game.Nodes[0].transform.localPosition);
    }
}
