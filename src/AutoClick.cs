/*
 * Turns a target button on and, clickDelay milliseconds later, sends it a pointer click through
 * the current event system; with fireOnEnable set, this happens each time the component is
 * enabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Threading.Tasks;
using System.Timers;
public class AutoClick : MonoBehaviour {
    [SerializeField]
    int clickDelay;
    [SerializeField]
    GameObject clickButton;
    [SerializeField]
    bool fireOnEnable;
    void OnEnable()
    {
        if(fireOnEnable)
            Close();
    }

    public async void Close()
    {
        clickButton.SetActive(true);
        await Task.Delay(clickDelay);
        ExecuteEvents.Execute<IPointerClickHandler>(clickButton, new PointerEventData(EventSystem.current),
             ExecuteEvents.pointerClickHandler);
    }
}
