/*
 * Deals a shuffled set of sprites to the nodes at setup, using the linked completion check's
 * correct order when one is set.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using DG.Tweening;

public class MiniGameSpritesOrderSetUp : MiniGameSetUp
{
    public Sprite[] sprites;

    public MiniGameSpriteOrderCompletionCheck completionCheck;

    public override void SetUp()
    {
        if(completionCheck)
        {
            sprites = completionCheck.CorrectSpritesOrder;
        }


        System.Random rdm = new System.Random();

        // Sorting by random keys shuffles the list, which needs at least as many sprites as nodes;
        // SetNativeSize then sizes each Image to its new sprite.
        var templet = sprites.OrderBy(n => rdm.Next()).ToList();

        for (int i = 0; i < controller.Nodes.Length; i++)
        {
            controller.Nodes[i].GetComponent<Image>().sprite = templet[i];
            controller.Nodes[i].GetComponent<Image>().SetNativeSize();
        }
    }
}
