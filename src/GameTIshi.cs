using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Tip texts by id, from Data/GameTIshi, in the device language.
/// </summary>
public class GameTIshi
{
    /// <summary>
    /// ID, then country, to text; read once, on the first call.
    /// </summary>
    static Dictionary<string, Dictionary<string, string>> infos = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>
    /// Returns an empty string when the ID or the country is not in the table.
    /// </summary>
    public static string getInfo(int id)
    {
        if (infos.Count == 0)
        {
            read();
        }
        string contury;
        SystemLanguage lang = Application.systemLanguage;
        if (lang == SystemLanguage.Chinese || lang == SystemLanguage.ChineseSimplified || lang == SystemLanguage.ChineseTraditional)
            contury = "中国";
        else if (lang == SystemLanguage.Japanese)
            contury = "日本";
        else
            contury = "美国";

        Dictionary<string, string> texts;
        if (!infos.TryGetValue(id.ToString(), out texts) || !texts.ContainsKey(contury))
        {
            return string.Empty;
        }
        return texts[contury];
    }

    static void read()
    {
        TextAsset txt = Resources.Load("Data/GameTIshi") as TextAsset;
        JsonData jd = JsonMapper.ToObject(txt.text);
        for (int i = 0; i < jd.Count; i++)
        {
            string id = jd[i]["ID"].ToString();
            if (!infos.ContainsKey(id))
            {
                infos.Add(id, new Dictionary<string, string>());
            }
            infos[id][jd[i]["国家"].ToString()] = jd[i]["info"].ToString();
        }
    }
}
