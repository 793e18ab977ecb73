/*
 * Builds, on first use of Instance, a table of talks keyed by string ID, and resolves each start
 * line through SentenceManager, so that manager is loaded first. Both lookups use this one table.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The talks, from Data/talk: each starts at one line of Data/sentence. description4 is the item
/// a talk hands on, where it has one.
/// </summary>
public class TalkManager
{
    public class Talk
    {
        public string ID;
        public SentenceManager.Sentence StartSentence;
        public string description4;
    }

    static TalkManager instance;
    public static TalkManager Instance
    {
        get
        {
            if (instance == null)
                instance = new TalkManager();
            return instance;
        }
    }

    Dictionary<string, Talk> talks = new Dictionary<string, Talk>();

    private TalkManager()
    {
        TextAsset txt = Resources.Load("Data/talk") as TextAsset;
        JsonData jd = JsonMapper.ToObject(txt.text);
        for (int i = 0; i < jd.Count; i++)
        {
            Talk t = new Talk();
            t.ID = jd[i]["ID"].ToString();
            // The indexer of SentenceManager throws for a Start id that Data/sentence lacks.
            t.StartSentence = SentenceManager.Instance.GetSentence((int)jd[i]["Start"]);
            t.description4 = jd[i]["description4"].ToString();
            // A repeated ID throws here.
            talks.Add(t.ID, t);
        }
    }

    public Talk GetTalk(string talkID)
    {
        Talk t;
        // An unknown id leaves t null.
        talks.TryGetValue(talkID, out t);
        return t;
    }

    public Talk GetTalkById(int id)
    {
        // 7 looks up "7".
        return GetTalk(id.ToString());
    }
}
