/*
 * Advances the clicked node's state in the MiniGameNodeStateSetUp on the same object, wrapping
 * after maxState - 1.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

public class MiniGameIncreaseNodeStateClick : MiniGameNodeClick
{
    public MiniGameNodeStateSetUp stateSetUp => transform.GetComponent<MiniGameNodeStateSetUp>();
    public override async Task NodeClick(GameObject clickedGO)
    {
        if (stateSetUp)
        {
            var dic = stateSetUp.StateDic;

            // With maxState 3, states run 0, 1, 2, 0; the node must already be a key in StateDic.
            dic[clickedGO] = dic[clickedGO] == stateSetUp.maxState - 1 ? 0 : dic[clickedGO] + 1;           
        }
        else
            throw new Exception("找不到MiniGameNodeStateSetUp");
    }
}
