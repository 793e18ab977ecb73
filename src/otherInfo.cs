using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// UI texts by id (labels, achievement descriptions), from Data/otherInfo, in the device language.
/// </summary>
public class otherInfo
{
    /// <summary>
    /// Table, then ID, then country, to text; each table is read once, on its first call.
    /// </summary>
    static Dictionary<string, Dictionary<string, Dictionary<string, string>>> tables = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

    public static string getInfo(int id)
    {
        return getInfo("Data/otherInfo", id);
    }

    /// <summary>
    /// Returns an empty string when the ID or the country is not in the table.
    /// </summary>
    public static string getInfo(string table, int id)
    {
        Dictionary<string, Dictionary<string, string>> infos;
        if (!tables.TryGetValue(table, out infos))
        {
            infos = read(table);
            tables.Add(table, infos);
        }
        Dictionary<string, string> texts;
        if (!infos.TryGetValue(id.ToString(), out texts) || !texts.ContainsKey(country()))
        {
            return string.Empty;
        }
        return texts[country()];
    }

    /// <summary>
    /// The country column of the device language, as readTipData chooses it.
    /// </summary>
    public static string country()
    {
        SystemLanguage lang = Application.systemLanguage;
        if (lang == SystemLanguage.Chinese || lang == SystemLanguage.ChineseSimplified || lang == SystemLanguage.ChineseTraditional)
            return "中国";
        if (lang == SystemLanguage.Japanese)
            return "日本";
        return "美国";
    }

    static Dictionary<string, Dictionary<string, string>> read(string table)
    {
        var infos = new Dictionary<string, Dictionary<string, string>>();
        TextAsset txt = Resources.Load(table) as TextAsset;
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
        return infos;
    }
}
