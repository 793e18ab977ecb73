/*
 * Shows a choice of up to four options in four fixed slots. showTalk looks up the selection by id,
 * binds the slots once, places the box beside an optional portrait and fills the slots, greying
 * options already picked. A press reads the clicked slot's text, records that option's position in
 * the list, lets the selection return a follow-up talk to show, and closes. close hands the
 * recorded index to the optional callback before destroying the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class readSeleInfoPanel : MonoBehaviour
{
    public delegate void seleOverCallback(int index);       //选项对话回调
    Transform talk;
    Image talkImage;
    Transform seleA;
    Transform seleB;
    Transform seleC;
    Transform seleD;

    Text talkText_A;
    Text talkText_B;
    Text talkText_C;
    Text talkText_D;                                                  //UI文本
    Text nextText;
    Text passText;
    Text pbaiText;
    public static readSeleInfoPanel instance;                //自身实例
    int taskIndex;
    bool isAvatarTalk = false;
    bool isOtherTalk = false;

    seleOverCallback callB;
    bool isinit;
    /// <summary>
    /// Set from the option text with IndexOf, so two options with the same text both report the
    /// first one's index.
    /// </summary>
    public int SeleIndex;
    private SelectionManager.Selection currentSelection;
    private void Awake()
    {
        init();
    }
    //初始化控件
    void init()
    {
        if (isinit == true) return;
        isinit = true;
        instance = this;
        talk = transform.Find("info");
        talkImage = transform.Find("info").gameObject.GetComponent<Image>();
        seleA = talk.Find("1");
        seleB = talk.Find("2");
        seleC = talk.Find("3");
        seleD = talk.Find("4");
        talkText_A = seleA.Find("Text").gameObject.GetComponent<Text>();
        talkText_B = seleB.Find("Text").gameObject.GetComponent<Text>();
        talkText_C = seleC.Find("Text").gameObject.GetComponent<Text>();
        talkText_D = seleD.Find("Text").gameObject.GetComponent<Text>();

        // Each slot's press goes to SeleClick with that slot's own transform.
        NewEventInterface.AddOnEvent(seleA, SeleClick);
        NewEventInterface.AddOnEvent(seleB, SeleClick);
        NewEventInterface.AddOnEvent(seleC, SeleClick);
        NewEventInterface.AddOnEvent(seleD, SeleClick);
    }

    void SeleClick(Transform tr)
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        // The option is found by its displayed text, not by slot, so the slot layout does not
        // change the reported index.
        showSele(tr.Find("Text").gameObject.GetComponent<Text>().text);
    }

    void showSele(string text)
    {
        SeleIndex = currentSelection.SelectionTextList.IndexOf(text);
        TalkManager.Talk talk = currentSelection.AfterSelectionAndGetTalk(text);
        if (talk != null)
        {
            // The follow-up talk is requested before close, so the callback runs after the new
            // talk has started.
            GameManager.GetInstance().showTalk(talk.ID, null, "Canvas_talk/Root", false);
        }
        close();
    }
    //显示对话并执行相应的回调函数
    public void showTalk(string id, seleOverCallback CB = null)
    {
        // The lookup happens before init; an unknown id destroys the panel without calling any
        // callback.
        currentSelection = SelectionManager.Instance.GetSelection(id);
        if (currentSelection == null)
        {
            Destroy(gameObject);
            return;
        }
        callB = CB;
        init();
        showSeleData();
    }

    //显示头像框
    void showSeleData()
    {
        if (currentSelection.ShowingCharacter == null)
        {
            // Without a portrait the box sits at x 0; with one, the portrait goes to x -333 under
            // OtherTalkRoot and the box moves to x 200.
            talk.localPosition = new Vector3(0, 30);
        }
        else
        {
        GameObject portrait = GameObject.Instantiate(Resources.Load<GameObject>("avatar/" + currentSelection.ShowingCharacter.ID), transform.Find("OtherTalkRoot"));
            portrait.transform.localPosition = new Vector3(-333, 0f, 0f);
            talk.localPosition = new Vector3(200, 30);
        }

        List<string> list = currentSelection.SelectionTextList;

        if (currentSelection.SelectionTextList.Count > 0)
        {
            // Slots fill from the middle outward: one option uses slot 2, two use 2 and 3, three
            // use 1 to 3, four or more use all four, and options past the fourth are not shown.
            if (list.Count == 1)
            {
                //显示2，3,4处理选项没有显示的情况
                talkText_B.text = list[0];
                if (currentSelection.IsSelected(list[0]))
                {
                    // A picked option stays clickable; only its colour changes.
                    talkText_B.color = Color.gray;
                }
                //选项C,D不显示
                seleD.gameObject.SetActive(false);
                seleC.gameObject.SetActive(false);
                //隐藏选项A
                seleA.gameObject.SetActive(false);
            }
            else if (list.Count == 2)
            {
                //显示2，3,4处理选项没有显示的情况
                talkText_B.text = list[0];
                if (currentSelection.IsSelected(list[0]))
                {
                    talkText_B.color = Color.gray;
                }
                talkText_C.text = list[1];
                if (currentSelection.IsSelected(list[1]))
                {
                    talkText_C.color = Color.gray;
                }
                //选项A,D不显示
                seleA.gameObject.SetActive(false);
                seleD.gameObject.SetActive(false);
            }
            else if (list.Count == 3)
            {
                //显示2，3,4处理选项没有显示的情况
                talkText_A.text = list[0];
                if (currentSelection.IsSelected(list[0]))
                {
                    talkText_A.color = Color.gray;
                }
                talkText_B.text = list[1];
                if (currentSelection.IsSelected(list[1]))
                {
                    talkText_B.color = Color.gray;
                }
                talkText_C.text = list[2];
                if (currentSelection.IsSelected(list[2]))
                {
                    talkText_C.color = Color.gray;
                }
                //选项D不显示
                seleD.gameObject.SetActive(false);
            }
            else
            {
                talkText_A.text = list[0];
                if (currentSelection.IsSelected(list[0]))
                {
                    talkText_A.color = Color.gray;
                }
                talkText_B.text = list[1];
                if (currentSelection.IsSelected(list[1]))
                {
                    talkText_B.color = Color.gray;
                }
                talkText_C.text = list[2];
                if (currentSelection.IsSelected(list[2]))
                {
                    talkText_C.color = Color.gray;
                }
                talkText_D.text = list[3];
                if (currentSelection.IsSelected(list[3]))
                {
                    talkText_D.color = Color.gray;
                }
            }
        }
        else
        {
            // An empty list closes at once, so the callback gets SeleIndex as it stood, 0 unless
            // set beforehand.
            close();
        }
    }

    //关闭
    public void close()
    {
        // SeleIndex is the picked option's place in the selection's option list.
        if (callB != null)
            callB(SeleIndex);
        Destroy(gameObject);
    }
}
