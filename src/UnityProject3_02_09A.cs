/*
 * Runs a path puzzle and several small level components. MieBaJiGuan keeps a grid of swappable
 * tiles; swapping two tiles calls GOGO, which restarts three MieBa movers with fresh trails. Each
 * mover travels right, turns on named tiles and, on reaching its own goal, lights a marker and
 * asks the puzzle to Check; once all three markers are on, the trail blinks and onOpen fires. The
 * other classes scroll a scene through MoveC to MoveSceneC by SendMessage, tween a camera, route
 * menu clicks to panels, set book flip times, follow a transform, and manage an item slot whose
 * placed state is saved through SQLManager.
 */
using 框架V2;
using DG.Tweening;
using LitJson;
using Newtonsoft.Json;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Moves along a grid: its physics velocity is re-applied every fixed step, and trigger tiles
/// change or stop its direction.
/// </summary>
public class MieBa : MonoBehaviour
{
    /// <summary>
    /// Unit direction of travel (right, up, down, left or zero); the turn tables below compare
    /// against these exact values.
    /// </summary>
    public Vector2 speed;

    private bool isLQ;
    private float time;
    /// <summary>
    /// Speed multiplier; the velocity is speed times sl, so with sl = 2 moving right gives (2, 0).
    /// </summary>
    public float sl = 1;

    private void Start()
    {
    }

    private void OnEnable()
    {
        speed = Vector2.right;
    }

    private void FixedUpdate()
    {
        // Written every fixed step, so a collision or other force cannot keep the body off its
        // path; setting speed to zero stops it on the next step.
        GetComponent<Rigidbody2D>().velocity = speed * sl;
        // isLQ is only ever set false in this code, so this countdown never starts.
        if (isLQ)
        {
            time -= Time.deltaTime;
            if (time <= 0)
            {
                isLQ = false;
                time = 0.1f;
            }
        }
    }

    public void Init()
    {
        speed = Vector2.right;
    }

