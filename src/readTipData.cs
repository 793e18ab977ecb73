/*
 * Loads tip texts from the JSON resource Data/config into a static table keyed by game ID, then
 * page, then country, and serves them by the system language. Because the table is static, it is
 * read once and kept for later instances and scenes. getInfo maps the language to one of three
 * country keys, every language other than Chinese and Japanese sharing one, and returns an empty
 * string whenever any level of the key is missing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class readTipData : MonoBehaviour
{
    // 国家|提示|数字|标题GameID
    public static readTipData instance;
    public static Dictionary<string, Dictionary<string, Dictionary<string, string>>> langhuageDire = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
    // Use this for initialization
    void Start()
    {
        instance = this;
        // A getInfo call before any Start finds the table empty and reports the game ID as
        // missing.
        if (langhuageDire.Count == 0)
        {
            newRead();
        }
    }
    //获取文本信息
    public static string getInfo(int gameID, int Page)
    {
        string contury = string.Empty;
        SystemLanguage lang = Application.systemLanguage;
        if (lang == SystemLanguage.Chinese || lang == SystemLanguage.ChineseSimplified || lang == SystemLanguage.ChineseTraditional)
            contury = "中国";
        else if (lang == SystemLanguage.Japanese)
            contury = "日本";
        else
            contury = "美国";

        // IDs become string keys: game 5, page 2 looks up "5" and then "2".
        if (!langhuageDire.ContainsKey(string.Empty + gameID))
        {
            print("当前EXCEl里没有该游戏提示，请添加GameID--" + gameID);
            return string.Empty;
        }

        if (!langhuageDire[string.Empty + gameID].ContainsKey(string.Empty + Page))
        {
            print("当前EXCEl里没有该页提示，请添加Page--" + Page);
            return string.Empty;
        }

        if (!langhuageDire[string.Empty + gameID][string.Empty + Page].ContainsKey(contury))
        {
            print("当前EXCEl里没有该国家提示，请添加Contury--" + contury);
            return string.Empty;
        }

        return langhuageDire[string.Empty + gameID][string.Empty + Page][contury];
    }

    void newRead()
    {
        TextAsset txt = Resources.Load("Data/" + "config") as TextAsset;

        JsonData sysJD = JsonMapper.ToObject(txt.text);
        for (int i = 0; i < sysJD.Count; i++)
        {
            Dictionary<string, string> contury_info = new Dictionary<string, string>();
            Dictionary<string, Dictionary<string, string>> page_contury_info =
                        new Dictionary<string, Dictionary<string, string>>();
            string contury = sysJD[i]["国家"].ToString();
            string gameid = sysJD[i]["GameID"].ToString();
            string page = sysJD[i]["Page"].ToString();
            string info = sysJD[i]["info"].ToString();
            contury_info.Add(contury, info);
            page_contury_info.Add(page, contury_info);

            // A row with an empty country ends the whole read, so later rows are not loaded.
            if (contury == string.Empty)
                return;

            // A new game takes the row's fresh page table; a new page under a known game takes its
            // one-entry country table.
            if (!langhuageDire.ContainsKey(gameid))
            {
                langhuageDire.Add(gameid, page_contury_info);
                continue;
            }
            else
            {
                if (!langhuageDire[gameid].ContainsKey(page))
                    langhuageDire[gameid].Add(page, contury_info);
                else
                {
                    if (!langhuageDire[gameid][page].ContainsKey(contury))
                        langhuageDire[gameid][page].Add(contury, info);
                    else
                    {
                        // A repeated game, page and country keeps the later row's text.
                        langhuageDire[gameid][page][contury] = info;
                    }
                }
            }
        }
    }
}
