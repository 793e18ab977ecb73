/*
 * Checks SQLManager as a save store keyed by level and scene. Values written through its setters
 * must come back after RestartStore, and keys with nothing saved give the caller's default or a
 * fixed value such as -1. Items are counted per level, read through GetItemCount for the level in
 * GameManager.cur_level. DeleAllData wipes one level, while SQLiteTT.Instance.DeleteAll wipes
 * everything.
 */
using SQLiter;
using Xunit;

/// <summary>The save store, SQLManager over SQLiteTT.</summary>
public class SaveStoreTests : TestBase
{
    /// <summary>
    /// Fetched anew on each use, so after RestartStore it reaches whatever instance GetInstance
    /// then returns.
    /// </summary>
    static SQLManager Store => SQLManager.GetInstance();

    [Fact]
    public void Progress_saved_in_a_level_comes_back_after_the_store_restarts()
    {
        Store.SetOtherInfo("code", "4721", 1, 2);
        Store.ChangeOPState("g1_s2_guizi1_1", 1, 2, true);
        // Two cabinets saved in the same level and scene must both come back.
        Store.SaveOverGuiZi(1, 2, 5, 1);
        Store.SaveOverGuiZi(1, 2, 6, 1);
        Store.ChangePutItemState("vase", 1, 2, true);
        Store.addCanOpenName("door", 2, 1);
        Store.addDontCanOpenName("window", 2, 1);
        Store.AddItem("g1_钥匙", 1, 2);
        SQLiteTT.Instance.SetValue("volume", "7");

        RestartStore();

        Assert.Equal("7", SQLiteTT.Instance.GetValue("volume"));
        Assert.Equal("4721", Store.GetOtherInfo("code", "", 1, 2));
        Assert.True(Store.GetOPState("g1_s2_guizi1_1", 1, 2, false));
        Assert.Equal(1, Store.GetOverGuiZi(1, 2, 5));
        Assert.Equal(1, Store.GetOverGuiZi(1, 2, 6));
        Assert.True(Store.GetPutItemState("vase", 1, 2));
        Assert.Equal(1, Store.GetCanOpenState("door", 2, 1));
        Assert.Equal(0, Store.GetCanOpenState("window", 2, 1));
        // The count read back is 2, the last argument given to AddItem.
        Assert.Equal(2, Store.GetItemCount("g1_钥匙"));
        Assert.Equal(new object[] { "g1_钥匙" }, Store.GetAllItems().ToArray());
    }

    [Fact]
    public void Nothing_saved_gives_the_callers_default_and_keys_are_kept_per_level_and_scene()
    {
        Store.SetOtherInfo("code", "1", 1, 1);
        // Asked with only a key and nothing saved, GetOtherInfo gives an empty string.
        Assert.Equal(string.Empty, Store.GetOtherInfo("CanClickItem"));
        Assert.Equal("3", Store.GetOtherInfo("code", "3", 1, 2));
        Assert.Equal("3", Store.GetOtherInfo("code", "3", 2, 1));
        Assert.Equal(0, Store.GetOverGuiZi(1, 1, 9));
        Assert.False(Store.GetPutItemState("vase", 1, 1));
        Assert.True(Store.GetOPState("never", 1, 1, true));
        // Button rules read -1 when none is saved, 1 for can open and 0 for cannot.
        Assert.Equal(-1, Store.GetCanOpenState("door", 1, 1));

        // A rule saved later replaces the earlier one for the same button.
        Store.addDontCanOpenName("door", 1, 1);
        Store.addCanOpenName("door", 1, 1);
        Assert.Equal(1, Store.GetCanOpenState("door", 1, 1));
    }

    [Fact]
    public void Items_add_up_and_are_used_one_at_a_time()
    {
        Store.AddItem("g1_照片", 1, 1);
        // The two calls for level 1 add 1 and 2, making 3. The call made while cur_level is 2
        // counts only when that level is read.
        Store.AddItem("g1_照片", 1, 2);
        GameManager.cur_level = 2;
        Store.AddItem("g1_照片", 2, 1);
        GameManager.cur_level = 1;
        Assert.Equal(3, Store.GetItemCount("g1_照片"));

        // UseItem returns true only on the use that leaves no items: false, false, then true for a
        // count of 3.
        Assert.False(Store.UseItem("g1_照片"));
        Assert.False(Store.UseItem("g1_照片"));
        Assert.True(Store.UseItem("g1_照片"));
        RestartStore();
        Assert.Equal(0, Store.GetItemCount("g1_照片"));
        Assert.Empty(Store.GetAllItems());
        GameManager.cur_level = 2;
        Assert.Equal(1, Store.GetItemCount("g1_照片"));
    }

    [Fact]
    public void Wiping_a_level_keeps_the_other_levels_and_wiping_all_keeps_nothing()
    {
        Store.SetOtherInfo("code", "1", 1, 1);
        Store.SaveOverGuiZi(1, 1, 2, 1);
        Store.AddItem("g1_日记", 1, 1);
        Store.SetOtherInfo("code", "2", 2, 1);
        Store.SetOtherInfo("SentenceViewed1011", "1", 0, 0);

        // DeleAllData(1) clears level 1 only. Level 2 and the level 0 key SentenceViewed1011
        // survive.
        Store.DeleAllData(1);
        RestartStore();

        Assert.Equal("", Store.GetOtherInfo("code", "", 1, 1));
        Assert.Equal(0, Store.GetOverGuiZi(1, 1, 2));
        Assert.Equal(0, Store.GetItemCount("g1_日记"));
        Assert.Equal("2", Store.GetOtherInfo("code", "", 2, 1));
        Assert.Equal("1", Store.GetOtherInfo("SentenceViewed1011"));

        SQLiteTT.Instance.DeleteAll();
        RestartStore();
        Assert.Equal("", Store.GetOtherInfo("code", "", 2, 1));
        Assert.Equal("", Store.GetOtherInfo("SentenceViewed1011"));
    }
}
