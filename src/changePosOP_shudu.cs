/*
 * Runs a 4×4 number-swap puzzle in which the list numb holds the value shown on each of the
 * buttons named "1" to "16", with the button name minus one as the list index. Start shuffles the
 * values, binds Click to each button it finds and draws every button. Click works in two steps:
 * the first press outlines a button, and a press on another button swaps the two values, redraws
 * both and calls check. check lays the list out row by row and calls onOpen, when GetCanOp allows,
 * once every row and every column sums to ansNumb.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class changePosOP_shudu : baseGuizi
{

    Transform click_btn;
    /// <summary>
    /// Holds one outline child per button, matched by the button's name; every redraw through
    /// initBtnNumb hides all of them.
    /// </summary>
    Transform SeleTransform;
    Transform btnRoot;
    bool isOver = false;
    Transform btn1, btn2, btn3, btn4, btn5,btn6,btn7,btn8;
    Transform btn9, btn10, btn11, btn12, btn13, btn14, btn15,btn16;
    /// <summary>
    /// The first button of a pending swap, or null while nothing is selected.
    /// </summary>
    public GameObject seleOBJ;
    /// <summary>
    /// Current value per button, indexed by button name minus 1; Start shuffles it, so the
    /// inspector order only gives the starting set of values.
    /// </summary>
    public List<int> numb=new List<int>();
    /// <summary>
    /// Target sum that each of the four rows and each of the four columns must reach.
    /// </summary>
    public int ansNumb;
    System.Collections.ArrayList numbAns = new System.Collections.ArrayList();

    /// <summary>
    /// Shuffles in place and returns the same list instance: for each position i it swaps with a
    /// random index from 0 to Count-2, because System.Random.Next excludes its upper bound.
    /// </summary>
    private List<int> ListRandom(List<int> myList)
    {
        System.Random rand = new System.Random();
        List<int> newList = new List<int>();
        int index = 0;
        int temp = 0;
        for (int i = 0; i < myList.Count; i++)
        {
            index = rand.Next(0, myList.Count - 1);
            if (index != i)
            {
                temp = myList[i];
                myList[i] = myList[index];
                myList[index] = temp;
            }
        }
        return myList;
    }
    // Use this for initialization
    void Start()
    {
        for (var i = 0; i < numb.Count; i++)
        {
            // Keeps a copy of the inspector values in their original order before numb is
            // reordered below.
            numbAns.Add(numb[i]);
        }
        numb = ListRandom(numb);
        btnRoot = transform.Find("btn");
        SeleTransform = transform.Find("seleRoot");
        btn1 = btnRoot.Find("1");
        btn2 = btnRoot.Find("2");
        btn3 = btnRoot.Find("3");
        btn4 = btnRoot.Find("4");
        btn5 = btnRoot.Find("5");
        btn6 = btnRoot.Find("6");
        btn7 = btnRoot.Find("7");
        btn8 = btnRoot.Find("8");
        btn9 = btnRoot.Find("9");
        btn10 = btnRoot.Find("10");
        btn11 = btnRoot.Find("11");
        btn12 = btnRoot.Find("12");
        btn13 = btnRoot.Find("13");
        btn14 = btnRoot.Find("14");
        btn15 = btnRoot.Find("15");
        btn16 = btnRoot.Find("16");

        //绑定事件
        if (btn1)
        {
            NewEventInterface.AddOnEvent(btn1, Click);
        }
        if (btn2)
        {
            NewEventInterface.AddOnEvent(btn2, Click);
        }
        if (btn3)
        {
            NewEventInterface.AddOnEvent(btn3, Click);
        }
        if (btn4)
        {
            NewEventInterface.AddOnEvent(btn4, Click);
        }
        if (btn5)
        {
            NewEventInterface.AddOnEvent(btn5, Click);
        }
        if (btn6)
        {
            NewEventInterface.AddOnEvent(btn6, Click);
        }
        if (btn7)
        {
            NewEventInterface.AddOnEvent(btn7, Click);
        }
        if (btn8)
        {
            NewEventInterface.AddOnEvent(btn8, Click);
        }
        if (btn9)
        {
            NewEventInterface.AddOnEvent(btn9, Click);
        }
        if (btn10)
        {
            NewEventInterface.AddOnEvent(btn10, Click);
        }
        if (btn11)
        {
            NewEventInterface.AddOnEvent(btn11, Click);
        }
        if (btn12)
        {
            NewEventInterface.AddOnEvent(btn12, Click);
        }
        if (btn13)
        {
            NewEventInterface.AddOnEvent(btn13, Click);
        }
        if (btn14)
        {
            NewEventInterface.AddOnEvent(btn14, Click);
        }
        if (btn15)
        {
            NewEventInterface.AddOnEvent(btn15, Click);
        }
        if (btn16)
        {
            NewEventInterface.AddOnEvent(btn16, Click);
        }
        // Draws buttons by sibling order, while the value used comes from each button's name, so
        // btn needs at least numb.Count children.
        for (int i = 0; i < numb.Count; i++)
        {
            initBtnNumb(btnRoot.GetChild(i).gameObject);
        }
    }

    void OpenBox()
    {
        // SendMessage with default options expects a receiver for open on the grandparent, so this
        // object must sit two levels below one.
        transform.parent.parent.SendMessage("open");
    }
    public void Click(Transform tr)
    {
        GameObject go = tr.gameObject;

        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");

        // Pressing the already selected button again cancels the selection.
        if (seleOBJ == go)
        {
            seleOBJ = null;
            hideOutLine(go);
            return;
        }

        if (seleOBJ == null)
        {
            seleOBJ = go;
            showOutLin(go);
            return;
        }


        // Example: with button "3" holding 7 selected and "10" holding 2 pressed, numb[2] becomes
        // 2 and numb[9] becomes 7.
        int switch1= GetNumb(int.Parse(seleOBJ.name));
        int switch2 = GetNumb(int.Parse(go.name));

        SetNumb(seleOBJ,switch2);
        SetNumb(go, switch1);

        // Each redraw hides every outline, so the first button's outline disappears here as well.
        initBtnNumb(go);
        initBtnNumb(seleOBJ);
        seleOBJ = null;
        check();

    }
    void SetNumb(GameObject go, int nmb)
    {
        numb[int.Parse(go.name) - 1] = nmb;
    }
    int GetNumb(int n)
    {
        return numb[n - 1];
    }



    void check()
    {
        int cc = 0;
        // Rebuilds the grid row by row: cc moves to the next row when i reaches 4, 8 and 12, so i
        // = 5 lands at row 1, column 1. numb may hold at most 16 values or nums is indexed past
        // its bounds.
        int[,] nums = new int[4, 4];

        for (int i = 0; i < numb.Count; i++)
        {
            if (i >= (cc + 1) * 4)
            {
                cc++;
            }
            print(cc + "-" + i);
            nums[cc, (i % 4)] = numb[i];
        }

        // Each pass sums row i and column i together; the first mismatch ends the check, and
        // diagonals are never tested.
        for (int i = 0; i < nums.GetLength(0); i++)
        {
            int row = 0;
            int col = 0;
            for (int j = 0; j < nums.GetLength(1); j++)
            {
                row = row + nums[i, j];
                col = col + nums[j, i];
            }

            if (row != ansNumb || col != ansNumb)
            {
                return;
            }

        }

        if (this.GetCanOp())
        {
            onOpen();
        }

    }

    void hideOutLine(GameObject go)
    {
        SeleTransform.Find(go.name).gameObject.SetActive(false);
    }

    void showOutLin(GameObject go)
    {
        SeleTransform.Find(go.name).gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the child of the button named after its current value, so a value of 7 activates child
    /// "7", after init has hidden the button's other children and all outlines.
    /// </summary>
    void initBtnNumb(GameObject go)
    {
        if(go==null)
        {
            return;
        }
        init(go);
        go.transform.Find(numb[int.Parse(go.name)-1]+string.Empty).gameObject.SetActive(true);
    }

    /// <summary>
    /// Clears every value child of the given button and every outline under seleRoot, not only this
    /// button's outline.
    /// </summary>
    void init(GameObject go)
    {
        for (var i = 0; i < go.transform.childCount; i++)
        {
            go.transform.GetChild(i).gameObject.SetActive(false);
        }

        for (var i = 0; i < SeleTransform.childCount; i++)
        {
            SeleTransform.GetChild(i).gameObject.SetActive(false);
        }
    }


    // Update is called once per frame
    void Update()
    {
    }
}
