/*
 * Loads item names from the Resources JSON Data/itemPro into a static map from item id to an array
 * ordered Chinese, English, Japanese. getInfo then returns the name that matches the device
 * language. Start fills the map only while it is empty, so later instances reuse it. getInfo
 * returns an empty string for unknown ids and before any load.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class readItemData : MonoBehaviour
{
    public static Dictionary<string, string[]> langhuageDire = new Dictionary<string, string[]>();//key:itemid;value:目标语言                                                                                
    public static readItemData instance;
    void Start()
    {
        instance = this;
        if (langhuageDire.Count == 0)
        {
            newRead();
        }

    }

    /// <summary>
    /// 获取道具最终话术
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    public static string getInfo(string itemID)
    {
        if (!langhuageDire.ContainsKey(itemID)) return string.Empty;
        int languageIndex = 0; //英文
        //需要使用的是固定的几个语言中文,日语,英语适配去做
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
                languageIndex = 0;
                break;
            case SystemLanguage.ChineseTraditional: //繁体中文 使用简体中文配置
                languageIndex = 0;
                break;
            case SystemLanguage.Chinese:
                languageIndex = 0;
                break;
            case SystemLanguage.Japanese:
                languageIndex = 2;
                break;
            default:
                languageIndex = 1;//默认设置英文
                break;
        }

        return langhuageDire[itemID][languageIndex];
    }
  
    void newRead()
    {
        TextAsset txt = Resources.Load("Data/itemPro") as TextAsset;

        var j = JsonMapper.ToObject(txt.text);

        for (int i = 0; i < j.Count; i++)
        {          
            string itemID = j[i]["道具Id"].ToString();
            string itemNameCn = j[i]["道具名字_CN"].ToString();
            string itemNameEn = j[i]["道具名字_EN"].ToString();
            string itemNameJp = j[i]["道具名字_JP"].ToString();
            // Rows are read in order and an empty id stops reading, so no row after it reaches the
            // map.
            if (itemID == string.Empty)
            {
                    return;
            }

            #region 创建话术映射字典
            // For a duplicate id the first row wins and later rows are ignored.
            if (!langhuageDire.ContainsKey(itemID))
            {
                string[] value = { itemNameCn, itemNameEn, itemNameJp };
                langhuageDire.Add(itemID, value);
            }
            #endregion
        }
    }
}
