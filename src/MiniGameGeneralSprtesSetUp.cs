/*
 * Gives every node a random sprite from Sprites, then rerolls all of them while any listed order
 * check already passes, so the puzzle does not start solved.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

public class MiniGameGeneralSprtesSetUp : MiniGameSetUp
{
    public Sprite[] Sprites;

    [Header("防止直接生成出正确密码,可不填")]
    public MiniGameSpriteOrderCompletionCheck[] spriteOrderCompletionChecks;

    System.Random rdm = new System.Random();
    public override void SetUp()
    {
        foreach (var node in controller.Nodes)
        {
            node.GetComponent<Image>().sprite = Sprites[rdm.Next(Sprites.Length)];
        }

        // With no checks listed this loop is skipped; each pass redraws every node, not only the
        // matching ones.
        while (spriteOrderCompletionChecks.Any(n => n.Check(controller)))
        {
            foreach (var node in controller.Nodes)
            {
                node.GetComponent<Image>().sprite = Sprites[rdm.Next(Sprites.Length)];
            }
        }

    }

}
