/*
 * Drives the dialogue panels the way a player does. Panels are opened through the game manager or
 * built in code, clicked through with the helpers from TestBase, and checked through their child
 * objects' texts, colours and active flags. The callbacks passed in count how often each panel
 * reports that it is finished. RestartStore runs between two halves of a test to show that seen
 * lines and taken choices are read back from the save file.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The talk panel (Prefabs/public/talkPanel) as GameManager.showTalk opens it, the choice panel
/// and the old talk panel, played with clicks.
/// </summary>
public class TalkTests : TestBase
{
    static Text TextOf(Component panel, string path) => panel.transform.Find(path).GetComponent<Text>();

    /// <summary>
    /// Opens the talk under Canvas_talk/Root and runs a tenth of a second of frames so the panel
    /// can start. It then hands back the panel's static instance, which is null or destroyed if the
    /// talk could not be opened.
    /// </summary>
    static readMessagePanel OpenTalk(string id, readMessagePanel.talkOverCallback cb, bool proof = false)
    {
        GameManager.GetInstance().showTalk(id, cb, "Canvas_talk/Root", proof);
        EngineLoop.RunFor(0.1f);
        return readMessagePanel.instance;
    }

    /// <summary>Finishes the typing of the line shown and returns it with its speaker.</summary>
    static string Line(readMessagePanel panel)
    {
        // The quick-over click finishes the typing at once. The next button shows only when the
        // whole line is out, so the assert proves the line is complete.
        Click(panel.transform.Find("quickOverTalkClick"));
        Assert.True(panel.transform.Find("next").gameObject.activeSelf);
        // Gives "speaker|text". A line with no speaker comes back starting with "|".
        return TextOf(panel, "info/pbj").text + "|" + TextOf(panel, "info/Text").text;
    }

    [Fact]
    public void ReturnClosesTheTalkPanel()
    {
        readMessagePanel panel = OpenTalk("101", null);
        Click(panel.transform.Find("return"));
        Assert.True(panel == null);
    }

    [Fact]
    public void TalkPlaysLineByLineWithAvatarsThenCallsBackAndKeepsTheLinesSeen()
    {
        int over = 0;
        readMessagePanel panel = OpenTalk("101", () => over++);
        Transform avatars = panel.transform.Find("OtherTalkRoot");
        Assert.Equal(new[] { "boni", "keer" }, new[] { avatars.GetChild(0).name, avatars.GetChild(1).name });

        var lines = new List<string> { Line(panel) };
        // Neither avatar is shown during the first line, which has no speaker.
        Assert.False(avatars.GetChild(0).gameObject.activeSelf || avatars.GetChild(1).gameObject.activeSelf);
        // White is the colour of a line not yet seen.
        Assert.Equal(new Color(1, 1, 1, 1), TextOf(panel, "info/Text").color);
        for (int i = 0; i < 3; i++)
        {
            Click(panel.transform.Find("next"));
            // Next hides again as soon as it is clicked and stays hidden while the next line
            // types.
            Assert.False(panel.transform.Find("next").gameObject.activeSelf);
            lines.Add(Line(panel));
            // Both stand on screen, the speaker in front.
            Assert.True(avatars.Find("boni").gameObject.activeSelf && avatars.Find("keer").gameObject.activeSelf);
            // The speaker is moved to the last child, drawn in front. The loop covers lines two to
            // four: i=0 is boni, i=1 (the third line) is keer, i=2 is boni again.
            Assert.Equal(i == 1 ? "keer" : "boni", avatars.GetChild(1).name);
        }
        Assert.Equal(new[]
        {
            "|深夜，酒馆里只剩下两个人。",
            "波尼|科尔，你昨晚去了哪里？",
            "科尔|我一直待在<color=#ff0000>酒馆</color>，酒保可以作证。",
            "波尼|可我在码头看见了你。",
        }, lines);
        // Showing the last line does not finish the talk. Only the next click on it does.
        Assert.Equal(0, over);

        Click(panel.transform.Find("next"));
        Assert.Equal(1, over);
        Assert.True(panel == null);

        // Seen lines stay seen after a restart and come back in the seen colour.
        RestartStore();
        // The restarted store reads the second sentence back as viewed from the same file.
        Assert.True(TalkManager.Instance.GetTalk("101").StartSentence.FollowSentence.IsViewed);
        panel = OpenTalk("101", null);
        Line(panel);
        // The first line's speaker is the character with the empty name, so a seen line takes that
        // character's viewed colour.
        Assert.Equal(CharacterManager.Instance.GetCharacter("").ViewedTextColor, TextOf(panel, "info/Text").color);
        Assert.NotEqual(TextOf(panel, "info/Text").color, new Color(1, 1, 1, 1));
    }

    [Fact]
    public void PassMarksTheRestSeenWritesProofHistoryAndIgnoresLaterClicks()
    {
        int over = 0;
        readMessagePanel panel = OpenTalk("201", () => over++, proof: true);
        Line(panel);
        // Settle 0 runs no frames, so next is clicked straight after pass. The callback count of 1
        // shows that the later click adds nothing.
        Click(panel.transform.Find("pass"), 0);
        Click(panel.transform.Find("next"));
        Assert.Equal(1, over);
        Assert.True(panel == null);
        // Sentence 2012 is marked viewed by pass, although it was never shown.
        Assert.True(SentenceManager.Instance.GetSentence(2012).IsViewed);
        // The proof history holds the passed lines as "speaker：text", one per line, each ending in
        // a newline.
        Assert.Equal("海伦：这把钥匙是仓库的，它就在你的外套里。\n科尔：好吧，我承认，我去过仓库。\n",
            ProofHistoryManager.Instance.GetHistory());

        // Not a proof talk: no history.
        OpenTalk("103", null);
        // Talk 103 was opened without the proof flag, so passing it writes nothing to the history.
        Click(readMessagePanel.instance.transform.Find("pass"));
        Assert.DoesNotContain("死者", ProofHistoryManager.Instance.GetHistory());
    }

    [Fact]
    public void UnknownTalkRemovesThePanelWithoutCallingBack()
    {
        bool over = false;
        // An unknown id leaves no panel in the scene and never calls back.
        OpenTalk("999", () => over = true);
        Assert.Empty(Object.FindObjectsOfType<readMessagePanel>());
        Assert.False(over);
    }

    /// <summary>The choice panel as its scene holds it: four option slots under info.</summary>
    static readSeleInfoPanel ChoicePanel() => Make<readSeleInfoPanel>("seleInfoPanel", null, p =>
    {
        var info = Child("info", p.transform);
        info.AddComponent<Image>();
        // Slots are named "1" to "4", each with an Image and a Text child, the shape showTalk
        // fills.
        for (int i = 1; i <= 4; i++)
        {
            var option = Child(i.ToString(), info.transform);
            option.AddComponent<Image>();
            Child("Text", option.transform).AddComponent<Text>();
        }
        // Empty holder for the speaker's portrait.
        Child("OtherTalkRoot", p.transform);
    });

    [Fact]
    public void ChoiceLeadsToItsTalkAndStaysGreyOnceTaken()
    {
        int closed = 0, picked = -1;
        readSeleInfoPanel choice = ChoicePanel();
        choice.showTalk("1", i => { closed++; picked = i; });
        Assert.Equal(new[] { "问他昨晚在哪", "问他认识死者吗", "什么也不问" },
            new[] { TextOf(choice, "info/1/Text").text, TextOf(choice, "info/2/Text").text, TextOf(choice, "info/3/Text").text });
        // Choice "1" has three options, so slot 4 is hidden.
        Assert.False(choice.transform.Find("info/4").gameObject.activeSelf);
        Assert.StartsWith("keer", choice.transform.Find("OtherTalkRoot").GetChild(0).name);

        Click(choice.transform.Find("info/2"));
        Assert.Equal(1, closed);
        // Slot "2" reports index 1: the callback gets a zero-based option index.
        Assert.Equal(1, picked);
        Assert.True(choice == null);
        // Picking the option opens its talk and closes the choice panel.
        Assert.Equal("科尔|死者？我从没见过他。", Line(readMessagePanel.instance));

        RestartStore();
        choice = ChoicePanel();
        choice.showTalk("1");
        // After a restart the option already taken is grey and the others are not.
        Assert.Equal(Color.gray, TextOf(choice, "info/2/Text").color);
        Assert.NotEqual(Color.gray, TextOf(choice, "info/1/Text").color);
    }

    [Fact]
    public void ChoiceWithoutTalkOrPortraitJustClosesAndUnknownChoiceIsRemoved()
    {
        int closed = 0;
        readSeleInfoPanel choice = ChoicePanel();
        choice.showTalk("2", i => closed++);
        Assert.Equal("离开酒馆", TextOf(choice, "info/2/Text").text);
        // Choice "2" fills slot 2 and hides slot 1.
        Assert.False(choice.transform.Find("info/1").gameObject.activeSelf);
        // This choice has no portrait, so nothing is put under OtherTalkRoot.
        Assert.Equal(0, choice.transform.Find("OtherTalkRoot").childCount);
        Click(choice.transform.Find("info/2"));
        Assert.Equal(1, closed);
        // Its option has no talk, so clicking it only closes the panel.
        Assert.True(readMessagePanel.instance == null);

        choice = ChoicePanel();
        choice.showTalk("999", i => closed++);
        // The unknown choice is removed during the following frames, and closed stays at 1 because
        // it never calls back.
        EngineLoop.RunFor(0.1f);
        Assert.True(choice == null);
        Assert.Equal(1, closed);
    }

    [Fact]
    public void OldTalkPanelPlaysItsLinesWithNamesThenCallsBack()
    {
        int over = 0;
        System.Func<readMessagePanel_old> make = () => Make<readMessagePanel_old>("talkPanel_old", null, p =>
        {
            // Typing speed for the old panel. The rest builds the child objects it looks up by
            // name.
            p.speed = 0.05f;
            foreach (string n in new[] { "quickOverTalkClick", "return", "avatar", "other" }) Child(n, p.transform).AddComponent<Image>();
            Child("pbj", p.transform).AddComponent<Text>();
            var info = Child("info", p.transform);
            info.AddComponent<Image>();
            Child("Text", info.transform).AddComponent<Text>();
            foreach (string n in new[] { "next", "pass" })
            {
                Child(n, p.transform).AddComponent<Image>();
                Child("Text", p.transform.Find(n)).AddComponent<Text>();
            }
        });
        readMessagePanel_old panel = make();
        panel.showTalk(1, () => over++);
        // Another panel going away leaves this one playing.
        Object.Destroy(make().gameObject);
        EngineLoop.RunFor(0.6f);
        Click(panel.transform.Find("quickOverTalkClick"));
        Assert.True(panel.transform.Find("next").gameObject.activeSelf);
        Assert.Equal("你终于来了。", TextOf(panel, "info/Text").text);
        // The old panel shows the speaker name followed by a colon.
        Assert.Equal("神秘人:", TextOf(panel, "pbj").text);

        Click(panel.transform.Find("next"));
        Click(panel.transform.Find("quickOverTalkClick"));
        Assert.Equal("你是谁？", TextOf(panel, "info/Text").text);
        // Its second line has no speaker, so the name object is hidden.
        Assert.False(panel.transform.Find("pbj").gameObject.activeSelf);

        // Pass with half a second of frames ends the talk: one callback, and the panel destroyed.
        Click(panel.transform.Find("pass"), 0.5f);
        Assert.Equal(1, over);
        Assert.True(panel == null);
    }
}
