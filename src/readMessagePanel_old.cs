/*
 * Plays a dialogue on a UI panel: showTalk loads the lines for a talk ID, starts a blinking ">>>"
 * hint and fades the text box in, and the fade's OnKill starts the first line. Each line is typed
 * out over a time scaled by speed; when typing ends the next button appears, and pressing it shows
 * the next line or, after the last, slides the portraits out, fades the box and calls close. close
 * runs the optional callback and then destroys the panel. The pass button jumps to that same exit,
 * and the quick-skip area completes the typing at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class readMessagePanel_old : MonoBehaviour
{
    public delegate void talkOverCallback();

    Transform return_btn;                               //返回按钮
    Transform avatar;
    Transform other;
    Transform talk;
    Transform nextBtn;
    Transform passBtn;

    Transform pbjRoot;

    Transform quickOverTalkClick;         //快速跳过当前对话按钮

    Image talkImage;
    Text talkText;                                                  //UI文本
    Text nextText;
    Text passText;
    Text pbaiText;
    /// <summary>
    /// Set in init and cleared in OnDestroy, so other code sees null once the panel is gone.
    /// </summary>
    public static readMessagePanel_old instance;                //自身实例
    /// <summary>
    /// Index of the current line; nothing here resets it, so a panel plays its list once.
    /// </summary>
    int taskIndex;
    ArrayList talkList = null;
    bool isAvatarTalk = false;
    bool isOtherTalk = false;

    talkOverCallback callB;

    public float speed;

    Tweener ter;                                                    //对话滚动动画

    bool isinit;
    private void Awake()
    {
        init();
    }
    //初始化控件
    void init()
    {
        // Awake and showTalk both call init; the flag makes the second call return at once, so the
        // buttons are bound only once.
        if (isinit == true) return;
        isinit = true;
        instance = this;
        quickOverTalkClick = transform.Find("quickOverTalkClick");
        return_btn = transform.Find("return");
        avatar = transform.Find("avatar");
        other = transform.Find("other");
        talk = transform.Find("info");
        pbjRoot = transform.Find("pbj");
        talkImage = transform.Find("info").gameObject.GetComponent<Image>();
        nextBtn = transform.Find("next");
        talkText = transform.Find("info/Text").gameObject.GetComponent<Text>();
        nextText = nextBtn.Find("Text").gameObject.GetComponent<Text>();
        passBtn = transform.Find("pass");
        passText = passBtn.Find("Text").gameObject.GetComponent<Text>();
        pbaiText = transform.Find("pbj").gameObject.GetComponent<Text>();
        pbaiText.text = otherInfo.getInfo(7);

        EventInterface.AddOnEvent(return_btn.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(quickOverTalkClick.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(nextBtn.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(passBtn.gameObject, gameObject, "Click", "onClick");
    }
    //显示对话并执行相应的回调函数
    public void showTalk(int talkID, talkOverCallback CB = null)
    {
        callB = CB;
        init();
        talkList = talkInfos.getTalkList(talkID);
        showTextNext1();

        showAvatar();
    }

    //测试下一句
    void showTextNext()
    {
        // The two methods restart each other from OnComplete, so the ">>>" hint blinks until the
        // panel is destroyed.
        nextText.DOText(string.Empty, 0.5f).OnComplete(showTextNext1);
    }
    void showTextNext1()
    {
        nextText.DOText(">>>", 0.5f).OnComplete(showTextNext);
    }

    //修改对话头像
    void changeImage(Transform tr, string index)
    {
        // Round-trips through int to drop leading zeros: "07" loads avatar/avatar_7; a non-numeric
        // index throws.
        index = int.Parse(index) + string.Empty;
        Sprite sp = Resources.Load("avatar/avatar_" + index, typeof(Sprite)) as Sprite;
        if (sp == null)
        {
            print("没有找到资源");
            return;
        }
        tr.GetComponent<Image>().sprite = sp;
    }

    //显示对话头像框
    void showAvatar()
    {
        talk.gameObject.SetActive(true);              //显示对话框
        // DOTween runs OnKill when an auto-killed tween completes, so the first line starts after
        // the 0.5 s fade-in.
        talkImage.DOColor(new Color(1, 1, 1, 1), 0.5f).SetEase(Ease.Linear).OnKill(showTalkText);
    }

    //显示对话
    void showTalkText()
    {
        // Each entry is "speakerID|text"; an entry without '|' makes parts[1] throw.
        string info = talkList[taskIndex] as string;

        string[] parts = info.Split('|');

        int ID = int.Parse(parts[0]);
        // Speaker 3 is the avatar: it slides in to x -430 unless already shown, and the other
        // portrait slides out to x 1000.
        if (ID == 3)
        {
            pbjRoot.gameObject.SetActive(false);
            if (!isAvatarTalk)
            {
                avatar.DOLocalMoveX(-430, 0.5f);
            }

            if (isOtherTalk)
            {
                other.DOLocalMoveX(1000, 0.5f);
            }

            isAvatarTalk = true;
            isOtherTalk = false;
        }
        else
        {
            pbjRoot.gameObject.SetActive(false);
            string name = string.Empty;
            // An ID with no case leaves the name label empty but still shown.
            switch (ID)
            {
                case 1:
                    name = "神秘人:";
                    break;
                case 11:
                    name = "坏人:";
                    break;
                case 2:
                    name = "波尼:";
                    break;
                case 4:
                    name = "科尔:";
                    break;
                case 5:
                    name = "海伦:";
                    break;
                case 6:
                    name = "酒保:";
                    break;
                case 7:
                    name = "法尔曼:";
                    break;
                case 8:
                    name = "罗德尼:";
                    break;
                case 9:
                    name = "希诺:";
                    break;
                case 10:
                    name = "赌徒:";
                    break;
                case 12:
                    name = "兰德里:";
                    break;
                case 13:
                    name = "醉汉:";
                    break;
                case 14:
                    name = "怪老头:";
                    break;
            }
            pbjRoot.gameObject.SetActive(true);
            pbjRoot.GetComponent<Text>().text = name;
        }

        int length = parts[1].Length;

        // A "<color=#rrggbb>" tag plus "</color>" is 23 characters, so typing time counts visible
        // text only; this assumes a single colour tag.
        if (parts[1].Contains("<color=#"))
        {
            length -= 23;
        }

        // Example: "Hello" at speed 0.05 types in 0.25 s; "<color=#ff0000>Hi</color>" counts as 2
        // characters, so 0.1 s.
        float time = length * speed;
        talkText.text = string.Empty;

        // The next button stays hidden while a line types, so only the quick-skip area can cut a
        // line short.
        nextBtn.gameObject.SetActive(false);
        // Killing the previous tween does not show the next button; only completing a line does.
        if (ter != null)
        {
            ter.Kill();
        }
        ter = talkText.DOText(parts[1], time).OnComplete(showNextButton);
    }

    void showNextButton()
    {
        // This panel is null once destroyed, so a line that ends after destruction does not touch
        // the button; another panel's destruction does not stop it.
        if (this != null)
            nextBtn.gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnDestroy()
    {
        instance = null;
    }

    public void Click(GameObject go)
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        Transform tr = go.transform;
        if (tr == return_btn)
        {
            // Returns to the previous panel through PanelManager without playing the rest of the
            // talk or running the callback.
            PanelManager.GetInstance().lastPanel(false, false);
        }
        else if (tr == nextBtn)
        {
            nextBtn.gameObject.SetActive(false);
            taskIndex++;
            talkText.text = string.Empty;

            // After the last line taskIndex equals Count: the portraits leave and the 0.3 s
            // fade-out's OnKill calls close.
            if (taskIndex == talkList.Count)
            {
                avatar.DOLocalMoveX(-1000, 0.5f);
                other.DOLocalMoveX(1000, 0.5f);
                talkImage.DOColor(new Color(1, 1, 1, 0), 0.3f).SetEase(Ease.Linear).OnKill(close);
            }
            else showTalkText();
        }
        else if (tr == passBtn)
        {
            // Hiding pass at once keeps a second press from starting another fade-out.
            passBtn.gameObject.SetActive(false);
            avatar.DOLocalMoveX(-1000, 0.5f);
            other.DOLocalMoveX(1000, 0.5f);
            talkImage.DOColor(new Color(1, 1, 1, 0), 0.3f).SetEase(Ease.Linear).OnKill(close);
        }
        else if (tr == quickOverTalkClick)    //快速完成当前对话
        {
            // Completing the typing tween fires its OnComplete, so the next button appears at
            // once.
            if (ter != null)
                ter.Complete();
        }
    }

    //关闭
    public void close()
    {
        // The callback runs first, while the panel still exists, and only then is it destroyed.
        if (callB != null)
        {
            callB();
        }
        DestroyObject(gameObject);
    }
}