    /// <summary>
    /// Tiles are told apart by GameObject name. Turning tiles also snap this object onto the tile's
    /// position, so every turn starts from the tile centre and the path stays on the grid. A
    /// direction a tile has no entry for stops the mover.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        // Tile "2" stops the mover in any direction.
        if (col.gameObject.name == "2")
        {
            speed = Vector2.zero;
            print(2);
        }
        else if (col.gameObject.name == "3")
        {
            // Tile "3" turns every direction: right to down, up to left, down to right, left to
            // up.
            if (speed == Vector2.right)
            {
                speed = Vector2.down;
                transform.position = col.gameObject.transform.position;
            }
            else if (speed == Vector2.up)
            {
                speed = Vector2.left;
                transform.position = col.gameObject.transform.position;
            }
            else if (speed == Vector2.down)
            {
                speed = Vector2.right;
                transform.position = col.gameObject.transform.position;
            }
            else if (speed == Vector2.left)
            {
                speed = Vector2.up;
                transform.position = col.gameObject.transform.position;
            }
            else
            {
                speed = Vector2.zero;
            }
        }
        else if (col.gameObject.name == "4")
        {
            // Tile "4" accepts only movement to the right (turns down) or up (turns left).
            if (speed == Vector2.right)
            {
                speed = Vector2.down;
                transform.position = col.gameObject.transform.position;
            }
            else if (speed == Vector2.up)
            {
                speed = Vector2.left;
                transform.position = col.gameObject.transform.position;
            }
            else
            {
                speed = Vector2.zero;
            }
        }
        else if (col.gameObject.name == "5")
        {
            // Tile "5": left turns down, up turns right.
            if (speed == Vector2.left)
            {
                speed = Vector2.down;
                transform.position = col.gameObject.transform.position;
            }
            else if (speed == Vector2.up)
            {
                speed = Vector2.right;
                transform.position = col.gameObject.transform.position;
            }
            else
            {
                speed = Vector2.zero;
            }
        }
        else if (col.gameObject.name == "6")
        {
            // Tile "6": down turns right, left turns up.
            if (speed == Vector2.down)
            {
                speed = Vector2.right;
                transform.position = col.gameObject.transform.position;
            }
            else if (speed == Vector2.left)
            {
                speed = Vector2.up;
                transform.position = col.gameObject.transform.position;
            }
            else
            {
                speed = Vector2.zero;
            }
        }
        else if (col.gameObject.name == "7")
        {
            // Tile "7": down turns left, right turns up.
            if (speed == Vector2.down)
            {
                speed = Vector2.left;
                transform.position = col.gameObject.transform.position;
            }
            else if (speed == Vector2.right)
            {
                speed = Vector2.up;
                transform.position = col.gameObject.transform.position;
            }
            else
            {
                speed = Vector2.zero;
            }
        }
        else if (col.gameObject.name == "11" && transform.name == "man1")
        {
            // A mover reaching its own goal ("man1" on "11", and so on) shows the goal's first
            // child and asks the puzzle two levels up to Check. These branches come before the
            // plain "11", "22" and "33" ones, so a mover on another mover's goal only stops.
            col.transform.GetChild(0).gameObject.SetActive(true);
            transform.parent.parent.GetComponent<MieBaJiGuan>().Check();
            speed = Vector2.zero;
        }
        else if (col.gameObject.name == "22" && transform.name == "man2")
        {
            col.transform.GetChild(0).gameObject.SetActive(true);
            transform.parent.parent.GetComponent<MieBaJiGuan>().Check();
            speed = Vector2.zero;
        }
        else if (col.gameObject.name == "33" && transform.name == "man3")
        {
            col.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            transform.parent.parent.GetComponent<MieBaJiGuan>().Check();
            speed = Vector2.zero;
        }
        else if (col.gameObject.name == "11")
        {
            // A goal that belongs to a different mover just stops it.
            speed = Vector2.zero;
        }
        else if (col.gameObject.name == "22")
        {
            speed = Vector2.zero;
        }
        else if (col.gameObject.name == "33")
        {
            speed = Vector2.zero;
        }
    }

    private void LQ()
    {
        isLQ = false;
    }
}

/// <summary>
/// Tile-swap puzzle: the player swaps tile variants between slots, and each swap restarts all three
/// movers so their new routes can be tested.
/// </summary>
public class MieBaJiGuan : baseGuizi
{
    /// <summary>
    /// Each slot has several children, one per tile variant; exactly one is meant to be active, and
    /// BntClick swaps which one.
    /// </summary>
    public Transform[] btns;

    public Transform selectBtn;

    public GameObject go1, go2, go3;

    public GameObject man1, man2, man3;

    /// <summary>
    /// Trail prefabs; GOGO puts a new copy of each under its mover as go1, go2 and go3.
    /// </summary>
    public GameObject tr1, tr2, tr3;

    public GameObject d1, d2, d3;

    public Transform showItem;
    /// <summary>
    /// Starting variant per slot, counted from 1 and matched to btns by index: a value of 3
    /// activates child 2. It needs at least as many entries as btns.
    /// </summary>
    public int[] Startindexs;

    private void OnEnable()
    {
        // The markers are cleared at once, while the layout and the restart wait 0.1 s.
        Invoke("Init", 0.1f);
        DInit();
    }

    private void Start()
    {
    }

    private void Init()
    {
        for (int i = 0; i < btns.Length; i++)
        {
            for (int j = 0; j < btns[i].childCount; j++)
            {
                btns[i].GetChild(j).gameObject.SetActive(false);
            }

            // Every variant is hidden first, so only the configured one stays active.
            btns[i].GetChild(Startindexs[i] - 1).gameObject.SetActive(true);
        }

        GOGO();
    }

