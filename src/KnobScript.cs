/*
 * A rotary knob puzzle piece: a click turns this knob and every knob in KnobsNear one sixth of a
 * turn and shows child 0 on any knob that lands on its CorrectState. It then reports to the
 * KnobsController on the parent. A static flag and the return button's raycast target block input
 * until the turn ends.
 */
using DG.Tweening;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class KnobScript : MonoBehaviour,IPointerClickHandler
{
    /// <summary>
    /// Step from 0 to 5. Each step is 60 degrees clockwise, so State 2 points at -120 on z.
    /// </summary>
    public int State;
    public int CorrectState;
    public KnobScript[] KnobsNear;
    public static bool IsActing;
    public GameObject ReturnButton;
    private void OnEnable()
    {
        ReturnButton.GetComponent<Image>().raycastTarget = true;
    }
    public void SetState(int i)
    {
        State = i;
        transform.DORotate(new Vector3(0, 0, -((State % 6) * 60)), 0);
        if (State == CorrectState)
            transform.GetChild(0).gameObject.SetActive(true);
        else transform.GetChild(0).gameObject.SetActive(false);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!IsActing)
        {
            IsActing = true;
            ReturnButton.GetComponent<Image>().raycastTarget = false;
            Click();
        }
    }
    public async Task Rotate()
    {
        State++;
        if (State == 6)
            State = 0;
        transform.DORotate(new Vector3(0, 0, -((State % 6) * 60)),0.5f);
        // Waits for the 0.5 s tween before updating the indicator and before Click reports the new
        // state.
        await Task.Delay(500);
        if (State == CorrectState)
            transform.GetChild(0).gameObject.SetActive(true);
        else transform.GetChild(0).gameObject.SetActive(false);
    }
    public async void Click()
    {
        foreach (KnobScript knob in KnobsNear)
        {
            knob.Rotate();
        }
        await Rotate();
        transform.parent.GetComponent<KnobsController>().Click(this);
        IsActing = false;
        ReturnButton.GetComponent<Image>().raycastTarget = true;
    }
}
