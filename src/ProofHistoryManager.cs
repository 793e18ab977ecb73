/// <summary>
/// What was said and presented in the proof game of the current level, one line each, kept in
/// the save store.
/// </summary>
public class ProofHistoryManager
{
    static ProofHistoryManager instance;
    public static ProofHistoryManager Instance
    {
        get
        {
            if (instance == null)
                instance = new ProofHistoryManager();
            return instance;
        }
    }

    public string GetHistory()
    {
        return SQLManager.GetInstance().GetOtherInfo("ProofHistory", string.Empty, GameManager.cur_level, 0);
    }

    public void AddProof(string id)
    {
        Add("出示：" + ItemManager.Instance.GetItem(id).Name);
    }

    public void AddSentence(int id)
    {
        SentenceManager.Sentence s = SentenceManager.Instance.GetSentence(id);
        Add(s.TalkingCharacter.Name == string.Empty ? s.Text : s.TalkingCharacter.Name + "：" + s.Text);
    }

    void Add(string line)
    {
        SQLManager.GetInstance().SetOtherInfo("ProofHistory", GetHistory() + line + "\n", GameManager.cur_level, 0);
    }
}
