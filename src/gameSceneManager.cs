using DG.Tweening;
using UnityEngine;

/// <summary>
/// The level's scene manager: items got and used (saved through SQLManager and shown in the
/// inventory bar), the selected item, the scene's global objects and panels, and the saved open
/// state of the close-up steps.
/// </summary>
public class gameSceneManager : MonoBehaviour
{
    public static gameSceneManager instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The selected slot of the inventory bar, or null (also when the level has no bar).
    /// </summary>
    public GameObject GetSelectOBJ()
    {
        return uiManager.instance == null ? null : uiManager.instance.selectOBJ;
    }

    /// <summary>
    /// Adds count of the item for the current level; with flyFrom, a copy of its icon flies from
    /// there to its slot.
    /// </summary>
    public void getItem(Transform flyFrom, string itemName, int count)
    {
        SQLManager.GetInstance().AddItem(itemName, GameManager.cur_level, count);
        Transform slot = uiManager.instance.addItem(itemName);
        if (flyFrom != null)
        {
            Transform daoju = slot.Find("daoju");
            Transform fly = Instantiate(daoju, flyFrom.position, daoju.rotation, uiManager.instance.transform);
            fly.DOMove(daoju.position, 0.5f).OnKill(() => { Destroy(fly.gameObject); });
        }
    }

    /// <summary>
    /// Uses one of the item; its slot goes when none is left.
    /// </summary>
    public void useItem(string itemName, bool remove)
    {
        if (remove && SQLManager.GetInstance().UseItem(itemName))
        {
            uiManager.instance.removeItem(itemName);
        }
    }

    /// <summary>
    /// A scene panel or other panel known by that name, or null when it is not loaded.
    /// </summary>
    public GameObject FindGlobalOBJ(string name)
    {
        Transform panel = PanelManager.GetInstance().GetPanel(name);
        return panel == null ? null : panel.gameObject;
    }

    /// <summary>
    /// key is "saveOpenInfoKey|level,scene". The step is shown or hidden as last saved, or as its
    /// DefaultValue when nothing is saved yet.
    /// </summary>
    public void registerGlobalOP(string key, GameObject go)
    {
        string[] keys = key.Split('|');
        string[] place = keys[1].Split(',');
        bool open = SQLManager.GetInstance().GetOPState(keys[0], int.Parse(place[0]), int.Parse(place[1]), go.GetComponent<baseGuizi>().DefaultValue);
        go.SetActive(open);
    }

    public void showPanel(string panelName, bool push, bool hideLast)
    {
        PanelManager.GetInstance().showPanel(panelName, push, hideLast);
    }

    public void lastPanel(bool hideOnly, bool stayHidden)
    {
        PanelManager.GetInstance().lastPanel(hideOnly, stayHidden);
    }
}
