/*
 * Appends the key string matching the clicked node's position in controller.Nodes to a Text.
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class MiniGameKeyInputClick : MiniGameNodeClick
{
    public string[] keys;
    public Text text;
    public int maxCount = 0;//0时没限制
    public override async Task NodeClick(GameObject clickedGO)
    {
        if (maxCount == 0 || text.text.Length < maxCount)
            text.text += keys[controller.Nodes.ToList().IndexOf(clickedGO)];
    }
}
