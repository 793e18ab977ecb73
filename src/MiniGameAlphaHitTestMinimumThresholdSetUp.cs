/*
 * Applies one alpha hit-test threshold to every node's Image, so clicks on pixels whose alpha is
 * below it do not hit the node. Each node must carry an Image.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class MiniGameAlphaHitTestMinimumThresholdSetUp : MiniGameSetUp
{
    /// <summary>
    /// 检测透明阈值
    /// </summary>
    public float alphaHitTestMinimumThreshold;

    public override void SetUp()
    {
        foreach (var node in controller.Nodes)
        {
            node.GetComponent<Image>().alphaHitTestMinimumThreshold = alphaHitTestMinimumThreshold;
        }
    }
}
