/*
 * Runs the same ordered-press check as click_by_one_by, and lights a marker, each button's first
 * child, on every correct press. A wrong press, a re-enable before completion and the final press
 * all clear every marker through init.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class click_by_one_by1 : baseGuizi
{


    public string Answerstr;
    private string nextNumb;

    private int index;
    private string[] st;
    /// <summary>
    /// Every entry needs at least one child, because init hides child 0 of each.
    /// </summary>
    public GameObject[] btns;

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
        for (var i = 0; i < btns.Length; i++)
        {
            btns[i].transform.GetChild(0).gameObject.SetActive(false);
        }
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

    #region move
    public void Click1(GameObject go)
    {
        if (isOver)
        {
            return;
        }

   
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");

        if (check(go.name))
        {
            go.transform.GetChild(0).gameObject.SetActive(true);
            return;
        }

        init();

    } 
    #endregion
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
                // Returning false on the last match sends Click1 into init, which clears all
                // markers and index; onOpen runs only if GetCanOp allowed it, and otherwise the
                // sequence starts over.
                return false;
            }
            index++;
            return true;
        }

        return false;
    }

}