    /// <summary>
    /// The first click selects a slot and shows the highlight; the second click swaps the active
    /// variants of the two slots and restarts the run.
    /// </summary>
    public void BntClick(int index)
    {
        if (selectBtn == null)
        {
            selectBtn = btns[index];
            showSele();
        }
        else
        {
            // If a slot has no active child, index 0 is used for it.
            int i = 0;
            int q = 0;
            for (int j = 0; j < selectBtn.childCount; j++)
            {
                if (selectBtn.GetChild(j).gameObject.activeSelf)
                {
                    i = j;
                    break;
                }
            }

            for (int j = 0; j < btns[index].childCount; j++)
            {
                if (btns[index].GetChild(j).gameObject.activeSelf)
                {
                    q = j;
                    break;
                }
            }

            // Swap example: the selected slot shows child 2 (i = 2) and the clicked slot shows
            // child 0 (q = 0); afterwards the selected slot shows child 0 and the clicked slot
            // child 2. Clicking the selected slot again leaves it unchanged but still restarts the
            // run.
            selectBtn.GetChild(i).gameObject.SetActive(false);
            selectBtn.GetChild(q).gameObject.SetActive(true);

            btns[index].GetChild(q).gameObject.SetActive(false);
            btns[index].GetChild(i).gameObject.SetActive(true);
            heidShow();
            // Clearing the selection makes the next click start a new pair.
            selectBtn = null;
            GOGO();
        }
    }

    private void showSele()
    {
        showItem.localPosition = selectBtn.localPosition;
        showItem.gameObject.SetActive(true);
    }

    private void heidShow()
    {
        showItem.gameObject.SetActive(false);
    }

    public void GOGO()
    {
        DInit();
        man1.GetComponent<Rigidbody2D>().simulated = true;
        man2.GetComponent<Rigidbody2D>().simulated = true;
        man3.GetComponent<Rigidbody2D>().simulated = true;
        // The old trail is destroyed and the mover is put back at its local origin. On the first
        // run no trail exists yet, so the movers keep their positions.
        if (go1)
        {
            Destroy(go1.gameObject);
            man1.transform.localPosition = Vector3.zero;
        }

        if (go2)
        {
            Destroy(go2.gameObject);
            man2.transform.localPosition = Vector3.zero;
        }

        if (go3)
        {
            Destroy(go3.gameObject);
            man3.transform.localPosition = Vector3.zero;
        }

        // The new trails are created after the reset, so they start at the origin.
        go1 = Instantiate(tr1, man1.transform);
        go2 = Instantiate(tr2, man2.transform);
        go3 = Instantiate(tr3, man3.transform);

        man1.GetComponent<MieBa>().Init();
        man2.GetComponent<MieBa>().Init();
        man3.GetComponent<MieBa>().Init();
    }

    public void Check()
    {
        // Only runs once all three markers are active; GetCanOp also has to allow the open.
        if (d1.activeSelf && d2.activeSelf && d3.activeSelf)
        {
            if (GetCanOp())
            {
                // Blinks the first trail between widths 0.05 and 0.15 in three 0.2 s steps. Each
                // DOScale to 1 sets the pace, and onOpen fires when the last step completes, about
                // 0.6 s after the check.
                go1.GetComponent<TrailRenderer>().startWidth = 0.05f;
                go1.GetComponent<TrailRenderer>().endWidth = 0.05f;
                go1.transform.DOScale(1, 0.2f).OnComplete(() =>
                {
                    go1.GetComponent<TrailRenderer>().startWidth = 0.15f;
                    go1.GetComponent<TrailRenderer>().endWidth = 0.15f;
                    go1.transform.DOScale(1, 0.2f).OnComplete(() =>
                    {
                        go1.GetComponent<TrailRenderer>().startWidth = 0.05f;
                        go1.GetComponent<TrailRenderer>().endWidth = 0.05f;
                        go1.transform.DOScale(1, 0.2f).OnComplete(() =>
                        {
                            go1.GetComponent<TrailRenderer>().startWidth = 0.15f;
                            go1.GetComponent<TrailRenderer>().endWidth = 0.15f;
                            onOpen();
                        });
                    });
                });
            }
        }
    }

