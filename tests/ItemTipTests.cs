/*
 * Checks tip panels, table lookups by device language, and the item inspect and look panels that
 * read the inventory's selected item. InLanguage swaps Application.systemLanguage for one read and
 * restores it in a finally block, so a failing read cannot leave the language changed for later
 * code. The item tests follow a fixed order: Level and Inventory set up the scene, Select gives an
 * item and clicks its slot, Open makes an enterTX that opens the named panel, and Return waits for
 * that panel's return button and checks the panel is destroyed.
 */
using System;
using System.Linq;
using OSA.SocialIntegration.Examples;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tips, item texts and the choice-text table, read in the device language; the item inspect and
/// combine panels on the inventory's selected item.
/// </summary>
public class ItemTipTests : LevelTestBase
{
    static T InLanguage<T>(SystemLanguage language, Func<T> read)
    {
        SystemLanguage was = Application.systemLanguage;
        Application.systemLanguage = language;
        try { return read(); }
        finally { Application.systemLanguage = was; }
    }

    /// <summary>Built as the scene does, then one frame so that its Start has run.</summary>
    static T Started<T>(string name, Action<T> fill = null) where T : Component
    {
        T c = Make(name, null, fill);
        // The tests call this before the static getters of the same component, such as
        // readTipData.getInfo and seleInfos.getTalkList.
        EngineLoop.RunFor(0.05f);
        return c;
    }

    static GameObject WithImage(string name, Transform parent)
    {
        GameObject go = Child(name, parent);
        go.AddComponent<Image>();
        return go;
    }

    [Fact]
    public void TipShowsItsTextOnceThenGoesAndTheTipTablesReadByLanguage()
    {
        GameManager.GetInstance().showTip(22);
        // Showing the same tip twice still leaves a single panel.
        GameManager.GetInstance().showTip(22);
        showTipPanel[] tips = UnityEngine.Object.FindObjectsOfType<showTipPanel>();
        Assert.Single(tips);
        Assert.Equal("现在还不能这样做，先找找别的线索吧。", tips[0].transform.Find("info/Text").GetComponent<Text>().text);
        // The tip is still present at 1.5 s and destroyed by 2.7 s.
        EngineLoop.RunFor(1.5f);
        Assert.True(tips[0] != null);
        EngineLoop.RunFor(1.2f);
        Assert.True(tips[0] == null);
        // A new tip during the fade-out stops it; a second panel shows its own tip.
        GameManager.GetInstance().showTip(22);
        EngineLoop.RunFor(2.2f);
        // A second id arriving 2.2 s after the first keeps the panel alive 0.6 s later.
        GameManager.GetInstance().showTip(30);
        EngineLoop.RunFor(0.6f);
        Assert.True(showTipPanel.instance != null);
        var second = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/public/tipPanel")).GetComponent<showTipPanel>();
        second.showTalk(22);
        Assert.Equal(GameTIshi.getInfo(22), second.transform.Find("info/Text").GetComponent<Text>().text);

        Started<readTipData>("readTipData");
        Assert.Equal("用钥匙打开仓库的门。", readTipData.getInfo(1, 2));
        // German gets the English text, and Japanese gets an empty string, as does the missing
        // entry (1, 9).
        Assert.Equal("Use the key on the warehouse door.", InLanguage(SystemLanguage.German, () => readTipData.getInfo(1, 2)));
        Assert.Equal("", InLanguage(SystemLanguage.Japanese, () => readTipData.getInfo(1, 2)));
        Assert.Equal("", readTipData.getInfo(1, 9));
    }

    [Fact]
    public void NewTipEndsThePendingOneAtOnceAndCallsBackWhenItsTimeIsUp()
    {
        Func<showTipPanel_new> make = () => Make<showTipPanel_new>("tipPanel_new", null, p =>
            Child("Text", WithImage("info", p.transform).transform).AddComponent<Text>());
        // Two panels are built because the first one is destroyed halfway through the test.
        showTipPanel_new tip = make(), tip2 = make();
        int first = 0, second = 0;
        // A second showTalk on the same panel ends the first at once. The first callback has run
        // before the call returns, and the panel shows the new text.
        tip.showTalk(22, 1, () => first++);
        tip.showTalk(30, 1, () => second++);
        Assert.Equal(1, first);
        Assert.Equal("正在连接商店，请稍候……", tip.transform.Find("info/Text").GetComponent<Text>().text);
        // The new tip calls back within three seconds and its panel is destroyed, without calling
        // the first callback again.
        Assert.True(EngineLoop.RunUntil(() => second == 1, 3));
        Assert.True(tip == null);
        Assert.Equal(1, first);
        // A new tip during the fade-out stops it and gets its full time.
        tip2.showTalk(22, 1, () => first++);
        EngineLoop.RunFor(1.5f);
        // On tip2, a new tip 1.5 s in ends the old one (first reaches 2) and restarts the wait.
        // 0.7 s later the panel is still there and has not called back.
        tip2.showTalk(30, 1, () => second++);
        Assert.Equal(2, first);
        EngineLoop.RunFor(0.7f);
        Assert.True(tip2 != null && second == 1);
        Assert.True(EngineLoop.RunUntil(() => second == 2, 3));

        randomShowTip random = Started<randomShowTip>("randomTip", r =>
            r.items = new[] { "a", "b", "c" }.Select(n => Child(n, r.transform).transform).ToArray());
        // Exactly one of the three items is left active.
        Assert.Single(random.items, t => t.gameObject.activeSelf);
    }

