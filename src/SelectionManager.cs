/*
 * The constructor reads the JSON array once into a dictionary keyed by ID, and builds two parallel
 * lists for each entry, option texts and talk IDs, in file order. Callers fetch a Selection by ID
 * and pass back the option text that was shown. That text's position in SelectionTextList picks
 * both its save row and its talk. Picking an option marks its row "1" at scene 0 of the current
 * level.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The dialogue choices, from Data/selection: each option's text and the talk it leads to (empty
/// for none). A picked option is kept in the save store for the current level.
/// </summary>
public class SelectionManager
{
    public class Selection
    {
        public string ID;
        public CharacterManager.Character ShowingCharacter;
        public List<string> SelectionTextList = new List<string>();
        /// <summary>
        /// Same length as SelectionTextList: entry i is the talk ID of option i.
        /// </summary>
        public List<string> TalkIDs = new List<string>();

        public bool IsSelected(string optionText)
        {
            return SQLManager.GetInstance().GetOtherInfo(Key(optionText), "", GameManager.cur_level, 0) == "1";
        }

        public TalkManager.Talk AfterSelectionAndGetTalk(string optionText)
        {
            SQLManager.GetInstance().SetOtherInfo(Key(optionText), "1", GameManager.cur_level, 0);
            return TalkManager.Instance.GetTalk(TalkIDs[SelectionTextList.IndexOf(optionText)]);
        }

        string Key(string optionText)
        {
            // IndexOf finds the first match, so two options with the same text share one save row
            // and one talk; e.g. with ID "5", the third option gives "Selection5_2".
            return "Selection" + ID + "_" + SelectionTextList.IndexOf(optionText);
        }
    }

    static SelectionManager instance;
    public static SelectionManager Instance
    {
        get
        {
            if (instance == null)
                instance = new SelectionManager();
            return instance;
        }
    }

    Dictionary<string, Selection> selections = new Dictionary<string, Selection>();

    private SelectionManager()
    {
        TextAsset txt = Resources.Load("Data/selection") as TextAsset;
        JsonData jd = JsonMapper.ToObject(txt.text);
        for (int i = 0; i < jd.Count; i++)
        {
            Selection s = new Selection();
            s.ID = jd[i]["ID"].ToString();
            // An empty character shows the choices with no portrait.
            if (jd[i]["Character"].ToString() != string.Empty)
                s.ShowingCharacter = CharacterManager.Instance.GetCharacter(jd[i]["Character"].ToString());
            for (int j = 0; j < jd[i]["Options"].Count; j++)
            {
                s.SelectionTextList.Add(jd[i]["Options"][j]["Text"].ToString());
                s.TalkIDs.Add(jd[i]["Options"][j]["Talk"].ToString());
            }
            // Add throws on an ID repeated in the file.
            selections.Add(s.ID, s);
        }
    }

    public Selection GetSelection(string id)
    {
        Selection s;
        // An unknown ID leaves s null, and null is returned.
        selections.TryGetValue(id, out s);
        return s;
    }
}
