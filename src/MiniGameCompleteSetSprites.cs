/*
 * On completion, assigns sprites[i] to the Image on Gos[i] for each sprite, pairing the two arrays
 * by index.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Threading.Tasks;

public class MiniGameCompleteSetSprites : MiniGameCompleteAction
{
    [SerializeField]
    Sprite[] sprites;
    [SerializeField]
    GameObject[] Gos;
    public override async Task OnComplete()
    {
        for (int i = 0; i < sprites.Length; i++)
            Gos[i].GetComponent<Image>().sprite = sprites[i];
    }
}
