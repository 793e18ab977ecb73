/*
 * Drives the keypad login and several code-pad variants through simulated pointer events and
 * clicks, then checks screen text, door state and a saved step flag. Keypad builds a login
 * controller whose children the tests later find by path ("door", "screen/tN", "keys/X"), so the
 * names given there and the paths used in Press and Screen must stay in step. Pad builds the code
 * pads the same way under "btns", and Tap and Solved read them back. Solved reads the same step
 * that Pad assigns through CallOverMethodString. Each builder runs a frame before it returns the
 * component.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The keypad login and the code pads.</summary>
public class CodePadTests : LevelTestBase
{
    // A keypad as the scene holds it: the door it opens as first child, a screen of Texts and a row
    // of keys named by what they type.
    static PasswordLoginController Keypad(string password, int fields, out int[] opened)
    {
        // C# does not let a lambda use an out parameter, so the listener counts into this shared
        // one-element array and the caller reads the same array through opened.
        var clicks = opened = new int[1];
        var pad = Make<PasswordLoginController>("login", null, c =>
        {
            // The door starts hidden. A correct code is expected to make it active and to click
            // its Button exactly once.
            var door = Child("door", c.transform);
            door.AddComponent<Button>().onClick.AddListener(() => clicks[0]++);
            door.SetActive(false);
            var screen = Child("screen", c.transform);
            var texts = new Text[fields];
            // Builds one Text per field. fields == 1 also sets single-field mode below, and with
            // more fields the code is split one character to a Text.
            for (int i = 0; i < fields; i++) texts[i] = Child("t" + i, screen.transform).AddComponent<Text>();
            var keys = Child("keys", c.transform);
            foreach (var k in new[] { "A", "B", "1", "2", "Enter", "Backspace" })
                Child("focus", Make<CharKeyScript>(k, keys.transform).transform);
            Set(c, "CorrectPassword", password);
            Set(c, "IsSingleTextField", fields == 1);
            Set(c, "TextFild", texts);
        });
        EngineLoop.Frame();
        return pad;
    }

    static void Press(PasswordLoginController pad, params string[] keys)
    {
        foreach (var k in keys)
        {
            // Keys are found by the names Keypad gave them. With an unknown name, Find returns
            // null and this line throws.
            var key = pad.transform.Find("keys/" + k).gameObject;
            var e = new PointerEventData(EventSystem.current);
            // A press is a pointer down followed by a pointer up with the same event data. The
            // first test sends the same pair by hand.
            ExecuteEvents.Execute(key, e, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(key, e, ExecuteEvents.pointerUpHandler);
        }
    }

    static string Screen(PasswordLoginController pad, int i = 0) => pad.transform.Find("screen/t" + i).GetComponent<Text>().text;

    [Fact]
    public void Typing_the_code_on_the_keypad_opens_its_door()
    {
        var pad = Keypad("ab1", 1, out var opened);
        var a = pad.transform.Find("keys/A").gameObject;
        ExecuteEvents.Execute(a, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
        Assert.True(a.transform.GetChild(0).gameObject.activeSelf);
        ExecuteEvents.Execute(a, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
        Assert.False(a.transform.GetChild(0).gameObject.activeSelf);

        Press(pad, "B", "1", "Enter");

        // The keys A, B, 1 match the password "ab1" and leave "AB1" on screen. The typed
        // characters keep the keys' case.
        Assert.Equal("AB1", Screen(pad));
        Assert.True(pad.transform.Find("door").gameObject.activeSelf);
        Assert.Equal(1, opened[0]);
    }

    [Fact]
    public void One_field_shows_a_wrong_code_in_red_and_the_next_key_clears_it()
    {
        var pad = Keypad("12", 1, out var opened);
        Press(pad, "1", "Enter");
        // The one-character code "1" against "12" replaces the screen text with the error message,
        // coloured red.
        Assert.Equal("密码错误", Screen(pad));
        Assert.Equal(Color.red, pad.transform.Find("screen/t0").GetComponent<Text>().color);

        // The first key after the error clears it. A third key still leaves "21", the same length
        // as the password "12".
        Press(pad, "2", "1", "1");
        Assert.Equal("21", Screen(pad));
        Press(pad, "Backspace");
        Assert.Equal("2", Screen(pad));
        // Enter on "2" shows the error again, and Backspace then empties the screen. The door
        // stays shut and is never clicked.
        Press(pad, "Enter", "Backspace");
        Assert.Equal("", Screen(pad));
        Assert.False(pad.transform.Find("door").gameObject.activeSelf);
        Assert.Equal(0, opened[0]);
    }

    [Fact]
    public void Split_fields_reset_on_a_partial_code_and_keep_the_right_one_on_show()
    {
        var pad = Keypad("ab", 2, out var opened);
        // With two fields, Enter on a partial code empties the first field again.
        Press(pad, "A", "Enter");
        Assert.Equal("", Screen(pad, 0));
        // This types "BA", the wrong order, and Enter resets the fields without opening the door.
        Press(pad, "A", "Backspace", "B", "A", "Enter");
        Assert.Equal("", Screen(pad, 0));
        Assert.Equal(0, opened[0]);

        // After Enter the right code stays on show, one character to a field, and the door is
        // clicked once.
        Press(pad, "A", "B", "Enter");
        Assert.Equal("A", Screen(pad, 0));
        Assert.Equal("B", Screen(pad, 1));
        Assert.Equal(1, opened[0]);
    }

    // A code pad: its buttons under "btns", each forwarding its click to the pad; completing saves
    // step flag 5 of level 1, scene 1.
    static T Pad<T>(Action<T> fill, params string[] buttons) where T : baseGuizi
    {
        var pad = Step<T>("pad", null, c =>
        {
            c.CallOverMethodString = "5";
            // The buttons are created before fill runs, so fill can already find them under
            // "btns/N", as the lit-button test does.
            var row = Child("btns", c.transform);
            foreach (var b in buttons) Make<btnClick>(b, row.transform);
            fill(c);
        });
        EngineLoop.Frame();
        return pad;
    }

    static void Tap(Component pad, params string[] buttons)
    {
        foreach (var b in buttons) Click(pad.transform.Find("btns/" + b).gameObject, 0);
    }

    /// <summary>
    /// True only when the stored flag equals 1. The prerequisite test writes step 4 through the
    /// matching SaveOverGuiZi.
    /// </summary>
    static bool Solved() => SQLManager.GetInstance().GetOverGuiZi(1, 1, 5) == 1;

    [Fact]
    public void Tapping_the_code_in_order_opens_the_pad_and_saves_its_step()
    {
        var lid = new GameObject("lid");
        lid.SetActive(false);
        // Answerstr lists button names in tap order, separated by commas, so "3,1,2" needs taps on
        // 3, 1 and 2 whatever the buttons' order in the row.
        var pad = Pad<click_by_one_by>(c => { c.Answerstr = "3,1,2"; c.完成后要打开的物体列表 = new[] { lid }; }, "1", "2", "3");

        Tap(pad, "3", "1", "2");

        Assert.True(lid.activeSelf);
        RestartStore();
        Assert.True(Solved());
    }

    [Fact]
    public void A_pad_opens_only_on_a_whole_code_after_its_prerequisite()
    {
        // isCheck with checkStringList "4" makes step 4 a prerequisite. The right code tapped
        // before step 4 is saved does not solve the pad.
        var pad = Pad<click_by_one_by>(c => { c.Answerstr = "1,2"; c.isCheck = true; c.checkStringList = new[] { "4" }; }, "1", "2");
        Tap(pad, "1", "2");
        Assert.False(Solved());

        SQLManager.GetInstance().SaveOverGuiZi(1, 1, 4, 1);
        // With step 4 saved, 1, 1, 2 still fails because the taps must follow the whole code in
        // order. The following 1, 2 then solves the pad.
        Tap(pad, "1", "1", "2");
        Assert.False(Solved());
        Tap(pad, "1", "2");
        Assert.True(Solved());
    }

    [Fact]
    public void Lit_buttons_show_progress_and_go_out_on_a_mistake()
    {
        var pad = Pad<click_by_one_by1>(c =>
        {
            c.Answerstr = "1,2,3";
            // btns is filled in answer order, so index i holds button i + 1, each with the "light"
            // child that Lit reads.
            c.btns = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                var b = c.transform.Find("btns/" + (i + 1));
                Child("light", b);
                c.btns[i] = b.gameObject;
            }
        }, "1", "2", "3");
        bool Lit(int b) => pad.transform.Find("btns/" + b + "/light").gameObject.activeSelf;
        Assert.False(Lit(1));

        Tap(pad, "1", "2");
        Assert.True(Lit(1) && Lit(2));
        // After 1 and 2 the pad expects 3. Tapping 1 is a mistake and puts out both lights.
        Tap(pad, "1");
        Assert.False(Lit(1) || Lit(2));

        Tap(pad, "1", "2", "3");
        Assert.True(Solved());
    }

    [Fact]
    public void Bouncing_pad_ignores_other_objects_and_drops_each_button_back()
    {
        // "lamp" is in the row but not in the code "1,2". Tapping it between 1 and 2 does not
        // break the sequence, and half a second later button 1 is back at a local y of -21.
        var pad = Pad<click_by_one_by_move>(c => c.Answerstr = "1,2", "1", "lamp", "2");
        Tap(pad, "1", "lamp");
        EngineLoop.RunFor(0.5f);
        Assert.Equal(-21f, pad.transform.Find("btns/1").localPosition.y, 2);

        Tap(pad, "2");
        Assert.True(Solved());
    }

    [Fact]
    public void Dial_turns_thirty_degrees_each_way_and_opens_on_its_sequence()
    {
        // Two taps of 1 bring the "item" child to 60 degrees, and one tap of 2 brings it back to
        // 30. So 1 and 2 each turn it 30 degrees, in opposite directions.
        var pad = Pad<click_by_one_by_s11_9>(c => { c.Answerstr = "1,1,2"; Child("item", c.transform); }, "1", "2");
        Tap(pad, "1", "1");
        Assert.Equal(60f, pad.transform.Find("item").localEulerAngles.z, 2);
        Tap(pad, "2");
        Assert.Equal(30f, pad.transform.Find("item").localEulerAngles.z, 2);
        Assert.True(Solved());
    }
}
