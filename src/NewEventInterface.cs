using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Click handlers registered on an object. A handler registered again on the same object is
/// replaced, not added a second time, so scripts can register on every enable.
/// </summary>
public class NewEventInterface : MonoBehaviour, IPointerClickHandler
{
    public delegate void callBC(Transform tr);

    callBC onClick;
    callBC onButtonClick;

    /// <summary>
    /// "ButtononClick" hooks the object's Button, so the click follows the button's interactable
    /// state; any other type is a plain click on the object.
    /// </summary>
    public static void AddOnEvent(Transform target, callBC cb, string eventType = "onClick")
    {
        NewEventInterface ev = target.GetComponent<NewEventInterface>();
        if (ev == null)
        {
            ev = target.gameObject.AddComponent<NewEventInterface>();
        }
        if (eventType == "ButtononClick")
        {
            if (ev.onButtonClick == null)
            {
                target.GetComponent<Button>().onClick.AddListener(ev.ButtonClick);
            }
            ev.onButtonClick -= cb;
            ev.onButtonClick += cb;
        }
        else
        {
            ev.onClick -= cb;
            ev.onClick += cb;
        }
    }

    void ButtonClick()
    {
        if (onButtonClick != null)
        {
            onButtonClick(transform);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(transform);
        }
    }
}
