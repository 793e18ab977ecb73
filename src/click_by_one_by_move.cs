/*
 * Runs an ordered-press puzzle like click_by_one_by, but every press also hops the pressed object,
 * and only objects named "0" to "9" are checked against Answerstr. Unlike the two sibling classes,
 * OnEnable here does not call base.OnEnable; it only resets progress until the puzzle is solved.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class click_by_one_by_move : baseGuizi
{

    public string Answerstr;
    private string nextNumb;

    private int index;
    private string[] st;

    private bool isOver = false;
    // Use this for initialization
    void Start()
    {
        if (Answerstr != string.Empty)
        {
            st = Answerstr.Split(',');
            index = 0;
        }
    }

    void init()
    {
        index = 0;
    }
    private void OnEnable()
    {
        if (isOver)
        {
            return;
        }
        init();
    }

    #region move
    public void Click1(GameObject go)
    {
        if (isOver)
        {
            return;
        }

        // Moves the object to local y 98 in 0.2 s; OnKill fires when that tween ends, since
        // DOTween kills finished tweens by default, and sends the object back to y -21 in another
        // 0.2 s.
        go.transform.DOLocalMoveY(98, 0.2f).OnKill(() =>
        {
            go.transform.DOLocalMoveY(-21, 0.2f);
        });
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        // Every branch runs the same check-then-reset; a name outside 0 to 9 gets the hop and the
        // sound but neither advances nor resets progress.
        if (go.name == "1")
        {
            if (check(go.name))
            {
                return;
            }
            init();
        }
        else if (go.name == "2")
        {
            if (check(go.name))
            {
                return;
            }
            init();
        }
        else if (go.name == "3")
        {
            if (check(go.name))
            {
                return;
            }
            init();
        }
        else if (go.name == "4")
        {
            if (check(go.name))
            {
                return;
            }
            init();
        }
        else if (go.name == "5")
        {
            if (check(go.name))
            {
                return;
            }
            init();
        }
        else if (go.name == "6")
        {
            if (check(go.name))
            {
                return;
            }
            init();
        }
        else if (go.name == "7")
        {
            if (check(go.name))
            {
                return;
            }
            init();
        }
        else if (go.name == "8")
        {
            if (check(go.name))
            {
                return;
            }
            init();
        }
        else if (go.name == "9")
        {
            if (check(go.name))
            {
                return;
            }
            init();
        }
        else if (go.name == "0")
        {
            if (check(go.name))
            {
                return;
            }
            init();
        }
    } 
    #endregion
    bool check(string numb)
    {
        if (int.Parse(st[index]) == int.Parse(numb))
        {
            // On the last match GetCanOp decides whether the puzzle finishes; either way false is
            // returned, so Click1 calls init and index goes back to 0.
            if (index == st.Length - 1)
            {
                print(11);
                if (this.GetCanOp())
                {
                    onOpen();
                    isOver = true;
                }
                return false;
            }
            index++;
            return true;
        }

        return false;
    }

}
