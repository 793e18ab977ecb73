/*
 * Moves a book's first child down on each click through three states (0 at y 0, 1 at -90, 2 at
 * -180, then back to 0) and swaps which scene button can be opened to match. A click starts a
 * tween; when the tween ends, AfterMove records the swap in SQLManager, updates the live button if
 * this is the current level, advances State and reports to the BookClickController. The static
 * IsActing flag and the return button's raycast flag lock input while a move runs.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClickBookScript : MonoBehaviour, IPointerClickHandler {

    public int State;
    public GameObject ReturnButton;
    [SerializeField]
    int SenceIndex;
    [SerializeField]
    int LevelIndex;
    [SerializeField]
    int FullBookBtnIndex;
    [SerializeField]
    int TwoThridBookBtnIndex;
    [SerializeField]
    int OneThridBookBtnIndex;
    public BookClickController controller;
    /// <summary>
    /// Static, so one animating book blocks clicks on all books and the shelf's restart until its
    /// AfterMove runs.
    /// </summary>
    public static bool IsActing = false;

    void OnEnable()
    {
        ReturnButton.GetComponent<Image>().raycastTarget = true;
    }

    /// <summary>
    /// Snaps at once (duration 0) to the height for the state; a value outside 0–2 moves nothing
    /// but is still stored in State.
    /// </summary>
    public void SetState(int i) {
        switch(i) {
            case 0:
                transform.GetChild(0).DOLocalMoveY(0, 0);
                break;
            case 1:
                transform.GetChild(0).DOLocalMoveY(-90, 0);
                break;
            case 2:
                transform.GetChild(0).DOLocalMoveY(-180, 0);
                break;
        }
        State = i;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if(!IsActing)
        {
            IsActing = true;
            // Stops the return button from taking clicks mid-move; AfterMove turns it back on.
            ReturnButton.GetComponent<Image>().raycastTarget = false;
            switch (State)
            {
                case 0:
                    // OnKill fires when the tween finishes and is removed, and also if it is
                    // killed early, so AfterMove runs in both cases.
                    transform.GetChild(0).DOLocalMoveY(-90, 0.5f).SetEase(Ease.Linear).OnKill(() => AfterMove());
                    break;
                case 1:
                    transform.GetChild(0).DOLocalMoveY(-180, 0.5f).SetEase(Ease.Linear).OnKill(() => AfterMove());
                    break;
                case 2:
                    transform.GetChild(0).DOLocalMoveY(-0,0.8f).SetEase(Ease.Linear).OnKill(() => AfterMove());
                    break;
            }
        }
        
    }

    public void Restart()
    {
        // Only a lowered book needs resetting: it snaps up and its current button (two-thirds for
        // state 1, one-third for state 2) is swapped back for the full-book button. The controller
        // is not told, since it clears its own lists.
        if(!IsActing && State != 0)
        {
            transform.GetChild(0).DOLocalMoveY(0, 0);
            var removeIndex = -1;
            if (State == 1)
                removeIndex = TwoThridBookBtnIndex;
            else if (State == 2)
                removeIndex = OneThridBookBtnIndex;
            var addIndex = FullBookBtnIndex;
            SQLManager.GetInstance().addDontCanOpenName(removeIndex + string.Empty, SenceIndex, LevelIndex);
            GameObject slevel = gameSceneManager.instance.FindGlobalOBJ("scene" + SenceIndex);
            if (slevel != null)
            {
                // The live button in the scene object is changed only when this book's level is
                // the current one; other levels use the stored open lists.
                if (LevelIndex == GameManager.GetInstance().GetCurLevel())
                {
                    slevel.GetComponent<scenePanel_common>().root.
                        Find("btn_" + removeIndex).gameObject.SetActive(false);
                }
            }
            SQLManager.GetInstance().addCanOpenName(addIndex + string.Empty, SenceIndex, LevelIndex);
            slevel = gameSceneManager.instance.FindGlobalOBJ("scene" + SenceIndex);
            if (slevel != null)
            {
                if (LevelIndex == GameManager.GetInstance().GetCurLevel())
                {
                    slevel.GetComponent<scenePanel_common>().root.
                        Find("btn_" + addIndex).gameObject.SetActive(true);
                }
            }
            State = 0;
        }
    }

    void AfterMove()
    {
        // Each state names the button that was showing and the one replacing it: 0 full to
        // two-thirds, 1 two-thirds to one-third, 2 one-third to full.
        var removeIndex = -1;
        var addIndex = -1;
        switch (State)
        {
            case 0:
                removeIndex = FullBookBtnIndex;
                addIndex = TwoThridBookBtnIndex;
                break;
            case 1:
                removeIndex = TwoThridBookBtnIndex;
                addIndex = OneThridBookBtnIndex;
                break;
            case 2:
                removeIndex = OneThridBookBtnIndex;
                addIndex = FullBookBtnIndex;
                break;
        }
        SQLManager.GetInstance().addDontCanOpenName(removeIndex + string.Empty, SenceIndex, LevelIndex);
        GameObject slevel = gameSceneManager.instance.FindGlobalOBJ("scene" + SenceIndex);
        if (slevel != null)
        {
            if (LevelIndex == GameManager.GetInstance().GetCurLevel())
            {
                slevel.GetComponent<scenePanel_common>().root.
                    Find("btn_" + removeIndex).gameObject.SetActive(false);
            }
        }
        SQLManager.GetInstance().addCanOpenName(addIndex + string.Empty, SenceIndex, LevelIndex);
        slevel = gameSceneManager.instance.FindGlobalOBJ("scene" + SenceIndex);
        if (slevel != null)
        {
            if (LevelIndex == GameManager.GetInstance().GetCurLevel())
            {
                slevel.GetComponent<scenePanel_common>().root.
                    Find("btn_" + addIndex).gameObject.SetActive(true);
            }
        }
        // State advances only after the swap, because the switch above reads the old state; 2
        // wraps to 0.
        State++;
        if(State == 3)
        {
            State = 0;
        }
        // Reports after State is updated, so the controller stores the new state for this sibling
        // index.
        controller.BookClick(transform.GetSiblingIndex(), State);
        // The lock is released last, so a click that completes the answer is handled while every
        // book is still blocked.
        IsActing = false;
        ReturnButton.GetComponent<Image>().raycastTarget = true;
    }
}
