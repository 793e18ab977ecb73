/*
 * Drives a dialogue panel. showTalk looks up a talk, instantiates hidden avatar prefabs for every
 * character in its sentence chain, and starts the blinking next marker. After a zero-length fade
 * it types the first sentence. Each sentence is typed with DOText for a time scaled by its visible
 * length. When typing ends the next button appears, and each click advances along FollowSentence
 * until the chain ends and the panel closes. Pass marks all remaining sentences viewed and closes
 * at once. The quick-finish area completes the current typing. Awake and showTalk both call init,
 * guarded by isinit.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class readMessagePanel : MonoBehaviour
{

    public delegate void talkOverCallback();
    Transform return_btn;

    Transform avatar;//自己的头像！
    Transform other;//他人的对着说                

    Transform talk;
    Transform nextBtn;
    Transform passBtn;
    Transform pbjRoot;
    Transform quickOverTalkClick;
    Image talkImage;
    Image nameImage;
    Text talkText;
    Text nextText;
    Text passText;
    Text pbaiText;
    public static readMessagePanel instance;
    bool isAvatarTalk;
    bool isOtherTalk;
    public talkOverCallback callB;
    public float speed;
    Tweener ter;

    /// <summary>
    /// Four seat slots, found as children named 1 to 4; list index 0 is seat 1.
    /// </summary>
    List<Transform> allAvatarRoot = new List<Transform>(4);
    Dictionary<int, int> allOtherPlayer = new Dictionary<int, int>();

    List<int> TalkSequence = new List<int>();

    string nowTalkingOtherPlayerID = string.Empty;
    /// <summary>
    /// Seat index of the speaker now shown, or -1 before anyone has spoken; nowTalkingOtherPlayerID
    /// holds that speaker's avatar id.
    /// </summary>
    int nowTalkingOtherPlayer = -1;

    bool isinit;
    private Transform OtherTalkRoot;
    private Vector3 oldTextPos;
    private Transform talkTextTr;
    private float curSpriterWidth;
    private bool clickPass;
    private bool isClosing;

    private SentenceManager.Sentence currentSentence;
    private TalkManager.Talk currentTalk;
    private bool IsProofTalk;

    void Awake()
    {
        init();
    }

    /// <summary>
    /// Runs its body once, so a showTalk call that arrives before Awake still finds every part.
    /// </summary>
    void init()
    {
        if (isinit) return;
        instance = this;
        Transform t = base.transform.Find("allAvatarRoot");
        for (int i = 0; i < 4; i++)
        {
            allAvatarRoot.Add(t.Find((i + 1) + string.Empty));
        }
        OtherTalkRoot = base.transform.Find("OtherTalkRoot");

        quickOverTalkClick = base.transform.Find("quickOverTalkClick");
        return_btn = base.transform.Find("return");
        avatar = base.transform.Find("avatar");
        other = base.transform.Find("other");
        talk = base.transform.Find("info");
        pbjRoot = talk.Find("pbj");
        talkImage = base.transform.Find("info").gameObject.GetComponent<Image>();

        nextBtn = base.transform.Find("next");

        talkTextTr = base.transform.Find("info");
        talkText = talkTextTr.Find("Text").gameObject.GetComponent<Text>();
        nameImage = talkTextTr.Find("Image").gameObject.GetComponent<Image>();
        nextText = nextBtn.Find("Text").gameObject.GetComponent<Text>();

        passBtn = base.transform.Find("pass");
        passText = passBtn.Find("Text").gameObject.GetComponent<Text>();
        pbaiText = pbjRoot.GetComponent<Text>();

        oldTextPos = talkTextTr.localPosition;

        // All four controls share the Click handler, which tells them apart by transform.
        EventInterface.AddOnEvent(return_btn.gameObject, this.gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(quickOverTalkClick.gameObject, this.gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(nextBtn.gameObject, this.gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(passBtn.gameObject, this.gameObject, "Click", "onClick");
        isinit = true;
    }

    //下一个对话系统开始
    public void showTalk(string talkID, talkOverCallback CB = null, bool isProofTalk = false)
    {
        print("StartTalk" + talkID);
        callB = CB;
        IsProofTalk = isProofTalk;

        init();

        if (TalkManager.Instance.GetTalk(talkID) == null)
        {
            Debug.Log("没有找到满足条件的对话");
            Destroy(this.gameObject);
            return;
        }

        currentTalk= TalkManager.Instance.GetTalk(talkID);
        currentSentence= currentTalk.StartSentence;

        SentenceManager.Sentence temp = currentSentence;
        List<CharacterManager.Character> characters = new List<CharacterManager.Character>();
        // The loop stops on the last sentence, so the following loop collects that sentence's
        // characters. Characters are kept once each, in first-seen order.
        while (temp.FollowSentence != null)
        {
            foreach (var character in temp.ShowingCharacter)
            {
                if (!characters.Contains(character))
                {
                    characters.Add(character);
                }
            }
            temp = temp.FollowSentence;
        }
        foreach (var character in temp.ShowingCharacter)
        {
            if (!characters.Contains(character))
            {
                characters.Add(character);
            }
        }


        foreach (var character in characters)
        {
            var characterID = character.ID;
            if (characterID != string.Empty)
            {
                // Loaded from avatar/<id> and parented to OtherTalkRoot. Each is named by its id
                // and left inactive for later display. Characters with an empty id are skipped.
                var avatar = Resources.Load<GameObject>("avatar/" + characterID);
                if (avatar)
                {
                    avatar = Instantiate(avatar, OtherTalkRoot);
                    avatar.name = characterID;
                    avatar.SetActive(false);
                }
                else
                {
                    MonoBehaviour.print("找不到" + characterID);
                }
            }
        }





        showTextNext1();
        showAvatar();
    }

    /// <summary>
    /// Trims the id, loads avatar/&lt;id&gt; as a Sprite, applies it at native size and records its
    /// width. If the sprite is missing it returns null and leaves the image unchanged.
    /// </summary>
    Image initImage(Transform tr, string AvatarId)
    {
        AvatarId = AvatarId.Trim();
        Sprite S = Resources.Load("avatar/" + AvatarId, typeof(Sprite)) as Sprite;
        if (S == null)
        {
            MonoBehaviour.print("没有找到资源avatar/" + AvatarId);
            return null;
        }
        curSpriterWidth = S.rect.width;
        tr.GetComponent<Image>().sprite = S;
        tr.GetComponent<Image>().SetNativeSize();
        return tr.GetComponent<Image>();
    }
    /// <summary>
    /// The first speaker fills the seat's first child image. The same seat with a new id swaps the
    /// sprite of OtherTalkRoot's first child. A different seat first sends the previous speaker
    /// back, so seat 2 speaking after seat 0 greys seat 0, then loads seat 2.
    /// </summary>
    void showTalkAvatar(int index, string playerID)
    {
        //这个人是第一个说话的对象，显示在消息框处
        if (nowTalkingOtherPlayer == -1)
        {
            Transform target = allAvatarRoot[index].GetChild(0);
            initImage(target, playerID);
        }
        else if (nowTalkingOtherPlayer == index)
        {
            //上个家伙还在说话，无操作,除非同一个位置上先后说话的人不一样
            if (nowTalkingOtherPlayerID != playerID)
            {
                initImage(OtherTalkRoot.GetChild(0), playerID);
            }
        }
        else
        {
            letsOtherBack();
            Transform target = allAvatarRoot[index].GetChild(0);
            initImage(target, playerID);

        }

        nowTalkingOtherPlayer = index;
        nowTalkingOtherPlayerID = playerID;
    }
    int getIndex_In_TalkSequence(int numb)
    {
        for (int i = 0; i < TalkSequence.Count; i++)
        {
            if (TalkSequence[i] == numb)
                return i;
        }


        return -1;
    }

    /// <summary>
    /// Needs nowTalkingOtherPlayer to be a valid seat. It moves OtherTalkRoot's first child into
    /// that seat, keeping its world position. Over 0.2 s it then slides the child to the seat
    /// origin, shrinks it to 0.7 and greys it.
    /// </summary>
    void letsOtherBack()
    {
        Transform temp = OtherTalkRoot.GetChild(0);
        temp.SetParent(allAvatarRoot[nowTalkingOtherPlayer], true);
        temp.DOLocalMove(new Vector3(0, 0, 0), .2f);
        temp.DOScale(new Vector3(.7f, .7f, .7f), .2f);
        temp.GetComponent<Image>().DOColor(new Color32(0x85, 0x85, 0x85, 0xff), .2f);
    }

    void showTalkText()
    {
        if (IsProofTalk)
        {
            ProofHistoryManager.Instance.AddSentence(currentSentence.ID);
        }

        string S = currentSentence.Text;
        // Colour is chosen before View is called, so a sentence's first showing uses NewTextColor
        // and any later showing uses ViewedTextColor.
        if (currentSentence.IsViewed)
        {
            talkText.color = currentSentence.TalkingCharacter.ViewedTextColor;
        }
        else
        {
            talkText.color = currentSentence.TalkingCharacter.NewTextColor;
        }
        currentSentence.View();

        pbaiText.text = currentSentence.TalkingCharacter.Name;
        showAvatarProfb();

        // The duration counts only visible characters. Each "<color=#" occurrence removes 23
        // characters, and each listed comma, full stop, exclamation or question mark removes one.
        // For example, 40 characters with one tag and two commas give 15, and speed 0.05 gives
        // 0.75 s.
        int visibleLength = S.Length;
        int tagCount = 0;
        tagCount += Regex.Matches(S, "<color=#").Count; //获取标签的个数
        visibleLength -= 23 * tagCount;//每个标签占用23个字符                                                                                            

        int punctuationCount = 0;
        string[] punctuationMarks = { @",", "，", @"。", "！", @"？" };
        for (int i = 0; i < punctuationMarks.Length; i++)
        {
            punctuationCount += Regex.Matches(S, @"" + punctuationMarks[i]).Count; //获取个数
        }

        visibleLength -= punctuationCount;


        float Ts = visibleLength * speed;
        talkText.text = string.Empty;
        nextBtn.gameObject.SetActive(false);
        // Kills the previous typing tween first. Killing it does not show the next button.
        if (ter != null)
        {
            ter.Kill();
        }
        // OnComplete fires when typing ends or is completed at once, so the next button appears
        // then.
        ter = talkText.DOText(S, Ts).OnComplete(() =>
        {
            showNextButton();
        });

    }

    void showTextNext()
    {
        // showTextNext and showTextNext1 call each other through OnComplete, blinking ">>>" until
        // the panel is destroyed.
        nextText.DOText(string.Empty, .5f).OnComplete(showTextNext1);

    }


    void showTextNext1()
    {
        nextText.DOText(">>>", .5f).OnComplete(showTextNext);
    }

    void changeImage(Transform tr, string index)  //更改形象
    {
        // Parsing drops leading zeros, so "007" loads avatar/avatar_7; a non-numeric index throws
        // FormatException.
        index = int.Parse(index) + string.Empty; //消去图片资源的前面的0,取整参与运算
        Sprite S = Resources.Load("avatar/avatar_" + index, typeof(Sprite)) as Sprite;
        if (S == null)
        {
            MonoBehaviour.print("没有找到资源");
            return;
        }
        curSpriterWidth = S.rect.width;
        tr.GetComponent<Image>().sprite = S;
    }

    //加入第一个形象
    void showAvatar()
    {
        talk.gameObject.SetActive(true);
        // showTalkText runs from OnKill, which fires once this zero-length fade has completed and
        // been killed.
        talkImage.DOColor(new Color(1, 1, 1, 1), 0).SetEase(Ease.Linear).OnKill(() =>
        {
            showTalkText();
        });
    }


    void showNextButton()
    {
        // This panel is null once destroyed, so a tween that finishes after teardown does not touch
        // the button; another panel's destruction does not stop it.
        if (this != null)
        {
            nextBtn.gameObject.SetActive(true);
        }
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
        // Once pass is pressed every further click is ignored, so the panel cannot advance or
        // return while it closes.
        if (clickPass) return;
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        Transform t = go.transform;
        if (t == return_btn)
        {
            PanelManager.GetInstance().lastPanel();
        }
        else if (t == nextBtn)
        {
            nextBtn.gameObject.SetActive(false);
            talkText.text = string.Empty;
            pbaiText.text = string.Empty;
            // At the last sentence, a zero-length fade of nameImage calls close from OnKill
            // instead of advancing.
            if (currentSentence.FollowSentence == null)
            {
                nameImage.DOColor(new Color(1, 1, 1, 0), 0).OnKill(close);
                return;
            }
            currentSentence = currentSentence.FollowSentence;
            showTalkText();
        }
        else if (t == passBtn)
        {
            clickPass = true;
            passBtn.gameObject.SetActive(false);
            // showTalkText has already viewed and recorded the shown sentence, so skipping starts
            // after it. Each later sentence is marked viewed and, for proof talks, recorded; then
            // the panel closes as at a talk's end.
            currentSentence = currentSentence.FollowSentence;

            if (currentSentence != null)
            {
                while (currentSentence.FollowSentence != null)
                {
                    currentSentence.View();
                    if (IsProofTalk)
                    {
                        ProofHistoryManager.Instance.AddSentence(currentSentence.ID);
                    }
                    currentSentence = currentSentence.FollowSentence;
                }
                currentSentence.View();
                if (IsProofTalk)
                {
                    ProofHistoryManager.Instance.AddSentence(currentSentence.ID);
                }
            }
            nameImage.DOColor(new Color(1, 1, 1, 0), 0).OnKill(close);
        }
        else if (t == quickOverTalkClick)
        {
            if (ter != null)
            {
                // Complete jumps to the full text and triggers OnComplete, which shows the next
                // button.
                ter.Complete();
            }
        }
    }


}
