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
    private int timeID = 0;
    private Tweener fade;
    public static showTipPanel instance;
    private string talkinfo;

    private void Awake()
    {
        init();
    }

    private void init()
    {
        // Each panel caches its children once; later calls keep the existing references.
        if (talk)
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
        // A new tip stops the pending one's timer and fade-out, so it gets its own two seconds.
        timerManager.GetInstance().cancelTimer(timeID);
        if (fade != null)
            fade.Kill();
        init();
        this.talkID = talkID;
        talkinfo = GameTIshi.getInfo(talkID);
        talkText.text = talkinfo;
        talkImage.DOFade(1, 0.5f);
        timeID = timerManager.GetInstance().addTimer(2, over);
    }

    private void over(int id, object obj)
    {
        // The panel is destroyed when the fade-out tween completes; a new tip kills it instead.
        fade = talkImage.DOFade(0, 0.5f).OnComplete(() => { Destroy(gameObject); });
    }
}
