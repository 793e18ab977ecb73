/*
 * When the mini game completes, activates one item under the itemRoot object, reached by the fixed
 * child path 1, 0, 0, 1, and sends it a pointer click through the current EventSystem.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickItem : MiniGameCompleteAction {
    /// <summary>
    /// 点击物品栏中的一个物品
    /// </summary>
    public async override Task OnComplete()
    {
        GameObject gameItemPanel = GameObject.Find("itemRoot");
        GameObject thisClickItem = gameItemPanel.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(1).gameObject;
        if (thisClickItem)
        {
            thisClickItem.SetActive(true);
            ExecuteEvents.Execute(thisClickItem, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }
    }
}
