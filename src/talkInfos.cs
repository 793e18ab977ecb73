using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The lines of the old talks, from Data/talkInfo: each line is "speakerID|text", in file order.
/// </summary>
public class talkInfos
{
    /// <summary>
    /// Talk ID, then country, to its lines; read once, on the first call.
    /// </summary>
    static Dictionary<string, Dictionary<string, ArrayList>> talks = new Dictionary<string, Dictionary<string, ArrayList>>();

    /// <summary>
    /// Returns null when the talk or the country is not in the table.
    /// </summary>
    public static ArrayList getTalkList(int talkID)
    {
        if (talks.Count == 0)
        {
            read();
        }
        string contury = otherInfo.country();
        Dictionary<string, ArrayList> lines;
        if (!talks.TryGetValue(talkID.ToString(), out lines) || !lines.ContainsKey(contury))
        {
            return null;
        }
        return lines[contury];
    }

    static void read()
    {
        TextAsset txt = Resources.Load("Data/talkInfo") as TextAsset;
        JsonData jd = JsonMapper.ToObject(txt.text);
        for (int i = 0; i < jd.Count; i++)
        {
            string id = jd[i]["对话ID"].ToString();
            string contury = jd[i]["国家"].ToString();
            if (!talks.ContainsKey(id))
            {
                talks.Add(id, new Dictionary<string, ArrayList>());
            }
            if (!talks[id].ContainsKey(contury))
            {
                talks[id].Add(contury, new ArrayList());
            }
            talks[id][contury].Add(jd[i]["info"].ToString());
        }
    }
}
