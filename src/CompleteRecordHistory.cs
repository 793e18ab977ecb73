/*
 * Keeps the last three record strings in a list shared by every instance. When a mini game
 * completes, it adds the current record and redraws the list, one record per line.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Threading.Tasks;
public class CompleteRecordHistory : MiniGameCompleteAction
{
    static List<string> history = new List<string>();
    public Text text;
    public Text recordText;
    public override async Task OnComplete()
    {
        if (history.Count >= 3)
        {
            history.RemoveAt(0);
        }
        history.Add(recordText.text);
        text.text = string.Empty;
        foreach (string s in history)
        {
            text.text += s + "\n";
        }
    }
}
