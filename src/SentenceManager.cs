using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The lines of every talk, from Data/sentence. Each line names the next one ("Follow", 0 on the
/// last), its speaker and the characters on screen. Whether a line was seen is kept in the save
/// store, so it stays seen after a restart.
/// </summary>
public class SentenceManager
{
    public class Sentence
    {
        public int ID;
        public string Text;
        public Sentence FollowSentence;
        public CharacterManager.Character TalkingCharacter;
        public List<CharacterManager.Character> ShowingCharacter = new List<CharacterManager.Character>();

        public bool IsViewed
        {
            get { return SQLManager.GetInstance().GetOtherInfo("SentenceViewed" + ID) == "1"; }
        }

        public void View()
        {
            SQLManager.GetInstance().SetOtherInfo("SentenceViewed" + ID, "1", 0, 0);
        }
    }

    static SentenceManager instance;
    public static SentenceManager Instance
    {
        get
        {
            if (instance == null)
                instance = new SentenceManager();
            return instance;
        }
    }

    Dictionary<int, Sentence> sentences = new Dictionary<int, Sentence>();

    private SentenceManager()
    {
        TextAsset txt = Resources.Load("Data/sentence") as TextAsset;
        JsonData jd = JsonMapper.ToObject(txt.text);
        for (int i = 0; i < jd.Count; i++)
        {
            Sentence s = new Sentence();
            s.ID = (int)jd[i]["ID"];
            s.Text = jd[i]["Text"].ToString();
            s.TalkingCharacter = CharacterManager.Instance.GetCharacter(jd[i]["Talking"].ToString());
            for (int j = 0; j < jd[i]["Showing"].Count; j++)
            {
                s.ShowingCharacter.Add(CharacterManager.Instance.GetCharacter(jd[i]["Showing"][j].ToString()));
            }
            sentences.Add(s.ID, s);
        }
        for (int i = 0; i < jd.Count; i++)
        {
            int follow = (int)jd[i]["Follow"];
            if (follow != 0)
                sentences[(int)jd[i]["ID"]].FollowSentence = sentences[follow];
        }
    }

    public Sentence GetSentence(int id)
    {
        return sentences[id];
    }
}
