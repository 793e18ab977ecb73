/*
 * Builds the parts of a level scene in code: the gameSceneManager, an inventory bar laid out like
 * the game's own, scene panels with hotspots, and close-up steps. It then checks how items,
 * selection, panels and the saved button and step states behave together. LevelTestBase holds the
 * builders. The bar and scene manager are reached afterwards through their instance fields, so
 * Slot works only after Inventory has run. Tests of saved state write through SQLManager and call
 * RestartStore before building the objects, so what the objects show must come from the store.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A level as its scene holds it: the scene manager, the inventory bar (uiPanel/itemRoot with its
/// list under "Scroll View/Viewport/Content") and scene panels "scene"+n with hotspots "btn_"+name.
/// </summary>
public abstract class LevelTestBase : TestBase
{
    /// <summary>A close-up step with an Image, filled as the inspector would.</summary>
    protected static T Step<T>(string name, Transform parent, Action<T> fill = null) where T : baseGuizi =>
        Make<T>(name, parent, g => { g.gameObject.AddComponent<Image>(); fill?.Invoke(g); });

    protected static gameSceneManager Level() => Make<gameSceneManager>("gameSceneManager");

    /// <summary>
    /// The bar hangs under a uiPanel root. Tests can then destroy the whole bar through its parent,
    /// and the item mask can be counted among uiPanel's children.
    /// </summary>
    protected static uiManager Inventory()
    {
        var uiPanel = new GameObject("uiPanel");
        return Make<uiManager>("itemRoot", uiPanel.transform, u =>
        {
            Child("bg", u.transform);
            Transform viewport = Child("Viewport", Child("Scroll View", u.transform).transform).transform;
            u.content = Child("Content", viewport).transform;
        });
    }

    protected static scenePanel_common ScenePanel(int n, params string[] buttons) =>
        Make<scenePanel_common>("scene" + n, null, s =>
        {
            s.root = Child("root", s.transform).transform;
            foreach (string b in buttons) Child("btn_" + b, s.root);
            // MoveMap gets the hotspot root as its content.
            s.gameObject.AddComponent<MoveMap>().content = s.root;
        });

    /// <summary>
    /// Returns null when the bar has no slot for the item; tests use this to check that a slot was
    /// removed.
    /// </summary>
    protected static Transform Slot(string item) => uiManager.instance.content.Find(item);
}

public class SceneInventoryTests : LevelTestBase
{
    [Fact]
    public void ItemsAreGotSelectedUsedAndComeBackAfterARestart()
    {
        gameSceneManager level = Level();
        uiManager bar = Inventory();

        // Two gets of "key" share one slot with a count of 2, while "coin" gets a second slot.
        level.getItem(null, "key", 1);
        level.getItem(null, "key", 1);
        level.getItem(null, "coin", 1);
        Assert.Equal(new object[] { "key", "coin" }, bar.itemListName.ToArray());
        Assert.Equal(2, bar.content.childCount);
        Assert.NotNull(Slot("key").Find("daoju").GetComponent<Image>().sprite);
        Assert.Equal(2, SQLManager.GetInstance().GetItemCount("key"));

        Click(Slot("key"));
        Assert.Same(Slot("key").gameObject, level.GetSelectOBJ());
        Click(Slot("coin"));
        Assert.Same(Slot("coin").gameObject, level.GetSelectOBJ());

        // "coin" had one item left and loses its slot. "key" keeps a slot because one item
        // remains. Using items clears the selection.
        level.useItem("coin", true);
        level.useItem("key", true);
        EngineLoop.RunFor(0.1f);
        Assert.Null(level.GetSelectOBJ());
        Assert.Null(Slot("coin"));
        Assert.NotNull(Slot("key"));

        // The bar is destroyed and rebuilt after a store restart, so its contents can come only
        // from the save.
        RestartStore();
        UnityEngine.Object.Destroy(bar.transform.parent.gameObject);
        EngineLoop.RunFor(0.1f);
        uiManager again = Inventory();
        Assert.Equal(new object[] { "key" }, again.itemListName.ToArray());
        Assert.NotNull(Slot("key"));
    }

    [Fact]
    public void AClickOnTheSelectedSlotLetsItGo()
    {
        gameSceneManager level = Level();
        Inventory();
        level.getItem(null, "key", 1);
        Click(Slot("key"));
        // A second click on the selected slot deselects it.
        Click(Slot("key"));
        Assert.Null(level.GetSelectOBJ());
    }

    [Fact]
    public void AnItemGotFromAPlaceFliesToItsSlot()
    {
        gameSceneManager level = Level();
        uiManager bar = Inventory();
        GameObject from = new GameObject("drawer");
        from.transform.position = new Vector3(300, 200, 0);

        // A get from a transform spawns a "daoju(Clone)" on the bar. It is gone after 0.7 seconds,
        // leaving the item in its slot.
        level.getItem(from.transform, "key", 1);
        Transform fly = bar.transform.Find("daoju(Clone)");
        Assert.NotNull(fly);
        EngineLoop.RunFor(0.7f);
        Assert.Null(bar.transform.Find("daoju(Clone)"));
        Assert.NotNull(Slot("key"));
    }

    [Fact]
    public void ScenePanelsAreFoundByNameWhileLoaded()
    {
        gameSceneManager level = Level();
        scenePanel_common scene3 = ScenePanel(3);
        // A loaded panel is found by name through both the scene manager and PanelManager, and a
        // destroyed one is no longer found.
        Assert.Same(scene3.gameObject, level.FindGlobalOBJ("scene3"));
        Assert.Same(scene3.transform, PanelManager.GetInstance().GetPanel("scene3"));
        Assert.Null(level.FindGlobalOBJ("scene4"));

        UnityEngine.Object.Destroy(scene3.gameObject);
        EngineLoop.RunFor(0.1f);
        Assert.Null(level.FindGlobalOBJ("scene3"));
    }

    [Fact]
    public void ASceneIsBuiltWithTheButtonRulesSavedForItsLevel()
    {
        Level();
        // The rules for a and b belong to level 1, scene 1. The rule for c belongs to scene 2, so
        // scene1's btn_c keeps its own state.
        SQLManager.GetInstance().addDontCanOpenName("a", 1, 1);
        SQLManager.GetInstance().addCanOpenName("b", 1, 1);
        SQLManager.GetInstance().addDontCanOpenName("c", 1, 2);
        // Cabinet 2 is saved as open and 3 as closed. Cabinet 4 has no saved state and keeps its
        // scene state.
        SQLManager.GetInstance().ChangeGuiZiState(2, 1, 1, true);
        SQLManager.GetInstance().ChangeGuiZiState(3, 1, 1, false);
        RestartStore();

        scenePanel_common scene = Make<scenePanel_common>("scene1", null, s =>
        {
            s.root = Child("root", s.transform).transform;
            Child("btn_a", s.root);
            Child("btn_b", s.root).SetActive(false);
            Child("btn_c", s.root);
            Transform guizis = Child("openGuiziRoot", s.root).transform;
            Child("2", guizis).SetActive(false);
            Child("3", guizis);
            Child("4", guizis);
        });
        Assert.False(scene.root.Find("btn_a").gameObject.activeSelf);
        Assert.True(scene.root.Find("btn_b").gameObject.activeSelf);
        Assert.True(scene.root.Find("btn_c").gameObject.activeSelf);
        Assert.True(scene.root.Find("openGuiziRoot/2").gameObject.activeSelf);
        Assert.False(scene.root.Find("openGuiziRoot/3").gameObject.activeSelf);
        Assert.True(scene.root.Find("openGuiziRoot/4").gameObject.activeSelf);
    }

    [Fact]
    public void RegisteredStepsComeBackAsSaved()
    {
        Level();
        SQLManager.GetInstance().ChangeOPState("g1_s1_open", 1, 1, true);
        SQLManager.GetInstance().ChangeOPState("g1_s1_closed", 1, 1, false);
        RestartStore();

        // With nothing saved, a step shows its DefaultValue. A saved false hides a step even when
        // its default is true.
        baseGuizi neverSaved = Step<baseGuizi>("neverSaved", null, g => { g.saveOpenInfoKey = "g1_s1_new"; g.DefaultValue = true; });
        baseGuizi hiddenByDefault = Step<baseGuizi>("hidden", null, g => { g.saveOpenInfoKey = "g1_s1_new2"; });
        baseGuizi opened = Step<baseGuizi>("opened", null, g => { g.saveOpenInfoKey = "g1_s1_open"; });
        baseGuizi closed = Step<baseGuizi>("closed", null, g => { g.saveOpenInfoKey = "g1_s1_closed"; g.DefaultValue = true; });

        Assert.True(neverSaved.gameObject.activeSelf);
        Assert.False(hiddenByDefault.gameObject.activeSelf);
        Assert.True(opened.gameObject.activeSelf);
        Assert.False(closed.gameObject.activeSelf);
    }

    [Fact]
    public void PanelsOpenOverEachOtherAndGoBack()
    {
        gameSceneManager level = Level();
        level.showPanel("public/aboutPanel", true, false);
        // Opening voicePanel with the last argument true hides aboutPanel beneath it.
        level.showPanel("public/voicePanel", true, true);
        GameObject about = GameObject.Find("aboutPanel");
        Assert.Null(about);
        Assert.NotNull(GameObject.Find("voicePanel"));

        // Going back closes voicePanel and shows aboutPanel again.
        level.lastPanel(false, false);
        EngineLoop.RunFor(0.1f);
        Assert.Null(GameObject.Find("voicePanel"));
        Assert.NotNull(GameObject.Find("aboutPanel"));

        level.lastPanel(true, false);
        EngineLoop.RunFor(0.1f);
        Assert.Null(GameObject.Find("aboutPanel"));
        // Going back with no panel left is expected to return without throwing.
        level.lastPanel(false, false);
    }

    [Fact]
    public void TheItemBarIsMaskedUntilItemsMayBeClicked()
    {
        Inventory();
        Make<DisbanItemSlots>("mask1");
        // Two DisbanItemSlots add a single mask, placed as uiPanel's last child after the bar.
        Make<DisbanItemSlots>("mask2");
        EngineLoop.RunFor(0.1f);
        Transform uiPanel = GameObject.Find("uiPanel").transform;
        Assert.Equal("物品栏遮罩", uiPanel.GetChild(uiPanel.childCount - 1).name);
        Assert.Equal(2, uiPanel.childCount);

        UnityEngine.Object.Destroy(uiPanel.Find("物品栏遮罩").gameObject);
        // With CanClickItem saved as "1" at level 0, scene 0, a new DisbanItemSlots adds no mask.
        SQLManager.GetInstance().SetOtherInfo("CanClickItem", "1", 0, 0);
        Make<DisbanItemSlots>("mask3");
        EngineLoop.RunFor(0.1f);
        Assert.Null(GameObject.Find("物品栏遮罩"));
    }

    [Fact]
    public async Task ClickItemSelectsTheSecondItemOfTheBar()
    {
        gameSceneManager level = Level();
        Inventory();
        level.getItem(null, "key", 1);
        level.getItem(null, "letter", 1);
        // The action of a mini-game, on its controller's object.
        ClickItem click = Make<ClickItem>("game", null, c => c.gameObject.AddComponent<MiniGameController>());

        // OnComplete selects the second item of the bar, here "letter".
        await click.OnComplete();
        Assert.Same(Slot("letter").gameObject, level.GetSelectOBJ());
    }
}
