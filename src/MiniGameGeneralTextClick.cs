/*
 * Cycles a clicked Text through a string list. Awake takes Texts from setUp when one is assigned
 * and fixes the order once, optionally shuffled; each click then replaces the text with the next
 * entry.
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class MiniGameGeneralTextClick : MiniGameNodeClick
{
    [SerializeField] private MiniGameGeneralTextSetUp setUp;
    [SerializeField] private string[] Texts;
    [SerializeField] private bool RandomizeOrder;
    private System.Collections.Generic.List<string> textList;

    void Awake()
    {
        base.Awake();
        if (setUp)
        {
            Texts = setUp.Texts;
        }
        if (RandomizeOrder)
        {
            var rdm = new System.Random();
            textList = Texts.OrderBy(n => rdm.Next()).ToList();
        }
        else textList = Texts.ToList();
    }

    public override async Task NodeClick(GameObject clickedGO)
    {
        // Unknown text gives -1 and so becomes textList[0]; the last entry wraps to the first.
        var index = textList.IndexOf(clickedGO.GetComponent<Text>().text);
        clickedGO.GetComponent<Text>().text = index < textList.Count - 1 ? textList[index + 1] : textList[0];
    }
}
