/*
 * Yes/no completion checks for a MiniGameController. Most compare an inspector-set expected
 * sequence with live state (node Activation children, click order, object activity, node sprites
 * or texts) using SequenceEqual, which also requires equal lengths. Others test inventory,
 * selection, a level state, a click count, or that other controllers are not complete.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// Node下包含名为Activation的子物体时
/// </summary>
public class MiniGameActivationCompletionCheck:MiniGameCompletionCheck
{
    public bool[] Activations;

    public override bool Check(MiniGameController controller)
    {
        // A node without an Activation child counts as false; e.g. Activations {true,false}
        // matches two nodes whose Activation children are active and inactive, or whose second
        // node has none.
        return Activations.SequenceEqual(controller.Nodes.Select(n => { if (n.transform.Find("Activation")) return n.transform.Find("Activation").gameObject.activeSelf; else return false; }));
    }
}
public class MiniGameAlwaysTrueCheck : MiniGameCompletionCheck
{


    public override bool Check(MiniGameController controller)
    {
        return true;
    }


}
public class MiniGameClickOrderCompletionCheck : MiniGameCompletionCheck
{
    public GameObject[] CorrectOrder;

    public MiniGameController Controller;

    public override bool Check(MiniGameController controller)
    {
        // The first controller passed is kept when none was set, so later calls with another
        // controller still read this one.
        if (Controller == null)
        {
            Controller = controller;
        }

        return CorrectOrder.SequenceEqual(Controller.ClickOrder);
    }
}
public class MiniGameClickOrderCountCompletionCheck : MiniGameCompletionCheck
{
    public MiniGameController Controller;

    public int count;

    public override bool Check(MiniGameController controller)
    {
        if (Controller == null)
        {
            Controller = controller;
        }
        print(Controller.ClickOrder.Count);
        // Logs the current count, then passes once at least count clicks are recorded; count 3
        // passes at 3, 4 and so on.
        return Controller.ClickOrder.Count >= count;
    }
}
public class MiniGameExcludeClickOrderCheck : MiniGameCompletionCheck
{
    public MiniGameClickOrderCompletionCheck order;
    public MiniGameController checkController;
    public override bool Check(MiniGameController controller)
    {

        // Passes as soon as the clicks stop being a prefix of the correct order: with CorrectOrder
        // A,B,C, clicks A,C or A,B,C,D pass, while A,B or no clicks fail.
        if (order.CorrectOrder.Length < checkController.ClickOrder.Count)
        {
            return true;
        }
        for (int i = 0; i < checkController.ClickOrder.Count; i++)
        {
            if(checkController.ClickOrder[i] != order.CorrectOrder[i])
            {
                return true;
            }
        }
        return false;

    }
}
public class MiniGameExcludeConditionCheck:MiniGameCompletionCheck
{

    [SerializeField]MiniGameController[] Controllers;

    /// <summary>
    /// Passes only while no listed controller is complete; an empty array passes.
    /// </summary>
    public override bool Check(MiniGameController controller)
    {
        //!!注意Controllers不能包含检查完成的controller!!
        return Controllers.All(n => !n.IsComplete);

    }
}
public class MiniGameGOActivationCompletionCheck : MiniGameCompletionCheck
{
    public GameObject[] GameObjects;
    public bool[] Activations;
    public override bool Check(MiniGameController controller)
    {
        return GameObjects.Select(n => n.activeSelf).SequenceEqual(Activations);
    }
}
public class MiniGameHasItemCompletionCheck : MiniGameCompletionCheck
{
    public string[]itemID;
    public override bool Check(MiniGameController controller)
    {
        // An empty itemID array passes; otherwise every ID must appear in the inventory name list.
        return itemID.All(n => uiManager.instance.itemListName.Contains(n));
    }
}
public class MiniGameNodeStatesCompletionCheck : MiniGameCompletionCheck
{
    public int level;
    public override bool Check(MiniGameController controller)
    {
        if (GameManager.GetLevelState(level) == 1)
        {
            return true;

        }
        return false;
    }
}
/// <summary>
/// 当前选择物体在ItemNames中
/// </summary>
public class MiniGameSelectedItemCompletionCheck : MiniGameCompletionCheck
{
    public string[] ItemNames;
    public override bool Check(MiniGameController controller)
    {
        // Fails when nothing is selected; otherwise it looks for the selected object's name in
        // ItemNames.
        if (gameSceneManager.instance.GetSelectOBJ() && ItemNames.ToList().Contains(gameSceneManager.instance.GetSelectOBJ().name))
        {
            return true;
        }
        return false;
    }

}
public class MiniGameSpriteOrderCompletionCheck : MiniGameCompletionCheck
{
    public Sprite[] CorrectSpritesOrder;


    public override bool Check(MiniGameController controller)
    {
        // Each node needs an Image; sprites are compared by position in Nodes.
        return CorrectSpritesOrder.SequenceEqual(controller.Nodes.Select(n => n.GetComponent<Image>().sprite));
    }
}
public class MiniGameTextOrderCompletionCheck : MiniGameCompletionCheck
{
    public string[] CorrectTextsOrder;
    public override bool Check(MiniGameController controller)
    {
        return CorrectTextsOrder.SequenceEqual(controller.Nodes.Select(n => n.GetComponent<Text>().text));
    }
}
