/*
 * After clickDelay milliseconds, activates a fixed button and sends it a synthetic pointer click
 * when the mini-game completes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Threading.Tasks;

public class MiniGameCompleteClickButton : MiniGameCompleteAction
{
    [SerializeField]
    int clickDelay;
    [SerializeField]
    GameObject clickButton;
    public override async Task OnComplete()
    {
        await Task.Delay(clickDelay);
        clickButton.SetActive(true);
        ExecuteEvents.Execute(clickButton, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }
}
