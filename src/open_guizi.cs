using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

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
        // A close-up closed by its return is left at scale 0 and faded out: open it as a step opens one.
        guizi.transform.DOScale(1f, 0f);
        guizi.GetComponent<Image>().DOFade(0.6f, 0.2f);
    }
}
