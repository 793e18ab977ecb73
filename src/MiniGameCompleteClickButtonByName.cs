/*
 * On completion, finds an active object by name and, only if one is found, waits clickDelay
 * milliseconds, activates it and sends it a synthetic pointer click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Threading.Tasks;

public class MiniGameCompleteClickButtonByName : MiniGameCompleteAction
{
    [SerializeField]
    int clickDelay;
    [SerializeField]
    string clickButtonName;
    public override async Task OnComplete()
    {
        GameObject go = GameObject.Find(clickButtonName);
        if (go)
        {
            await Task.Delay(clickDelay);
            go.SetActive(true);
            ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }
    }

}
