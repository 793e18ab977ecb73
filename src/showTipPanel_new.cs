/*
 * Shows a tip text looked up by ID from GameTIshi on the panel's info image, fades it in and sets
 * a timer for showTime seconds. When the timer fires, the image fades out over one second, then
 * the panel object is destroyed and the optional callback runs. Calling showTalk with the ID
 * already shown does nothing.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class showTipPanel_new : MonoBehaviour
{
    private Transform talk;
    private Image talkImage;
    private Text talkText;
    private int talkID;
    private int timeID = 0;
    public static showTipPanel_new instance;
    private string talkinfo;
    public delegate void OverCallback();
    private OverCallback callB;
    private Tweener fade;
    
    private void Awake()
    {
        init();
    }

    private void init()
    {
        // Child lookups run once; a later call from showTalk keeps the cached references and the
        // static instance.
        if (talk)
            return;

        instance = this;
        talk = transform.Find("info");
        talkImage = transform.Find("info").gameObject.GetComponent<Image>();
        talkText = transform.Find("info/Text").gameObject.GetComponent<Text>();
    }

    public void showTalk(int talkID, float showTime, OverCallback cb = null)
    {
        if (this.talkID == talkID)
            return;
        // A new tip cancels the pending one (its timer or its fade-out) and runs its callback
        // straight away, so each callback is called once.
        if (timeID != 0)
        {
            timerManager.GetInstance().cancelTimer(timeID);
            if (fade != null)
                fade.Kill();
            timeID = 0;
            if (callB != null)
                callB();
        }
        callB = cb;
        init();
        this.talkID = talkID;
        talkinfo = GameTIshi.getInfo(talkID);
        talkText.text = talkinfo;
        talkImage.DOFade(1, 0);
        talkImage.DOFade(1, 0.5f);
        timeID = timerManager.GetInstance().addTimer(showTime, over);
    }
    private void over(int id, object obj)
    {
        fade = talkImage.DOFade(0, 1f).OnComplete(() => { timeID = 0; DestroyImmediate(gameObject); if (callB != null)callB(); });
    }
}
