/*
 * Pairs two clicks: the first selects a node, and the second passes both to the SwapBehavior
 * handlers unless it repeats the selection.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

[DisallowMultipleComponent]
public class MiniGameSwapClick : MiniGameNodeClick
{
    private GameObject selectedGO;

    public event Func<GameObject, GameObject, Task> SwapBehavior;

    public override async Task NodeClick(GameObject clickedGO)
    {
        if (selectedGO)
        {
            if (clickedGO != selectedGO)
            {
                await SwapBehavior(clickedGO, selectedGO);
            }

            // Any second click clears the selection, so clicking the same node again cancels.
            selectedGO = null;
        }
        else selectedGO = clickedGO;
    }
}
