/*
 * On any click, assigns each sprite to the Image of the matching entry in Gos, whichever node was
 * clicked.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class MiniGameSetSpritesClick : MiniGameNodeClick
{
    [SerializeField] Sprite[] sprites;
    [SerializeField] GameObject[] Gos;
    public override async Task NodeClick(GameObject clickedGO)
    {
        // Gos needs at least as many entries as sprites.
        for (var i = 0; i < sprites.Length; i++)
            Gos[i].GetComponent<Image>().sprite = sprites[i];
    }   
}