    public void DInit()
    {
        d1.SetActive(false);
        d2.SetActive(false);
        d3.SetActive(false);
    }
}

/// <summary>
/// On enable, scrolls the global object named sceneName to xPos, and opens only if that object was
/// found.
/// </summary>
public class MoveC : baseGuizi
{
    public float xPos;
    public string sceneName;

    private void OnEnable()
    {
        GameObject go = gameSceneManager.instance.FindGlobalOBJ(sceneName);
        if (go != null)
        {
            // SendMessage calls MoveScene on the found object's components, such as MoveSceneC.
            go.SendMessage("MoveScene", xPos);
            if (GetCanOp())
            {
                onOpen();
            }
        }
    }
}

public class MoveSceneC : MonoBehaviour
{
    private Transform content;

    private void Start()
    {
        // MoveScene uses content, which is only looked up here in Start.
        content = transform.Find("View/Content");
    }

    public void MoveScene(float xpos)
    {
        // Slides the content to the given local x over 1 s.
        content.DOLocalMoveX(xpos, 1);
    }
}

public class MoveSceneCamera : baseGuizi
{
    public Transform startGo, endGo;
    public float time;

    private void OnEnable()
    {
        if (GetCanOp())
        {
            // onOpen runs in OnKill, which DOTween calls when it kills the tween, including when
            // the move completes and is auto-killed.
            startGo.DOMove(endGo.position, time).OnKill(() => onOpen());
        }
    }
}

public class OfficePanel : MonoBehaviour
{
    public Transform start_btn;
    public Transform redata_btn;
    public Transform chengjiu_btn;
    public Transform moGameBtn;
    public Transform infoBtn;
    public Transform voiedBtn;
    public Transform chenliepingBtn;

    private static Timer.TimerCallback kw;
    // Use this for initialization
    void Start()
    {
        // These three buttons go to Click with the GameObject that was clicked; the buttons below
        // use NewEventInterface and go to Click1 with their Transform.
        EventInterface.AddOnEvent(start_btn.gameObject, gameObject, "Click", "ButtononClick");
        EventInterface.AddOnEvent(redata_btn.gameObject, gameObject, "Click", "ButtononClick");
        EventInterface.AddOnEvent(chengjiu_btn.gameObject, gameObject, "Click", "ButtononClick");
        NewEventInterface.AddOnEvent(moGameBtn, Click1, "ButtononClick");

        NewEventInterface.AddOnEvent(infoBtn, Click1, "ButtononClick");
        NewEventInterface.AddOnEvent(voiedBtn, Click1, "ButtononClick");
        NewEventInterface.AddOnEvent(chenliepingBtn, Click1, "ButtononClick");
    }

    public void Click(GameObject go)
    {
        Transform tr = go.transform;
        if (tr == start_btn)
        {
            // A passed-game flag of 1 opens the isPassGame panel instead of starting.
            if (GameManager.GetInstance().GetIsPassOver() == 1)
            {
                PanelManager.GetInstance().LoadOther("Prefabs/public/isPassGame",
                    GameObject.Find("Canvas_ui/Root").transform);
            }
            else
            {
                start_btn.gameObject.SetActive(false);
                MenClick.instance.openMen();
                // The start button is hidden and the curtain opens, and the current level loads 2
                // s later.
                timerManager.GetInstance().addTimer(2, ((timerID, userData) =>
                {
                    GameManager.GetInstance().loadLevel(GameManager.GetInstance().GetCurLevel());
                }));
            }
        }
        else if (tr == redata_btn)
        {
            PanelManager.GetInstance().LoadOther("Prefabs/public/reData",
                    GameObject.Find("Canvas_ui/Root").transform);
        }
        else if (tr == chengjiu_btn)
        {
            PanelManager.GetInstance().LoadOther("Prefabs/public/ChengJiuShowPanel",
                    GameObject.Find("Canvas_ui/Root").transform);
        }
    }

