/*
 * Fills each node's Text at setup, either randomly from Texts or with Texts[0] on every node,
 * chosen by RandomSetUp. The random path rerolls all nodes while any listed order check passes, so
 * the starting order is not already correct.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

public class MiniGameGeneralTextSetUp : MiniGameSetUp
{
    public string[] Texts;

    [Header("防止直接生成出正确密码,可不填")]
    public MiniGameTextOrderCompletionCheck[] textOrderCompletionChecks;

    /// <summary>
    /// 是否开启初始随机生成
    /// </summary>
    public bool RandomSetUp = true;

    System.Random rdm = new System.Random();
    public override void SetUp()
    {
        if(RandomSetUp)
        {
            foreach (var node in controller.Nodes)
            {
                node.GetComponent<Text>().text = Texts[rdm.Next(Texts.Length)];
            }

            // With no checks listed this loop is skipped; each pass redraws every node.
            while (textOrderCompletionChecks.Any(n => n.Check(controller)))
            {
                foreach (var node in controller.Nodes)
                {
                    node.GetComponent<Text>().text = Texts[rdm.Next(Texts.Length)];
                }
            }
        }
        else
        {
            foreach (var node in controller.Nodes)
            {
                // Texts needs at least one entry here.
                node.GetComponent<Text>().text = Texts[0];
            }
        }
        

    }
}
