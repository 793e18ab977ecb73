/*
 * Opens the proof panel through a LoadProofPanel step and plays it through clicks: presenting
 * items, reading talks, and refilling attempts by elapsed time, countdown or redeem code. Attempts
 * and the time they were last saved live in SQLManager other-info keys ProofChance1 and
 * ProofTime1, which tests seed before Open to set the starting state. Chances reads each attempt
 * image's sprite name, "used" or "unused". Clearing completes the step's flag 5, which Cleared
 * reads.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The proof game as a LoadProofPanel step opens it through GameManager.showProof
/// (Prefabs/public/proofPanel), asking the stand-in time server for the time. Clearing checkpoint
/// 1 completes the step, which saves its flag 5.
/// </summary>
public class ProofGameTests : LevelTestBase
{
    static ProofGamePanelController Open(int maxChance)
    {
        // The time URL is written to the loaded prefab asset before the step instantiates it, so
        // the panel's copy carries the URL from its first frame.
        Resources.Load<GameObject>("Prefabs/public/proofPanel").GetComponent<ProofGamePanelController>().timeURL = TimeServer.Start();
        Step<LoadProofPanel>("proofStep", null, g => { g.level = 1; g.maxChance = maxChance; g.Character = "hailun"; g.completeCheckpoint = 1; g.CallOverMethodString = "5"; });
        EngineLoop.RunFor(0.2f);
        // Single throws unless exactly one panel is open.
        return UnityEngine.Object.FindObjectsOfType<ProofGamePanelController>().Single();
    }

    static bool Cleared => SQLManager.GetInstance().GetOverGuiZi(1, 1, 5) == 1;

    static string Chances(ProofGamePanelController proof, int max) =>
        string.Join(",", proof.ChanceList.Take(max).Select(c => c.GetComponent<Image>().sprite.name));

    static string TextOf(Transform t, string path) => t.Find(path).GetComponent<Text>().text;

    /// <summary>Which of the six slots show their part ("image" or "Focus"): '*' seen, '.' transparent.</summary>
    static string Lit(Transform p, string part) =>
        string.Concat(Enumerable.Range(1, 6).Select(i => p.Find($"items/{i}/{part}").GetComponent<Image>().color.a > 0 ? '*' : '.'));

    static string Saved(string key) => SQLManager.GetInstance().GetOtherInfo(key);

    /// <summary>Plays the talk on screen to its end.</summary>
    static void PlayTalk()
    {
        // Clicks fast-forward and next up to ten times; the loop stops early once the panel is
        // destroyed, because Unity's == null then holds for talk.
        readMessagePanel talk = readMessagePanel.instance;
        for (int i = 0; i < 10 && talk != null; i++)
        {
            Click(talk.transform.Find("quickOverTalkClick"));
            Click(talk.transform.Find("next"));
        }
    }

    [Fact]
    public void PresentingTheRightItemUsesAnAttemptPlaysItsTalkAndClearsTheCheckpoint()
    {
        gameSceneManager level = Level();
        Inventory();
        // Two held items fill the first two slots ("**...."), and focus starts on the first item.
        level.getItem(null, "g1_照片", 1);
        level.getItem(null, "g1_钥匙", 1);
        ProofGamePanelController proof = Open(3);
        Transform p = proof.transform;
        Assert.Equal("unused,unused,unused", Chances(proof, 3));
        Assert.Equal("照片", TextOf(p, "focus/Text"));
        Assert.Equal("**....", Lit(p, "image"));
        Click(p.Find("items/2"));
        // Focus follows the last-clicked slot, so after clicking slot 2 and then slot 1 only slot
        // 1 is outlined.
        Click(p.Find("items/1"));
        Assert.Equal("*.....", Lit(p, "Focus"));

        Click(p.Find("items/2"));
        Assert.Equal("钥匙", TextOf(p, "focus/Text"));
        Click(p.Find("focus"));
        Assert.Equal("一把生锈的铜钥匙，柄上刻着“仓库”。", p.Find("detail").GetComponent<Text>().text);
        Click(p.Find("detail/close"));
        Assert.False(p.Find("detail").gameObject.activeSelf);

        // Presenting uses one attempt (3 to 2, with the last image marked used) and hides the
        // panel while the talk plays; the flag is saved only after the talk ends, when the panel
        // is destroyed and the history holds the presented item plus the talk lines.
        Click(p.Find("present"));
        Assert.Equal("2", Saved("ProofChance1"));
        Assert.Equal("unused,unused,used", Chances(proof, 3));
        Assert.False(proof.gameObject.activeSelf);
        Assert.False(Cleared);
        PlayTalk();
        Assert.True(Cleared);
        Assert.True(proof == null);
        Assert.Equal("出示：钥匙\n海伦：这把钥匙是仓库的，它就在你的外套里。\n科尔：好吧，我承认，我去过仓库。\n",
            ProofHistoryManager.Instance.GetHistory());
    }

    [Fact]
    public void AttemptsRefillFromTheServerTimeSinceTheLastSave()
    {
        Level();
        Inventory();
        SQLManager.GetInstance().SetOtherInfo("ProofChance1", "0", 0, 0);
        // No attempts left and a save 650 s ago; the remaining 250 s shows as 4:10, with two
        // slower values allowed for the time the run takes.
        SQLManager.GetInstance().SetOtherInfo("ProofTime1", DateTime.Now.AddSeconds(-650).ToString("yyyy-MM-dd HH:mm:ss"), 0, 0);
        ProofGamePanelController proof = Open(3);
        // 650 s at one attempt per 300 s: two back, the next in 250 s.
        Assert.True(EngineLoop.RunUntil(() => Saved("ProofChance1") == "2", 3));
        Assert.Equal("unused,unused,used", Chances(proof, 3));
        EngineLoop.RunFor(0.1f);
        Assert.Contains(TextOf(proof.transform, "time"), new[] { "4:10", "4:09", "4:08" });
        // From now on the refill counts from the server's time.
        Assert.True(EngineLoop.RunUntil(() => (DateTime.Now - DateTime.Parse(Saved("ProofTime1"))).TotalSeconds < 5, 3));
        // Nothing held: no item in focus.
        Assert.False(proof.transform.Find("focus").gameObject.activeSelf);
    }

    [Fact]
    public void WrongProofDoesNotClearAndWithoutAttemptsTheCodeRefills()
    {
        gameSceneManager level = Level();
        Inventory();
        level.getItem(null, "g1_照片", 1);
        // One attempt left and a fresh timestamp, so no refill happens during the test.
        SQLManager.GetInstance().SetOtherInfo("ProofChance1", "1", 0, 0);
        SQLManager.GetInstance().SetOtherInfo("ProofTime1", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 0, 0);
        ProofGamePanelController proof = Open(3);
        Transform p = proof.transform;

        Click(p.Find("present"));
        Assert.Equal("0", Saved("ProofChance1"));
        PlayTalk();
        Assert.False(Cleared);
        Assert.True(proof.gameObject.activeSelf);
        Assert.Equal("出示：照片\n科尔：一张旧照片能说明什么？\n", TextOf(p, "history"));

        // With no attempts, presenting opens noChance instead of a talk, and the count stays 0.
        Click(p.Find("present"));
        Assert.True(readMessagePanel.instance == null);
        Assert.True(p.Find("noChance").gameObject.activeSelf);
        Assert.Equal("0", Saved("ProofChance1"));

        ResetChanceByCode code = p.Find("noChance").GetComponent<ResetChanceByCode>();
        code.input.text = "nocode";
        Click(p.Find("noChance/confirm"));
        Assert.Equal("无效的兑换码", ((Text)code.input.placeholder).text);
        code.input.text = "hd02lyj8";
        Click(p.Find("noChance/confirm"));
        Assert.Equal("3", Saved("ProofChance1"));
        Assert.Equal("unused,unused,unused", Chances(proof, 3));
        // The same code in upper case is refused as already used, so codes are matched regardless
        // of case and each one refills only once.
        code.input.text = "HD02LYJ8";
        Click(p.Find("noChance/confirm"));
        Assert.Equal("此兑换码已被使用", ((Text)code.input.placeholder).text);
        Assert.Equal("3", Saved("ProofChance1"));
    }

    [Fact]
    public void CountdownGivesAnAttemptWhenItRunsOutAndRestsWhenFull()
    {
        Level();
        Inventory();
        SQLManager.GetInstance().SetOtherInfo("ProofChance1", "2", 0, 0);
        SQLManager.GetInstance().SetOtherInfo("ProofTime1", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 0, 0);
        // The countdown length is set on the prefab to 2 s before opening; with 2 of 3 attempts it
        // shows 0:02 or 0:01, gives the third attempt when it runs out, and then stays at 0:00
        // because the attempts are full.
        Resources.Load<GameObject>("Prefabs/public/proofPanel").transform.Find("time").GetComponent<ProofPanelTimeScirpt>().time = 2;
        ProofGamePanelController proof = Open(3);
        Assert.Contains(TextOf(proof.transform, "time"), new[] { "0:02", "0:01" });
        Assert.True(EngineLoop.RunUntil(() => Saved("ProofChance1") == "3", 3));
        EngineLoop.RunFor(0.1f);
        Assert.Equal("unused,unused,unused", Chances(proof, 3));
        Assert.Equal("0:00", TextOf(proof.transform, "time"));
    }
}
