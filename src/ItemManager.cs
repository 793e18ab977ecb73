using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The items, from Data/item. An item's ID is its sprite name under Resources/item&lt;level&gt;/;
/// its proof talk plays when it is presented in the proof game.
/// </summary>
public class ItemManager
{
    public class GameItem
    {
        public string ID;
        public string Name;
        public string Description;
        public TalkManager.Talk ProofTalk;
    }

    static ItemManager instance;
    public static ItemManager Instance
    {
        get
        {
            if (instance == null)
                instance = new ItemManager();
            return instance;
        }
    }

    /// <summary>
    /// Descriptions of the items still to be combined; an entry goes once its item is combined.
    /// </summary>
    public List<string> recycleItems = new List<string>();

    Dictionary<string, GameItem> items = new Dictionary<string, GameItem>();

    private ItemManager()
    {
        TextAsset txt = Resources.Load("Data/item") as TextAsset;
        JsonData jd = JsonMapper.ToObject(txt.text);
        for (int i = 0; i < jd.Count; i++)
        {
            GameItem item = new GameItem();
            item.ID = jd[i]["ID"].ToString();
            item.Name = jd[i]["Name"].ToString();
            item.Description = jd[i]["Description"].ToString();
            item.ProofTalk = TalkManager.Instance.GetTalk(jd[i]["ProofTalk"].ToString());
            if ((bool)jd[i]["Recycle"])
                recycleItems.Add(item.Description);
            items.Add(item.ID, item);
        }
    }

    public GameItem GetItem(string itemName)
    {
        GameItem item;
        items.TryGetValue(itemName, out item);
        return item;
    }

    public void AddItem(string itemName)
    {
        gameSceneManager.instance.getItem(null, itemName, 1);
    }
}
