using System.Collections;
using SQLiter;

/// <summary>
/// The save store the scripts call. Every value is a row of SQLiteTT's OPINFO table named from its
/// key, level and scene; SQLiteTT answers "-1" for a name it does not hold, which is read here as
/// "not saved" and gives the caller's default. Items are kept in SQLiteTT's inventory table.
/// </summary>
public class SQLManager
{
    static SQLManager instance;

    public static SQLManager GetInstance()
    {
        if (instance == null)
        {
            instance = new SQLManager();
        }
        return instance;
    }

    /// <summary>
    /// The row name: key|level,scene, the form baseGuizi uses for its registered steps.
    /// </summary>
    static string RowName(string key, int level, int scene)
    {
        return key + "|" + level + "," + scene;
    }

    public string GetOtherInfo(string key, string defValue = "", int level = 0, int scene = 0)
    {
        string value = SQLiteTT.Instance.GetValue(RowName(key, level, scene));
        return value == "-1" ? defValue : value;
    }

    public void SetOtherInfo(string key, string value, int level, int scene)
    {
        SQLiteTT.Instance.AddData(RowName(key, level, scene), level, scene, value);
    }

    #region 柜子和步骤
    public void ChangeOPState(string saveKey, int level, int scene, bool open)
    {
        SetOtherInfo("OP_" + saveKey, open ? "1" : "0", level, scene);
    }

    /// <summary>
    /// Whether the step is open; defValue while it was never changed.
    /// </summary>
    public bool GetOPState(string saveKey, int level, int scene, bool defValue)
    {
        return GetOtherInfo("OP_" + saveKey, defValue ? "1" : "0", level, scene) == "1";
    }

    public void ChangeGuiZiState(int cabinetIndex, int level, int scene, bool open)
    {
        SetOtherInfo("GuiZi_" + cabinetIndex, open ? "1" : "0", level, scene);
    }

    /// <summary>
    /// 1 open, 0 closed, -1 never changed.
    /// </summary>
    public int GetGuiZiState(int cabinetIndex, int level, int scene)
    {
        return int.Parse(GetOtherInfo("GuiZi_" + cabinetIndex, "-1", level, scene));
    }

    public void SaveOverGuiZi(int level, int scene, int index, int value)
    {
        SetOtherInfo("Over_" + index, value.ToString(), level, scene);
    }

    /// <summary>
    /// 0 when the step was never done.
    /// </summary>
    public int GetOverGuiZi(int level, int scene, int index)
    {
        return int.Parse(GetOtherInfo("Over_" + index, "0", level, scene));
    }

    /// <summary>
    /// One row per scene button: "1" shown, "0" hidden, so a new rule replaces the old one.
    /// </summary>
    public void addCanOpenName(string btnName, int scene, int level)
    {
        SetOtherInfo("btn_" + btnName, "1", level, scene);
    }

    public void addDontCanOpenName(string btnName, int scene, int level)
    {
        SetOtherInfo("btn_" + btnName, "0", level, scene);
    }

    /// <summary>
    /// 1 shown, 0 hidden, -1 no rule saved.
    /// </summary>
    public int GetCanOpenState(string btnName, int scene, int level)
    {
        return int.Parse(GetOtherInfo("btn_" + btnName, "-1", level, scene));
    }

    public bool GetPutItemState(string key, int level, int scene)
    {
        return GetOtherInfo("Put_" + key, "0", level, scene) == "1";
    }

    public void ChangePutItemState(string key, int level, int scene, bool placed)
    {
        SetOtherInfo("Put_" + key, placed ? "1" : "0", level, scene);
    }

    /// <summary>
    /// Deletes the level's saved values and its items.
    /// </summary>
    public void DeleAllData(int level)
    {
        SQLiteTT.Instance.DeleteAllTableInfo(level);
    }
    #endregion

    #region 背包
    /// <summary>
    /// How many of the item are held in the current level.
    /// </summary>
    public int GetItemCount(string itemName)
    {
        return SQLiteTT.Instance.GetItemCount(itemName);
    }

    public void AddItem(string itemName, int level, int count)
    {
        SQLiteTT.Instance.Add_inventoryItem(itemName, level, GetItemCount(itemName) + count);
    }

    /// <summary>
    /// Uses one; true when none is left.
    /// </summary>
    public bool UseItem(string itemName)
    {
        return SQLiteTT.Instance.UseItem(itemName);
    }

    /// <summary>
    /// Names of the items held in the current level.
    /// </summary>
    public ArrayList GetAllItems()
    {
        return SQLiteTT.Instance.GetAllInventory();
    }
    #endregion
}
