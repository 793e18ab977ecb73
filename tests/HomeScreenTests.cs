/*
 * Runs the title screen and its panels, built from scene-like objects or loaded prefabs under
 * Canvas_ui/Root, and checks what each button leads to. The cases are the door and scene load on
 * start, the end panel once the game is passed, the side panels with their return buttons,
 * achievements, the exhibit gallery, the rating popup and the ad button. xUnit makes a new
 * instance for each test, so the constructor resets the current level to 0 every time. Some tests
 * write PlayerPrefs before building a screen, and those values must be set before Office or a
 * panel loader runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HomeScreenTests : LevelTestBase
{
    public HomeScreenTests()
    {
        GameManager.cur_level = 0;
    }

    /// <summary>
    /// Reuses Canvas_ui/Root when it exists and otherwise creates both objects, so every helper and
    /// test looks for panels under the same root.
    /// </summary>
    static Transform UiRoot() => GameObject.Find("Canvas_ui/Root")?.transform ?? Child("Root", new GameObject("Canvas_ui").transform).transform;

    /// <summary>The title screen: the menu with its buttons and the door.</summary>
    static OfficePanel Office()
    {
        UiRoot();
        // MenClick with an Animator is the door. The start test reads its triggers through
        // MenClick.instance.
        Make<MenClick>("men", null, m => m.gameObject.AddComponent<Animator>());
        OfficePanel office = Make<OfficePanel>("office", null, o =>
        {
            Transform Button(string name)
            {
                GameObject b = Child(name, o.transform);
                b.AddComponent<Image>();
                b.AddComponent<Button>();
                return b.transform;
            }
            o.start_btn = Button("start");
            o.redata_btn = Button("redata");
            o.chengjiu_btn = Button("chengjiu");
            o.moGameBtn = Button("moGame");
            o.infoBtn = Button("info");
            o.voiedBtn = Button("voice");
            o.chenliepingBtn = Button("chenlieping");
        });
        // A tenth of a second of engine time lets the new components start before any button is
        // clicked.
        EngineLoop.RunFor(0.1f);
        return office;
    }

    [Fact]
    public void StartOpensTheDoorThenLoadsTheLastLevel()
    {
        // curLevel 3 is the level that start is expected to load.
        PlayerPrefs.SetInt("curLevel", 3);
        OfficePanel office = Office();
        Click(office.start_btn);
        // Start hides its button and fires the door's "open" trigger. The level loads only after
        // about two seconds, with cur_level set to match.
        Assert.False(office.start_btn.gameObject.activeSelf);
        Assert.Contains("open", MenClick.instance.GetComponent<Animator>().triggers);
        Assert.NotEqual("level3", SceneManager.GetActiveScene().name);

        EngineLoop.RunFor(2.1f);
        Assert.Equal("level3", SceneManager.GetActiveScene().name);
        Assert.Equal(3, GameManager.cur_level);
    }

    [Fact]
    public void StartShowsTheEndPanelOnceTheGameIsFinished()
    {
        // With IsPassOver 1, start shows the end panel instead: the button stays, no level loads
        // two seconds later, and the panel's return removes it.
        PlayerPrefs.SetInt("IsPassOver", 1);
        OfficePanel office = Office();
        Click(office.start_btn);
        Assert.True(office.start_btn.gameObject.activeSelf);
        Assert.NotNull(UiRoot().Find("isPassGame"));
        EngineLoop.RunFor(2.1f);
        Assert.NotEqual("level1", SceneManager.GetActiveScene().name);
        Click(UiRoot().Find("isPassGame/return"));
        Assert.Null(UiRoot().Find("isPassGame"));
    }

    [Fact]
    public void MenuButtonsOpenTheirPanels()
    {
        OfficePanel office = Office();
        // These have no script of their own: their "return" takes them back.
        foreach ((Transform button, string panel) in new[] { (office.redata_btn, "reData"), (office.infoBtn, "aboutPanel"), (office.voiedBtn, "voicePanel") })
        {
            Click(button);
            Click(UiRoot().Find(panel + "/return"));
            Assert.Null(UiRoot().Find(panel));
        }
        // The achievements and gallery panels have no return step here and are only checked to
        // exist. The more-games button sends "moreGames" to the pay manager.
        Click(office.chengjiu_btn);
        Click(office.chenliepingBtn);
        Click(office.moGameBtn);
        Assert.Equal("moreGames", GameManager.payManager.lastRequest);
        foreach (string panel in new[] { "ChengJiuShowPanel", "chenLiePingPanel" })
            Assert.NotNull(UiRoot().Find(panel));
    }

    static showCJPanel_home Achievements() =>
        PanelManager.GetInstance().LoadOther("Prefabs/public/ChengJiuShowPanel", UiRoot()).GetComponent<showCJPanel_home>();

    [Fact]
    public void AchievementsShowWhatWasEarned()
    {
        // CJManagerText holds earned entries separated by "|". The panel shows yes or no under
        // each achievement, and the extra entries follow from the same text.
        PlayerPrefs.SetString("CJManagerText", "deadOnceTime|精品游戏鉴赏家");
        showCJPanel_home panel = Achievements();
        Assert.True(panel.content.Find("初遇死神/yes").gameObject.activeSelf);
        Assert.False(panel.content.Find("初遇死神/no").gameObject.activeSelf);
        Assert.True(panel.content.Find("视频达人/no").gameObject.activeSelf);
        Assert.True(panel.content.Find("鉴赏家").gameObject.activeSelf);
        Assert.False(panel.content.Find("共建人").gameObject.activeSelf);
        Assert.False(panel.transform.Find("root/AllCJ").gameObject.activeSelf);
        // Joining every value of dictInfo gives a text with all achievements earned. With that
        // saved, the reopened panel shows root/AllCJ.
        string all = string.Join("|", panel.dictInfo.Values);

        Click(panel.close);
        Assert.Null(UiRoot().Find("ChengJiuShowPanel"));
        PlayerPrefs.SetString("CJManagerText", all);
        Assert.True(Achievements().transform.Find("root/AllCJ").gameObject.activeSelf);
    }

    [Fact]
    public void AnAchievementsTextFadesInAndOutAndANewOneRestartsTheWait()
    {
        showCJPanel_home panel = Achievements();
        // showDetail takes its text from otherInfo.getInfo for the same id. The text is fully
        // shown by 1.1 s and faded out by 5.2 s.
        panel.showDetail(105);
        Assert.Equal(otherInfo.getInfo(105), panel.showText.text);
        Assert.NotEqual("", panel.showText.text);
        EngineLoop.RunFor(1.1f);
        Assert.Equal(1f, panel.showText.color.a);
        EngineLoop.RunFor(4.1f);
        Assert.Equal(0f, panel.showText.color.a);

        // Calling showDetail(107) three seconds into 106 restarts the wait, so 1.6 s later 107's
        // text is fully shown.
        panel.showDetail(106);
        EngineLoop.RunFor(3f);
        panel.showDetail(107);
        EngineLoop.RunFor(1.6f);
        Assert.Equal(1f, panel.showText.color.a);
        Assert.Equal(otherInfo.getInfo(107), panel.showText.text);
    }

    [Fact]
    public void TheGalleryPagesThroughTheCollectedExhibits()
    {
        // Three comma-separated entries, the middle one empty, give two exhibits in content.
        PlayerPrefs.SetString("allclpItems", "clp1,,clp3");
        showCLPPanel_home gallery = PanelManager.GetInstance().LoadOther("Prefabs/public/chenLiePingPanel", UiRoot()).GetComponent<showCLPPanel_home>();
        EngineLoop.RunFor(0.1f);
        Assert.Equal(2, gallery.content.childCount);
        Assert.Equal(1905f, gallery.content.GetComponent<RectTransform>().sizeDelta.x);
        Assert.False(gallery.lastBtn.gameObject.activeSelf);
        Assert.True(gallery.nextBtn.gameObject.activeSelf);

        // Next hides itself while the page slides. After 0.6 s the content has moved one page
        // left, and a second next reaches the last page, where only the back button shows.
        Click(gallery.nextBtn);
        Assert.False(gallery.nextBtn.gameObject.activeSelf);
        EngineLoop.RunFor(0.6f);
        Assert.Equal(-635f, gallery.content.localPosition.x, 1);
        Click(gallery.nextBtn, 0.6f);
        Assert.Equal(-1270f, gallery.content.localPosition.x, 1);
        Assert.True(gallery.lastBtn.gameObject.activeSelf);
        Assert.False(gallery.nextBtn.gameObject.activeSelf);
    }

    [Fact]
    public void AnEmptyGalleryHasNoPageButtons()
    {
        // Without allclpItems being set first, neither page button shows.
        showCLPPanel_home gallery = PanelManager.GetInstance().LoadOther("Prefabs/public/chenLiePingPanel", UiRoot()).GetComponent<showCLPPanel_home>();
        EngineLoop.RunFor(0.1f);
        Assert.False(gallery.lastBtn.gameObject.activeSelf);
        Assert.False(gallery.nextBtn.gameObject.activeSelf);
    }

    [Fact]
    public void TheRatingPopupClosesOrGoesToTheStore()
    {
        // Each popup has bg holding the three buttons, plus four Texts. A new popup is built for
        // each case because a clicked popup is destroyed.
        PJPanel Popup() => Make<PJPanel>("pj", null, p =>
        {
            GameObject bg = Child("bg", p.transform);
            foreach (string b in new[] { "jujue", "goto", "close" }) Child(b, bg.transform);
            p.tex1 = Child("t1", p.transform).AddComponent<Text>();
            p.tex2 = Child("t2", p.transform).AddComponent<Text>();
            p.btnText1 = Child("t3", p.transform).AddComponent<Text>();
            p.btnText2 = Child("t4", p.transform).AddComponent<Text>();
        });
        PJPanel refused = Popup();
        EngineLoop.RunFor(0.1f);
        Click(refused.transform.Find("bg/jujue"));
        // A destroyed Unity object converts to false. Refusing sends no request, while going to
        // the store sends "rating".
        Assert.False(refused);
        Assert.Null(GameManager.payManager.lastRequest);

        PJPanel rate = Popup();
        EngineLoop.RunFor(0.1f);
        Click(rate.transform.Find("bg/goto"));
        Assert.False(rate);
        Assert.Equal("rating", GameManager.payManager.lastRequest);
    }

    [Fact]
    public void TheAdButtonStaysHiddenWithNoAdReady()
    {
        // At level 0 the Button child shows within 1.2 s. After the level changes to 1 it is
        // hidden again.
        showADMoveImage atHome = Make<showADMoveImage>("adHome", null, a => Child("Button", a.transform));
        EngineLoop.RunFor(1.2f);
        Assert.True(atHome.transform.Find("Button").gameObject.activeSelf);

        GameManager.cur_level = 1;
        EngineLoop.RunFor(1.2f);
        Assert.False(atHome.transform.Find("Button").gameObject.activeSelf);
    }
}
