/*
 * Records the node indices clicked since the last enable. When the list exactly equals
 * CorrectClickOrder, it shows Click and sends it a synthetic pointer click. After a wrong click,
 * the list cannot match again until the object is re-enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

public class MiniGame2Controller : MonoBehaviour
{
    public int[] CorrectClickOrder;
    public GameObject Click;
    List<int> ClickOrder;
    private void OnEnable()
    {
        ClickOrder = new List<int>();
    }

    public void NodeClick(int i)
    {
        ClickOrder.Add(i);
        if (ClickOrder.SequenceEqual(CorrectClickOrder))
        {
            Click.SetActive(true);
            var ped = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute(Click.gameObject, ped, ExecuteEvents.pointerClickHandler);
        }
    }
}
