/*
 * Generates one random puzzle per process: ten nodes in which a red pair adds, a non-red pair
 * multiplies and a mixed pair subtracts the red number from the other. Nodes 0 to 3 and 6 are
 * inputs, and nodes 4, 5, 7, 8 and 9 are results. The constructor retries until every result is
 * positive and the two final nodes combine into an answer from 1 to 9. Instance creates it lazily
 * on first access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class MiniGame1Script
{
    static MiniGame1Script instance;
    public static MiniGame1Script Instance
    {
        get
        {
            if (instance == null)
                instance = new MiniGame1Script();
            return instance;
        }
    }
    public int Anwser;
    public List<MiniGame1Node> NodeList;
    private MiniGame1Script()
    {
        System.Random rnd = new System.Random();
        NodeList = new List<MiniGame1Node>();
        for (int i = 0; i < 10; i++)
        {
            MiniGame1Node node = new MiniGame1Node();
            node.Id = i;
            NodeList.Add(node);
        }
        // Each failed check restarts the whole draw of colours and numbers.
        while (true)
        {
            for (int i = 0; i < 8; i++)
            {
                NodeList[i].IsRed = UnityEngine.Random.value > 0.5f ? true : false;
            }
            for (int i = 0; i < 4; i++)
            {
                NodeList[i].Number = 1 + rnd.Next(20);
            }
            // Node 6 is always red with a value from 1 to 10; nodes 0 to 3 get 1 to 20.
            NodeList[6].Number = 1 + rnd.Next(10);
            NodeList[6].IsRed = true;
            if (!IsIllegal(NodeList[0], NodeList[1]))
            {
                NodeList[4].Number = Compute(NodeList[0], NodeList[1]);
                if (NodeList[4].Number <= 0)
                    continue;
            }
            else continue;
            if (!IsIllegal(NodeList[2], NodeList[3]))
            {
                NodeList[5].Number = Compute(NodeList[2], NodeList[3]);
                if (NodeList[5].Number <= 0)
                    continue;
            }
            else continue;
            if (!IsIllegal(NodeList[4], NodeList[5]))
            {
                NodeList[7].Number = Compute(NodeList[4], NodeList[5]);
                if (NodeList[7].Number <= 0)
                    continue;
            }
            else continue;
            if (!IsIllegal(NodeList[6], NodeList[7]))
            {
                NodeList[8].Number = Compute(NodeList[6], NodeList[7]);
                if (NodeList[8].Number <= 0)
                    continue;
            }
            else continue;
            // Node 9 reuses input 3 and result 7, so nodes 3 and 7 each feed two results.
            if (!IsIllegal(NodeList[3], NodeList[7]))
            {
                NodeList[9].Number = Compute(NodeList[3], NodeList[7]);
                if (NodeList[9].Number <= 0)
                    continue;
            }
            else continue;
            // The colours of 8 and 9 are set to match the operation that made the answer, trying
            // product, then sum, then difference. For example, 8 = 4 and 9 = 2 give product 8, so
            // both become non-red.
            if (NodeList[8].Number * NodeList[9].Number < 10)
            {
                NodeList[8].IsRed = false;
                NodeList[9].IsRed = false;
                Anwser = NodeList[8].Number * NodeList[9].Number;
                break;
            }
            else if (NodeList[8].Number + NodeList[9].Number < 10)
            {
                NodeList[8].IsRed = true;
                NodeList[9].IsRed = true;
                Anwser = NodeList[8].Number + NodeList[9].Number;
                break;
            }
            else if (NodeList[8].Number > NodeList[9].Number)
            {
                Anwser = NodeList[8].Number - NodeList[9].Number;
                if (Anwser > 9)
                    continue;
                NodeList[8].IsRed = false;
                NodeList[9].IsRed = true;
                break;
            }
            else
            {
                Anwser = NodeList[9].Number - NodeList[8].Number;
                // Equal results give 0, which is rejected along with any difference above 9.
                if (Anwser == 0 || Anwser > 9)
                    continue;
                NodeList[8].IsRed = true;
                NodeList[9].IsRed = false;
                break;
            }
        }
    }
    public static int Compute(MiniGame1Node a, MiniGame1Node b)
    {
        if (a.IsRed && b.IsRed)
            return a.Number + b.Number;
        else if (!a.IsRed && !b.IsRed)
            return a.Number * b.Number;
        else if (a.IsRed)
            return b.Number - a.Number;
        else return a.Number - b.Number;
    }
    private bool IsIllegal(MiniGame1Node a, MiniGame1Node b)
    {
        // Rejects pairs with equal numbers, pairs whose sum equals their product, and products
        // above 1000.
        if (a.Number == b.Number || a.Number * b.Number == a.Number + b.Number || a.Number * b.Number > 1000)
        {
            return true;
        }
        else return false;
    }
    public class MiniGame1Node
    {
        public int Id;
        public bool IsRed;
        public int Number;
    }
}
