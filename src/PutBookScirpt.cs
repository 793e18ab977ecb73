/*
 * Handles clicks on one book slot. An empty slot takes the selected item if it is one of the five
 * book items, and an occupied slot gives its book back to the inventory. Both paths animate,
 * update the saved openable-button list and the matching scene button, then report the new State
 * to the parent PutBookController. A static IsActing lock and the return button's raycastTarget
 * keep other slots and the return button from reacting until the animation ends.
 */
using DG.Tweening;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PutBookScirpt: MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// 0 for an empty slot, otherwise 1 to 5 for the book held; BookSprite is indexed with State -
    /// 1.
    /// </summary>
    public int State;

    private PutBookController controller;

    /// <summary>
    /// Static, so a single lock covers every slot at once.
    /// </summary>
    public static bool IsActing;

    public GameObject ReturnButton;

    /// <summary>
    /// Base of the button key BookBtnStartIndex + State - 1: a start of 10 with State 3 gives "12"
    /// and "btn_12".
    /// </summary>
    public int BookBtnStartIndex;

    public Sprite[] BookSprite;

    void Start()
    {
        ReturnButton.GetComponent<Image>().raycastTarget = true;
    }

    public void SetState(int i)
    {
        State = i;
        if (State == 0)
        {
            GetComponent<Image>().DOFade(0, 0);
        }
        else
        {
            GetComponent<Image>().sprite = BookSprite[State - 1];
            GetComponent<Image>().DOFade(1, 0);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!IsActing)
        {
            IsActing = true;

            ReturnButton.GetComponent<Image>().raycastTarget = false;

            GameObject go = gameSceneManager.instance.GetSelectOBJ();
            if (go != null)
            {
                if (State == 0)
                {
                    if (go.name == "g3_s3_书1")
                    {
                        State = 1;
                        SetBook(go.name);
                        return;
                    }
                    else if (go.name == "g3_s3_书2")
                    {
                        State = 2;
                        SetBook(go.name);
                        return;
                    }
                    else if (go.name == "g3_s3_书3")
                    {
                        State = 3;
                        SetBook(go.name);
                        return;
                    }
                    else if (go.name == "g3_s3_书4")
                    {
                        State = 4;
                        SetBook(go.name);
                        return;
                    }
                    else if (go.name == "g3_s3_书5")
                    {
                        State = 5;
                        SetBook(go.name);
                        return;
                    }
                }

            }
            // An occupied slot gives back its book whatever is selected; an empty slot without a
            // matching item just releases both locks.
            if (State != 0)
            {
                GetBook();
            }
            else
            {

                IsActing = false;
                ReturnButton.GetComponent<Image>().raycastTarget = true;
            }
        }
    }

    async private void SetBook(string s)
    {
        gameSceneManager.instance.useItem(s, true);

        SQLManager.GetInstance().addCanOpenName(BookBtnStartIndex + State - 1 + "", 3, 3);

        GameObject panelObj = gameSceneManager.instance.FindGlobalOBJ("scene" + 3);
        if (panelObj != null)
        {
            if (GameManager.GetInstance().GetCurLevel() == 3)
            {
                panelObj.GetComponent<scenePanel_common>().root.Find("btn_" + (BookBtnStartIndex + State - 1)).gameObject.SetActive(true);
            }
        }

        {

            GetComponent<Image>().sprite = BookSprite[State - 1];

            // The slot drops 80 units instantly, fades in over 0.25 s, then rises back over 0.75
            // s. The delays match the tweens, so the report comes after the motion.
            transform.DOLocalMoveY(transform.localPosition.y - 80, 0);
            GetComponent<Image>().DOFade(1, 0.25f);
            await Task.Delay(250);

            transform.DOLocalMoveY(transform.localPosition.y + 80, 0.75f);
            await Task.Delay(750);



            if (controller == null)
            {
                controller = transform.parent.GetComponent<PutBookController>();
            }
            controller.PutBookStateChange(this);

            IsActing = false;

            ReturnButton.GetComponent<Image>().raycastTarget = true;
        }
    }

    async private void GetBook()
    {
        // Rebuilds the item name from State, the reverse of the mapping in OnPointerClick.
        string name = "g3_s3_书" + State;
        gameSceneManager.instance.getItem(transform, name, 1);

        GetComponent<Image>().DOFade(0, 0);

        await Task.Delay(550);

        SQLManager.GetInstance().addDontCanOpenName(BookBtnStartIndex + State - 1 + "", 3, 3);
        GameObject panelObj = gameSceneManager.instance.FindGlobalOBJ("scene" + 3);
        if (panelObj != null)
        {
            if (GameManager.GetInstance().GetCurLevel() == 3)
            {
                panelObj.GetComponent<scenePanel_common>().root.Find("btn_" + (BookBtnStartIndex + State - 1)).gameObject.SetActive(false);
            }
        }

        // Cleared before reporting so the controller saves this slot as empty.
        State = 0;

        if (controller == null)
        {
            controller = transform.parent.GetComponent<PutBookController>();
        }
        controller.PutBookStateChange(this);

        IsActing = false;

        ReturnButton.GetComponent<Image>().raycastTarget = true;
    }
}