    public void Click1(Transform tr)
    {
        if (tr == moGameBtn)
        {
            GameManager.GetInstance().moGame();
        }
        else if (tr == infoBtn)
        {
            PanelManager.GetInstance().LoadOther("Prefabs/public/aboutPanel", GameObject.Find("Canvas_ui/Root").transform);
        }
        else if (tr == voiedBtn)
        {
            PanelManager.GetInstance().LoadOther("Prefabs/public/voicePanel", GameObject.Find("Canvas_ui/Root").transform);

        }
        else if (tr == chenliepingBtn)
        {
            PanelManager.GetInstance().LoadOther("Prefabs/public/chenLiePingPanel", GameObject.Find("Canvas_ui/Root").transform);
        }
    }
}

public class PdBookPage : MonoBehaviour
{
    /// <summary>
    /// Turning right from paper 0 flips instantly; other papers use 0.5 s.
    /// </summary>
    public void BookClickR()
    {
        if (GetComponent<BookPro>().currentPaper == 0)
        {
            GetComponent<AutoFlip>().PageFlipTime = 0f;
        }
        else
        {
            GetComponent<AutoFlip>().PageFlipTime = 0.5f;
        }
    }

    public void BookClickL()
    {
        // Turning left from paper 1 or 2 flips instantly; other papers use 0.5 s.
        if (GetComponent<BookPro>().currentPaper == 2 || GetComponent<BookPro>().currentPaper == 1)
        {
            GetComponent<AutoFlip>().PageFlipTime = 0f;
        }
        else
        {
            GetComponent<AutoFlip>().PageFlipTime = 0.5f;
        }
    }
}

/// <summary>
/// Copies target's position and rotation every frame and every physics step, and sets its own x
/// scale to cancel scaleTarget's x scale.
/// </summary>
public class PosTarget : MonoBehaviour
{
    public Transform target;
    public Transform scaleTarget;


    private void Start()
    {
    }

