using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;

/// <summary>
/// The checkpoints of the proof game, from Data/checkpoint. A checkpoint is cleared once every one
/// of its lines has been seen, that is once the right proofs were presented and their talks played.
/// </summary>
public class CheckpointManager
{
    public class Checkpoint
    {
        public int ID;
        public int Level;
        public List<int> Sentences = new List<int>();

        public bool IsAllClear
        {
            get { return Sentences.All(id => SentenceManager.Instance.GetSentence(id).IsViewed); }
        }
    }

    static CheckpointManager instance;
    public static CheckpointManager Instance
    {
        get
        {
            if (instance == null)
                instance = new CheckpointManager();
            return instance;
        }
    }

    Dictionary<int, Checkpoint> checkpoints = new Dictionary<int, Checkpoint>();

    private CheckpointManager()
    {
        TextAsset txt = Resources.Load("Data/checkpoint") as TextAsset;
        JsonData jd = JsonMapper.ToObject(txt.text);
        for (int i = 0; i < jd.Count; i++)
        {
            Checkpoint c = new Checkpoint();
            c.ID = (int)jd[i]["ID"];
            c.Level = (int)jd[i]["Level"];
            for (int j = 0; j < jd[i]["Sentences"].Count; j++)
            {
                c.Sentences.Add((int)jd[i]["Sentences"][j]);
            }
            checkpoints.Add(c.ID, c);
        }
    }

    public Checkpoint GetCheckpoint(int id)
    {
        return checkpoints[id];
    }

    /// <summary>
    /// Marks the lines of the level's checkpoints unseen again, so its proof game starts over.
    /// </summary>
    public void DeleteLevelCheckpoint(int level)
    {
        foreach (Checkpoint c in checkpoints.Values.Where(n => n.Level == level))
        {
            foreach (int id in c.Sentences)
            {
                SQLManager.GetInstance().SetOtherInfo("SentenceViewed" + id, "0", 0, 0);
            }
        }
    }
}
