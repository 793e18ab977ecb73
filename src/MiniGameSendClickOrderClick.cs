/*
 * Records each clicked node, in click order, in the assigned controller's ClickOrder list.
 */
using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

public class MiniGameSendClickOrderClick : MiniGameNodeClick
{
    public MiniGameController gameController;

    public override async Task NodeClick(GameObject clickedGO)
    {
        gameController.ClickOrder.Add(clickedGO);
    }
}