    private void Update()
    {
        transform.position = target.position;
        transform.rotation = target.rotation;
        // Inverse scale: scaleTarget x = 0.5 gives 2. Any value below 0.01, including zero and
        // negatives, gives 100, which is 1 / 0.01.
        if (scaleTarget.localScale.x >= 0.01f)
        {
            transform.localScale = new Vector3(1 / scaleTarget.localScale.x, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(100, 1, 1);
        }
    }

    /// <summary>
    /// Repeats the Update logic so the follower also matches the target at physics steps.
    /// </summary>
    private void FixedUpdate()
    {
        transform.position = target.position;
        transform.rotation = target.rotation;
        if (scaleTarget.localScale.x >= 0.01f)
        {
            transform.localScale = new Vector3(1 / scaleTarget.localScale.x, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(100, 1, 1);

        }
    }
}

/// <summary>
/// Item slot: the player clicks with a selected inventory item, and if its name is listed in
/// useItems the matching image under itemRoot appears. The placed state is saved, and onOpen fires
/// once any item is in place.
/// </summary>
public class PutItemopMore : baseGuizi
{
    private Transform click_btn;
    private Transform itemRoot;

    public delegate void EventHandler();

    public event EventHandler cantOPEvent;

    [Header("使用道具的名字,只需使用其中之一")] public string[] useItems;
    [Header("使用道具后不销毁道具")] public bool 不销毁道具;

    private bool isOver;
    public bool putFlyAnim;
    public bool animPut;
    public GameObject noNothingToPutOBJ;

    [Header("如果是多次使用的道具，请设置这个值，和别的地方区分开")] public string putItem_itemKey;
    /// <summary>
    /// Holds the same names as useItems, for the Contains lookup in Click.
    /// </summary>
    private ArrayList useList = new ArrayList();
    public bool IsButtonClick;

    // Use this for initialization
    void Start()
    {
        // Needs children named "itemRoot" and "click"; itemRoot needs one child per name in
        // useItems.
        itemRoot = transform.Find("itemRoot");
        click_btn = transform.Find("click");
        if (IsButtonClick)
        {
            if (click_btn.GetComponent<Button>() == null)
            {
                click_btn.gameObject.AddComponent<Button>();
            }

            NewEventInterface.AddOnEvent(click_btn, Click, "ButtononClick");
        }
        else
        {
            NewEventInterface.AddOnEvent(click_btn, Click);
        }

        // Restores items saved as placed, so their images show again when the level is reloaded.
        for (int i = 0; i < useItems.Length; i++)
        {
            useList.Add(useItems[i]);
            string key = GetPutItemSaveKey(useItems[i]);
            if (useItems[i] != string.Empty && SQLManager.GetInstance().GetPutItemState(key, LevelInGame, sceneInGame))
            {
                itemRoot.Find(useItems[i]).gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The save key is the item name plus putItem_itemKey, or plus saveOpenInfoKey when
    /// putItem_itemKey is empty; for example, item "A" with putItem_itemKey "box" gives "Abox".
    /// </summary>
    string GetPutItemSaveKey(string key)
    {
        string str = key;
        if (putItem_itemKey == string.Empty)
        {
            if (saveOpenInfoKey != string.Empty)
            {
                str += saveOpenInfoKey;
            }
        }
        else
        {
            str += putItem_itemKey;
        }

        return str;
    }

    void Click(Transform tr)
    {
        // After completion every click is ignored.
        if (isOver)
        {
            return;
        }

        if (tr == click_btn)
        {
            GameObject go = gameSceneManager.instance.GetSelectOBJ();
            // The held item has to be one of the listed names; any other or no selection falls to
            // the else branch.
            if (go != null && useList.Contains(go.name))
            {
                if (!GetCanOp())
                {
                    if (cantOPEvent != null)
                        cantOPEvent();
                    return;
                }

                string key = GetPutItemSaveKey(go.name);

                // An item already saved as placed is not placed again. The state is saved at the
                // end of this method, so a second click during the flight stops here.
                if (SQLManager.GetInstance().GetPutItemState(key, LevelInGame, sceneInGame))
                {
                    return;
                }

                audioManager.GetInstance().PlaySoundEffect("music/btnCommon");

                if (putFlyAnim)
                {
                    Transform daoju = go.transform.Find("daoju");
                    // The clone is moved under the UI root, flies from the item's icon to the slot
                    // button in 0.5 s, and is destroyed when the tween is killed.
                    Transform ItemClone = Instantiate(daoju, daoju.position, daoju.rotation, daoju.parent);
                    ItemClone.SetParent(uiManager.instance.transform, true);
                    // With the fly animation, the slot image appears after the 0.5 s flight via
                    // showFlownItem, and completion is checked there, not below.
                    timerManager.GetInstance().addTimer(0.5f, showFlownItem, itemRoot.Find(go.name));
                    ItemClone.DOMove(click_btn.position, 0.5f).OnKill(() => { DestroyObject(ItemClone.gameObject); });
                }
                else
                {
                    itemRoot.Find(go.name).gameObject.SetActive(true);
                    if (animPut && itemRoot.Find(go.name).GetComponent<Image>() != null)
                    {
                        // Appear animation: the image is set to transparent and zero scale at
                        // once, then grows with OutBack and fades in over 0.3 s.
                        DG.Tweening.ShortcutExtensions46.DOFade(itemRoot.Find(go.name).GetComponent<Image>(), 0, 0);
                        itemRoot.Find(go.name).DOScale(0, 0);
                        itemRoot.Find(go.name).DOScale(1, 0.3f).SetEase(Ease.OutBack);
                        DG.Tweening.ShortcutExtensions46.DOFade(itemRoot.Find(go.name).GetComponent<Image>(), 1, 0.3f);
                    }
                }

                // Without the fly animation, completion is checked here. With animPut, onOpen
                // waits 0.5 s for the 0.3 s appear animation.
                if (!putFlyAnim && checkIsOk())
                {
                    if (animPut)
                    {
                        timerManager.GetInstance().addTimer(0.5f, over);
                    }
                    else
                    {
                        onOpen();
                        isOver = true;
                    }
                }

                // The item is consumed unless 不销毁道具 is set; the placed state is saved either way.
                if (!不销毁道具)
                    gameSceneManager.instance.useItem(go.name, true);

                SQLManager.GetInstance().ChangePutItemState(key, LevelInGame, sceneInGame, true);
            }
            else
            {
                // Clicking with no matching item raises clickEvent and shows the hint object if
                // one is assigned.
                if (clickEvent != null)
                    clickEvent();
                if (noNothingToPutOBJ != null)
                {
                    noNothingToPutOBJ.gameObject.SetActive(true);
                }
            }
        }
    }

    private void showFlownItem(int id, System.Object tr1)
    {
        // Timer callback; the slot Transform comes through the timer's user data.
        Transform item = ((Transform)tr1);
        item.gameObject.SetActive(true);
        if (animPut && item.GetComponent<Image>() != null)
        {
            DG.Tweening.ShortcutExtensions46.DOFade(item.GetComponent<Image>(), 0, 0);
            item.DOScale(0, 0);
            item.DOScale(1, 0.3f).SetEase(Ease.OutBack);
            DG.Tweening.ShortcutExtensions46.DOFade(item.GetComponent<Image>(), 1, 0.3f);
        }

        if (checkIsOk())
        {
            if (animPut)
            {
                // After a flight the item is already in place, so a 0.3 s wait covers the appear
                // animation before opening.
                timerManager.GetInstance().addTimer(0.3f, over);
            }
            else
            {
                onOpen();
                isOver = true;
            }
        }
    }

    /// <summary>
    /// Timer callback that finishes the slot: onOpen, then all further clicks are blocked.
    /// </summary>
    void over(int ID, System.Object obj)
    {
        onOpen();
        isOver = true;
    }

    public event EventHandler clickEvent;

    bool checkIsOk()
    {
        // True once an item stands in the slot: any one of the useItems is enough.
        for (int i = 0; i < itemRoot.childCount; i++)
        {
            if (itemRoot.GetChild(i).gameObject.activeSelf)
            {
                return true;
            }
        }

        return false;
    }
}

public class Qgxq1 : baseGuizi
{
    private void OnEnable()
    {
        // The base enable logic runs before the "startTalkOne" PlayerPrefs flag is set to 1.
        base.OnEnable();
        PlayerPrefs.SetInt("startTalkOne", 1);
    }
}

public class QGXQ2 : baseGuizi
{
    public Transform tra;
    public Vector2 start;
    public Vector2 end;
    public float time;
    public bool isClick = true;

    private void OnEnable()
    {
        Click();
    }

    public void Click()
    {
        if (!isClick)
        {
            return;
        }

        isClick = false;
        // Moves out to end, holds there for 1.2 × time (the second move goes to where the object
        // already is), then returns to start. With time = 1 the cycle lasts 3.2 s, and isClick
        // blocks new clicks until onOpen fires at the end.
        tra.DOLocalMove(end, time).OnComplete(() =>
        {
            tra.DOLocalMove(end, time * 1.2f).OnComplete(() =>
            {
                tra.DOLocalMove(start, time).OnComplete(() =>
                {
                    isClick = true;
                    onOpen();
                });
            });
        });
    }
}

public class RenderSort : MonoBehaviour
{
    public string sortName;
    public int sortId;

    void Start()
    {
        // Applies the configured sorting layer and order once, at Start.
        GetComponent<Renderer>().sortingLayerName = sortName;
        GetComponent<Renderer>().sortingOrder = sortId;
    }
}