    [Fact]
    public void ChoiceTextsComeInTheDeviceLanguage()
    {
        Started<seleInfos>("seleInfos");
        // getTalkList returns an id's choices, here with an empty fourth entry, and null for an id
        // without choices.
        Assert.Equal(new object[] { "问他昨晚在哪", "问他认识死者吗", "什么也不问", "" }, seleInfos.getTalkList(1).ToArray());
        Assert.Equal("Ask nothing", InLanguage(SystemLanguage.English, () => seleInfos.getTalkList(1)[2]));
        Assert.Equal("何も聞かない", InLanguage(SystemLanguage.Japanese, () => seleInfos.getTalkList(1)[2]));
        Assert.Null(seleInfos.getTalkList(7));
    }

    /// <summary>Opens an item panel by name through enterTX, as the inventory bar's button does.</summary>
    static T Open<T>(string panel) where T : Component
    {
        Make<enterTX>("show", null, t => t.str = panel);
        EngineLoop.RunFor(0.05f);
        // Single fails the test when the panel is missing or open more than once.
        return UnityEngine.Object.FindObjectsOfType<T>().Single();
    }

    /// <summary>Clicks the panel's return once it shows; the panel goes off the stack.</summary>
    static void Return(Component panel)
    {
        Transform back = panel.transform.Find("return");
        Assert.True(EngineLoop.RunUntil(() => back.gameObject.activeSelf, 2));
        Click(back, 0.5f);
        // The == null check relies on Unity's destroyed-object comparison.
        Assert.True(panel == null);
    }

    static void Select(string item)
    {
        // getItem adds the item, and clicking its inventory slot then selects it.
        gameSceneManager.instance.getItem(null, item, 1);
        Click(Slot(item));
    }

    [Fact]
    public void InspectShowsTheSelectedItemAndCombiningGivesTheNewItem()
    {
        Level();
        Inventory();
        Select("reef10-1");
        common_show_zhi zhi = Open<common_show_zhi>("common_show_zhi");
        Assert.Equal("小丑鱼", zhi.Name.text);
        Assert.Equal("一条橙白相间的小鱼。", zhi.Description.text);
        Assert.Equal("reef10-1", zhi.MainImage.GetComponent<Image>().sprite.name);

        GameObject other = new GameObject("reef");
        ItemInfo1 info = other.AddComponent<ItemInfo1>();
        info.data.name = "g10_车票";
        info.data.text = "去往港口的车票。";
        // Passing an object with ItemInfo1 combines the items. The new item's name joins the item
        // list and the description switches to its text.
        zhi.Click(other);
        Assert.Contains("g10_车票", uiManager.instance.itemListName.Cast<string>());
        Assert.Equal("去往港口的车票。", zhi.Description.text);
        Assert.DoesNotContain("一条橙白相间的小鱼。", ItemManager.Instance.recycleItems);

        // Something that is no item shakes the panel with the error.
        zhi.Click(zhi.Panel.gameObject);
        Assert.True(zhi.Error.gameObject.activeSelf);
        // The error hides again within two seconds.
        Assert.True(EngineLoop.RunUntil(() => !zhi.Error.gameObject.activeSelf, 2));
        Return(zhi);
        Select("g1_钥匙");
        zhi = Open<common_show_zhi>("common_show_zhi");
        Assert.Equal("钥匙", zhi.Name.text);
        Assert.Equal("g1_钥匙", zhi.MainImage.GetComponent<Image>().sprite.name);

        Started<readItemData>("readItemData");
        // French gets the English name, Japanese gets its own, and an unknown item gets an empty
        // string.
        Assert.Equal("钥匙", readItemData.getInfo("g1_钥匙"));
        Assert.Equal("Key", InLanguage(SystemLanguage.French, () => readItemData.getInfo("g1_钥匙")));
        Assert.Equal("鍵", InLanguage(SystemLanguage.Japanese, () => readItemData.getInfo("g1_钥匙")));
        Assert.Equal("", readItemData.getInfo("g9_无"));
    }

    [Fact]
    public void LevelTenLetterGivesTheTalksItemAndLookShowsTheLookItem()
    {
        GameManager.cur_level = 10;
        Level();
        Inventory();
        Select("g10_离开信");
        common_show_zhi zhi = Open<common_show_zhi>("common_show_zhi");
        // At level 10, clicking the letter panel's child "1" adds the ticket and hides the panel.
        zhi.Click(WithImage("1", zhi.Panel));
        Assert.Contains("g10_车票", uiManager.instance.itemListName.Cast<string>());
        Assert.False(zhi.gameObject.activeSelf);

        Select("g10_LookItem_地图");
        // A LookItem opens the look panel, whose image shows the item's own sprite.
        common_show_look look = Open<common_show_look>("common_show_look");
        Assert.Equal("g10_LookItem_地图", look.transform.Find("image").GetComponent<Image>().sprite.name);
        Return(look);
    }
}
