using UnityEngine;

/// <summary>
/// A cabinet in a scene: a click on its "click" child opens its close-up.
/// </summary>
public class open_guizi : MonoBehaviour
{
    public GameObject guizi;

    void Start()
    {
        NewEventInterface.AddOnEvent(transform.Find("click"), Click);
    }

    public void Click(Transform clickChild)
    {
        audioManager.GetInstance().PlaySoundEffect("music/guizi");
        guizi.SetActive(true);
    }
}
