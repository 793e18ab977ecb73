/*
 * A dial with two buttons: the button named "1" turns the item 30 degrees one way and any other
 * button turns it back, while each press is matched against the next entry of the comma-separated
 * Answerstr. A wrong press restarts the sequence from its first entry; finishing it opens once if
 * GetCanOp allows.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class click_by_one_by_s11_9 : baseGuizi
{

    public string Answerstr;
    string nextNumb;
    int index = 0;
    string[] st;
    bool isOver;
    int startR;//角度
    Transform item;
    // Use this for initialization
    void Start()
    {
        if (Answerstr != string.Empty)
        {
            st = Answerstr.Split(',');
            index = 0;
        }
        item=transform.Find("item");
    }

    void init()
    {
        index = 0;
    }
    void OnEnable()
    {
        base.OnEnable();
        if (isOver)
            return;
        else
            init();
    }

    public void Click1(GameObject go)
    {
        if (isOver)
            return;
        
        if (go.name == "1")
        {
            startR = startR + 1;
        }
        else
        {
            startR = startR - 1;
        }
        item.localRotation = Quaternion.Euler(0, 0, startR*30);
        // The reset comes after the rotation is applied: startR 12 sets 360 degrees, the same pose
        // as 0, and then startR returns to 0.
        if (startR * 30 >= 360 || startR * 30 <= -360)
        {
            startR = 0;
        }

        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        if (check(go.name))
        {
            return;
        }
        else
        {
            init();
        }
    }

    /// <summary>
    /// Returning false makes Click1 reset index, both after a mismatch and after the final step;
    /// button names and Answerstr entries must parse as integers.
    /// </summary>
    bool check(string numb)
    {
        if (int.Parse(st[index]) == int.Parse(numb))
        {
            if (index == st.Length - 1)
            {
                print(11);
                Debug.Log(GetCanOp());
                if (GetCanOp())
                {
                    onOpen();
                    isOver = true;
                }
                return false;
            }
            else
            {
                index++;
                return true;
            }
        }
        else
        {
            return false;
        }
    }
}
