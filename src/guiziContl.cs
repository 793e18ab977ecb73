using UnityEngine;

/// <summary>
/// A cabinet close-up shown over its scene: its "return" button hides it again.
/// </summary>
public class guiziContl : MonoBehaviour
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
        gameObject.SetActive(false);
    }
}
