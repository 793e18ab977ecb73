/*
 * Acts as one key of an on-screen keypad: its first child is a highlight shown while pressed, and
 * releasing the key sends this object's name to the PasswordLoginController on its grandparent.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CharKeyScript : MonoBehaviour, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler {

    GameObject focus;

    void Start()
    {
        focus = transform.GetChild(0).gameObject;
        focus.SetActive(false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        focus.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        focus.SetActive(false);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        focus.SetActive(false);
        transform.parent.parent.GetComponent<PasswordLoginController>().KeyPressed(transform.name);
    }
}
