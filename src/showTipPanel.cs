using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Shows one tip by ID, fades it in, and after two seconds fades it out and destroys the panel.
/// </summary>
public class showTipPanel : MonoBehaviour
{

    private Transform talk;
    private Image talkImage;
    private Text talkText;
    private int talkID;
    public static showTipPanel instance;
    private string talkinfo;

    private void Awake()
    {
        init();
    }

    private void init()
    {
        // Only the first instance caches its children; later calls keep the existing references.
        if (instance)
            return;

        instance = this;
        talk = transform.Find("info");
        talkImage = transform.Find("info").gameObject.GetComponent<Image>();
        talkText = transform.Find("info/Text").gameObject.GetComponent<Text>();
    }

    public void showTalk(int talkID)
    {
        // Asking again for the tip already shown does nothing, so it does not restart its timer.
        if (this.talkID == talkID)
            return;
        init();
        this.talkID = talkID;
        talkinfo = GameTIshi.getInfo(talkID);
        talkText.text = talkinfo;
        talkImage.DOFade(1, 0.5f);
        timerManager.GetInstance().addTimer(2, over);
    }

    private void over(int id, object obj)
    {
        // The panel is destroyed when the fade-out tween is killed, which also covers completion.
        talkImage.DOFade(0, 0.5f).OnKill(() => { Destroy(gameObject); });
    }
}
