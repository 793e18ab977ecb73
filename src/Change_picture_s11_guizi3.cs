/*
 * Runs a rotating-picture lock made of several tiles, each a button whose children named "1" up to
 * the child count are its pictures. lockList holds each tile's current picture number, copied from
 * start. A press advances the pressed tile and its linked tile, and after the linked change the
 * whole lockList is compared with ans. On a full match, and only if GetCanOp allows, the lock
 * opens and later changes stop showing. Re-enabling an unopened lock resets it to start.
 */
using UnityEngine;

public class Change_picture_s11_guizi3 : baseGuizi
{
    public Transform[] item_btn;
    /// <summary>
    /// Picture count, read from the first tile only, so every tile needs the same number of
    /// children.
    /// </summary>
    int MAXImage;
    public int[] start;
    public int[] ans;

    bool isOpen;
    bool isInit;

    int[] lockList;
    // Use this for initialization
    void Start()
    {
        lockList = new int[start.Length];
        for (int i = 0; i < start.Length; i++)
        {
            lockList[i] = start[i];
        }
        MAXImage = item_btn[0].childCount;
        init();

        isInit = true;
    }
    void OnEnable()
    {
        base.OnEnable();
        // OnEnable also runs before Start on the first enable; isInit limits the reset to later
        // enables, once lockList exists.
        if (isInit && !isOpen)
        {
            for (int i = 0; i < start.Length; i++)
            {
                lockList[i] = start[i];
            }
            init();
        }
        showPassBtn();
    }
    void init()
    {
        for (int i = 0; i < item_btn.Length; i++)
        {
            // init runs again on each re-enable; AddOnEvent replaces the earlier binding, so a
            // press still calls Click1 once.
            NewEventInterface.AddOnEvent(item_btn[i], Click1);
            changePassWord(item_btn[i].gameObject, lockList[i], true);
        }
    }

    public void Click1(Transform tr)
    {
        GameObject go = tr.gameObject;
        for (int i = 0; i < item_btn.Length; i++)
        {
            if (tr == item_btn[i])
            {
                // Links: 0 moves 2, 1 moves 3, 2 moves 1, 3 moves 0. The answer is checked once
                // the linked tile has changed too.
                change(i, false);
                if (i == 0)
                {
                    change(2);
                }
                else if (i == 1)
                {
                    change(3);
                }
                else if (i == 2)
                {
                    change(1);
                }
                else if (i == 3)
                {
                    change(0);
                }
            }
        }
    }

    void change(int i, bool check = true)
    {
        lockList[i]++;
        // Wraps past the last picture: with MAXImage 4, value 4 becomes 5 and then 1.
        if (lockList[i] == MAXImage + 1)
        {
            lockList[i] = 1;
        }
        changePassWord(item_btn[i].gameObject, lockList[i], false, check);
    }

    void changePassWord(GameObject go, int numb, bool init = false, bool check = true)
    {
        // Once open, pictures stop changing on screen, though change still moves lockList.
        if (isOpen) return;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            go.transform.GetChild(i).gameObject.SetActive(false);
        }
        // Init mode tolerates a missing child and plays no sound, so a start value of 0 just hides
        // every picture of that tile.
        if (init)
        {
            if (go.transform.Find("" + numb))
                go.transform.Find("" + numb).gameObject.SetActive(true);
            return;
        }
        go.transform.Find("" + numb).gameObject.SetActive(true);
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        if (!check) return;
        // ans must be at least as long as lockList and is read in the same tile order.
        for (int i = 0; i < lockList.Length; i++)
        {
            if (lockList[i] != ans[i])
            {
                return;
            }
        }
        success();
    }

    void success()
    {
        if (GetCanOp())
        {
            onOpen();
            isOpen = true;
        }
    }
}
