using UnityEngine;

/// <summary>
/// An event close-up, opened as a panel over the scene (see enterTX): its "return" button goes
/// back to the panel beneath.
/// </summary>
public class Event_guiziContl : MonoBehaviour
{
    void Start()
    {
        Transform closeBtn = transform.Find("return");
        if (closeBtn)
        {
            NewEventInterface.AddOnEvent(closeBtn, Click);
        }
    }

    public void Click(Transform closeBtn)
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        PanelManager.GetInstance().lastPanel();
    }
}
