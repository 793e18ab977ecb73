/*
 * Checks that buttons are pressed in the order listed in Answerstr, a comma-separated list of
 * numbers compared as integers with each pressed object's name. A correct press advances index and
 * a wrong one restarts from the first entry. Completing the list calls onOpen and locks the
 * puzzle, but only when GetCanOp allows.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class click_by_one_by : baseGuizi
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
        base.OnEnable();
        if (isOver)
        {
            return;
        }
        init();
    }

    public void Click1(GameObject go)
    {
        if (isOver)
        {
            return;
        }

        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        if (check(go.name))
        {
            return;
        }
 
        init();
    }

    /// <summary>
    /// Example with "3,1,4": pressing 3 then 1 moves index to 2, and 4 completes the list. The last
    /// match returns false, so Click1 resets index, and if GetCanOp was false the whole sequence
    /// must be entered again.
    /// </summary>
    bool check(string numb)
    {
        if (int.Parse(st[index]) == int.Parse(numb))
        {
            if (index == st.Length - 1)
            {
                print(11);
                Debug.Log(this.GetCanOp());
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
