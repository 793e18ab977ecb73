/*
 * Runs node mini-games built from parts with TestBase's Game and Part. Each test adds set-up
 * parts, click parts, completion checks and completion actions to one controller, then activates
 * it. A frame runs so the set-up parts apply, and clicks on the nodes follow. State is read back
 * from the nodes' Text or Image components, the controller's click order, or an object switched on
 * when the game completes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Text and key locks.</summary>
public class TextLockTests : TestBase
{
    /// <summary>
    /// Sprites come from Resources under test/.
    /// </summary>
    static Sprite Sp(string name) => Resources.Load<Sprite>("test/" + name);

    [Fact]
    public void Text_lock_opens_once_the_texts_read_the_answer()
    {
        // Switched on only when the completion check passes.
        var prize = new GameObject("prize");
        prize.SetActive(false);
        var game = Game<Text>(2, g =>
        {
            var setUp = Part<MiniGameGeneralTextSetUp>(g, p =>
            {
                p.Texts = new[] { "A", "B", "C" };
                p.RandomSetUp = false;
                // Empty, so the set-up has no answers to avoid.
                p.textOrderCompletionChecks = new MiniGameTextOrderCompletionCheck[0];
            });
            // The click part reaches the set-up through a non-public field, filled by reflection.
            Part<MiniGameGeneralTextClick>(g, p => Set(p, "setUp", setUp));
            Part<MiniGameTextOrderCompletionCheck>(g, p => p.CorrectTextsOrder = new[] { "B", "A" });
            Part<MiniGameCompleteSetActivation>(g, p => { p.ActiveGO = new[] { prize }; });
        });
        // One frame lets the set-up parts write the texts.
        EngineLoop.Frame();
        var text = game.Nodes.Select(n => n.GetComponent<Text>()).ToArray();
        Assert.Equal("A", text[1].text);
        Click(game.Nodes[1]);
        Click(game.Nodes[1]);
        // Three clicks walk node 1 through A, B and C back to A, so a click steps to the next text
        // in the list.
        Click(game.Nodes[1]);
        Assert.Equal("A", text[1].text);
        Assert.False(prize.activeSelf);
        // Node 0 steps to B, which makes the order B, A, and the prize switches on.
        Click(game.Nodes[0]);
        Assert.Equal("B", text[0].text);
        Assert.True(prize.activeSelf);
    }

    [Fact]
    public void Random_text_set_up_never_starts_on_the_answer()
    {
        var game = Game<Text>(1, g =>
        {
            // The check is added first so the set-up part can hold it in its list.
            var answer = Part<MiniGameTextOrderCompletionCheck>(g, p => p.CorrectTextsOrder = new[] { "A" });
            Part<MiniGameGeneralTextSetUp>(g, p =>
            {
                p.Texts = "AAAAAAAAAB".Select(c => c.ToString()).ToArray();
                p.textOrderCompletionChecks = new[] { answer };
            });
        });
        EngineLoop.Frame();
        // Nine of the ten texts are A, the answer. B is then the only text the random set-up may
        // start on, so the result is the same on every run.
        Assert.Equal("B", game.Nodes[0].GetComponent<Text>().text);
    }

    [Fact]
    public void Keypad_starts_empty_with_its_hit_threshold_and_types_up_to_its_limit()
    {
        Text shown = null;
        var game = Game<Image>(2, g =>
        {
            shown = Child("shown", g.transform).AddComponent<Text>();
            shown.text = "old";
            Part<MiniGameClearTextSetUp>(g, p => p.text = shown);
            Part<MiniGameKeyInputClick>(g, p => { p.keys = new[] { "4", "7" }; p.text = shown; p.maxCount = 3; });
            Part<MiniGameAlphaHitTestMinimumThresholdSetUp>(g, p => p.alphaHitTestMinimumThreshold = 0.5f);
        });
        EngineLoop.Frame();
        // The clear set-up empties the text that started as "old".
        Assert.Equal("", shown.text);
        Assert.All(game.Nodes, n => Assert.Equal(0.5f, n.GetComponent<Image>().alphaHitTestMinimumThreshold));
        // The clicks give 7, 4, 7 and then a fourth 7. The limit of 3 drops that last one, leaving
        // "747".
        foreach (var i in new[] { 1, 0, 1, 1 }) Click(game.Nodes[i]);
        Assert.Equal("747", shown.text);
    }

    [Fact]
    public void Delete_key_takes_off_the_last_character_and_passes_over_an_empty_text()
    {
        Text shown = null;
        var del = Game<Image>(1, g =>
        {
            shown = Child("shown", g.transform).AddComponent<Text>();
            shown.text = "12";
            // A check that always passes stands beside the delete part.
            Part<MiniGameAlwaysTrueCheck>(g);
            Part<MiniGameRemoveLastText>(g, p => p.text = shown);
        });
        Click(del.Nodes[0]);
        Assert.Equal("1", shown.text);
        Click(del.Nodes[0]);
        // The second click empties "1", and the third, on an empty text, changes nothing.
        Click(del.Nodes[0]);
        shown.text = "9";
        // Setting "9" and deleting once more shows the part still works after the text was empty.
        Click(del.Nodes[0]);
        Assert.Equal("", shown.text);
    }

    [Fact]
    public void Password_wheel_slides_down_showing_the_next_sprite_then_takes_it()
    {
        var s = new[] { Sp("p0"), Sp("p1"), Sp("p2") };
        var game = Game<Image>(1, g => Part<MiniGameGeneralPasswordLockClick>(g, p =>
        {
            Set(p, "Sprites", s);
            // Slide length in milliseconds. MoveDistance sets how far the node slides.
            Set(p, "Duration", 300);
            Set(p, "AutoGenerateMovement", true);
            Set(p, "MoveDistance", 40f);
        }));
        var node = game.Nodes[0];
        var img = node.GetComponent<Image>();
        img.sprite = s[2];
        Click(node, 0.2f);
        Assert.True(node.transform.localPosition.y < 0);
        // During the slide the node is below its start, still showing the current sprite.
        Assert.Same(s[2], img.sprite);
        // A child named Next shows the following sprite, which wraps from the last sprite (index
        // 2) to the first.
        Assert.Same(s[0], node.transform.Find("Next").GetComponent<Image>().sprite);
        // The slide's 300 ms end in a slow frame: the return move still starts from the bottom.
        Part<SlowFrame>(game);
        // Settle waits until the return button takes raycasts again, then runs a few more frames.
        Settle(game);
        Assert.Same(s[0], img.sprite);
        // Back at y 0 to one decimal place, with the new sprite shown.
        Assert.Equal(0, node.transform.localPosition.y, 1);
    }

    [Fact]
    public void Date_checks_tell_dates_outside_the_record_and_impossible_dates()
    {
        Text[] t = null;
        var game = Game<Text>(5, g =>
        {
            t = g.Nodes.Select(n => n.GetComponent<Text>()).ToArray();
            Part<EmptyDateCheck>(g, p => p.text = t);
            Part<WrongDateCheck>(g, p => p.text = t);
        });
        bool Is<C>(string date) where C : MiniGameCompletionCheck
        {
            // Puts one character of the date string into each of the five node texts, then calls
            // the check directly.
            for (int i = 0; i < 5; i++) t[i].text = date[i].ToString();
            return game.GetComponent<C>().Check(game);
        }
        Assert.True(Is<EmptyDateCheck>("20101"));
        Assert.True(Is<EmptyDateCheck>("10401"));
        Assert.True(Is<EmptyDateCheck>("10306"));
        Assert.False(Is<EmptyDateCheck>("10305"));
        Assert.True(Is<EmptyDateCheck>("01001"));
        Assert.False(Is<EmptyDateCheck>("01101"));
        Assert.False(Is<WrongDateCheck>("11231"));
        Assert.True(Is<WrongDateCheck>("11301"));
        Assert.True(Is<WrongDateCheck>("10001"));
        Assert.True(Is<WrongDateCheck>("10532"));
        Assert.True(Is<WrongDateCheck>("10431"));
        Assert.True(Is<WrongDateCheck>("10230"));
        // "10229" passes this check and "20229" does not, so the first digit alone changes the
        // answer.
        Assert.True(Is<WrongDateCheck>("10229"));
        Assert.False(Is<WrongDateCheck>("20229"));
    }

    [Fact]
    public void Clear_click_order_set_up_forgets_the_clicks_when_the_game_opens_again()
    {
        var game = Game<Image>(2, g =>
        {
            g.RecordClickOrder = true;
            // Clears the recorded clicks each time the game object is enabled.
            Part<MiniGameClearClickOrderSetUp>(g, p => p.SetUpOnEnable = true);
        });
        EngineLoop.Frame();
        Click(game.Nodes[0]);
        Assert.Single(game.ClickOrder);
        game.gameObject.SetActive(false);
        // Disabling and re-enabling the game runs the set-up again, which empties ClickOrder.
        game.gameObject.SetActive(true);
        Assert.Empty(game.ClickOrder);
    }
}
