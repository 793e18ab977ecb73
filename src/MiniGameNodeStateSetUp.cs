/*
 * Assigns each node an integer state at setup, either random or taken from NodeStates by position.
 * Each state is recorded in StateDic and announced through SetUpNodeState for listeners.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using DG.Tweening;

[DisallowMultipleComponent]
public class MiniGameNodeStateSetUp : MiniGameSetUp
{
    public Dictionary<GameObject, int> StateDic = new Dictionary<GameObject, int>();

    public event Action<GameObject,int> SetUpNodeState;


    public int maxState;

    public bool RandomizeNodeStates;

    public int[] NodeStates;

    public override void SetUp()
    {
        System.Random rdm = new System.Random();

        for (int i = 0; i < controller.Nodes.Length; i++)
        {
            if (RandomizeNodeStates)
            {
                // Yields 0 to maxState - 1; for example, maxState 3 gives 0, 1 or 2.
                int state = rdm.Next(maxState);

                // Add throws for a node already present, so a second SetUp without clearing
                // StateDic fails on the first node.
                StateDic.Add(controller.Nodes[i], state);

                SetUpNodeState?.Invoke(controller.Nodes[i], state);
            }
            else
            {
                // NodeStates needs at least as many entries as there are nodes.
                StateDic.Add(controller.Nodes[i], NodeStates[i]);

                SetUpNodeState?.Invoke(controller.Nodes[i], NodeStates[i]);
            }
        }


    }
}
