/*
 * Drives one puzzle step ("operation") panel in a level/scene adventure UI. Awake fills in the
 * level and scene, wires the "return", "pass" and background clicks, and registers the panel with
 * gameSceneManager. Completion enters through onOpen, open_ or an already-paid pass button, and
 * runs OtherCheck. OtherCheck saves flags and open states through SQLManager, shows or hides
 * linked panels with DOTween, moves inventory items, toggles scene buttons and raises OverEvent. A
 * per-panel timer table is ticked from Update through _Timer objects that call the virtual
 * onTimer. The small btnClick classes forward clicks to an ancestor's Click1 by SendMessage.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// All settings are inspector fields. Most cross-references are comma strings whose missing parts
/// fall back to this panel's LevelInGame and sceneInGame, so Awake must resolve those two before
/// anything reads them.
/// </summary>
public class baseGuizi : MonoBehaviour
{
    /// <summary>
    /// Parameterless callback type used by OverEvent.
    /// </summary>
    public delegate void EventHandler();

    //**********************type 1 in 1 ******************************
    [Header("被激活后将攻略页码定位到多少页上")]
    public int OverChangeHelpPage;

    [Header("如果是道具显示或是事件窗口请打勾")]
    public bool isItemPanelShow;

    [Header("是否播放关闭动画")]
    public bool PlayAnimationOnClose;

    [Header("同场景同level填索引即可,同level，填scene和索引")]
    [Header("该操作完成后要改变的标记 游戏id=当前游戏ID,当前场景,需要检查的值索引")]
    public string CallOverMethodString; 

    public int CallOverChange_flase_value_index;

    [Header("该操作完成后是否隐藏这个Gameobject")]
    public bool 完成后是否隐藏自己;

    [Header("该操作完成后需要显示的GameObject")]
    public GameObject[] 完成后要打开的物体列表;

    [Header("打开时是否播放动画")]
    public bool PlayAnimationOnOpen;

    /// <summary>
    /// Deactivated by OtherCheck; entries with a baseGuizi key get their open state saved as false.
    /// </summary>
    public GameObject[] 完成后要关闭的物体列表;

    /// <summary>
    /// Deactivated in OnDisable whenever this panel is disabled, with their saved open state set
    /// false.
    /// </summary>
    public GameObject[] 关闭后页会关闭的物体列表;

    /// <summary>
    /// Read by the panel that opens this one: plays "music/guizi" when openVoice is empty, else
    /// "music/" + openVoice.
    /// </summary>
    public bool playAudio;

    public string openVoice;

    /// <summary>
    /// When false, GetCanOp returns true without reading checkStringList.
    /// </summary>
    public bool isCheck;

    [Header("同场景同level填索引即可,同level，填scene和索引")]
    [Tooltip("游戏id=当前游戏ID，当前场景，需要检查的值索引")]
    public string[] checkStringList;

    /// <summary>
    /// Each name is passed to gameSceneManager.getItem with count 1 on completion.
    /// </summary>
    public string[] overGetItemNameList;

    /// <summary>
    /// Each name is passed to gameSceneManager.useItem on completion, before items are given.
    /// </summary>
    public string[] overDesotryItemNameList;

    public bool GetItemDontDestory;

    [Header("如果该操作影响了主场景里的柜子显示，请留意以下内容------------")]
    [Tooltip("操作结束后需要在主场景里打开柜子的路径 样式openGuiziRoot/1")]
    public string guiziPath;

    [Tooltip("操作结束后需要在主场景里关闭柜子的路径")]
    public string Over_close_guiziPath;

    [Header("-----------------------------------")]
    [Header("如果该操作要保存到数据库，请填写一下内容------------------------------")]
    [Header("保存的key值  样式g1_s1_guizi1_1 (关卡1-场景1-柜子1-第1号操作)")]
    [Tooltip("保存操作步骤的打开与否的关键字")]
    public string saveOpenInfoKey;

    [Header("设置后会决定初始化时该操作的显示与否，勾选后会显示")]
    [Tooltip("默认值，初始化到时候是否是显示状态或隐藏？")]
    public bool DefaultValue;

    [Header("------------------------------------------------------------------")]
    [Header("该操作会影响场景里btn的显示与否")]
    [Header("同场景同level填索引即可,同level，填 索引,scene")]
    [Tooltip("要关闭其他level没有初试过的对象，格式：柜子index,所在sceneIndex,所在levelIndex,")]
    public string[] Overed_Dont_Open_guizi_stringList;

    [Header("------------------------------------------------------------------")]
    [Header("该操作会影响场景里btn的显示与否")]
    [Header("同场景同level填索引即可,同level，填 索引,scene")]
    [Tooltip("要关闭其他level没有初试过的对象，格式：柜子index,所在sceneIndex,所在levelIndex,")]
    public string[] Overed_Open_guizi_stringList;

    [Header("如果完成后要关掉特写panel，可以设置它，只能在特写里使用")]
    public bool over_Aoto_close = false;

    public float over_Aoto_time;

    [Header("是否可以点击空白区域来关闭该操作")]
    public bool isCanClose;

    [Header("是否可以点击关闭按钮来关闭该操作，（勾选后需要在该操作下创建一个名为“return”的按钮）")]
    public int sceneInGame;

    [Header("是否可以点击关闭按钮来关闭该操作，（勾选后需要在该操作下创建一个名为“return”的按钮）")]
    public int LevelInGame;

    [Tooltip("改变 其他场景下的值：level+scene+index")]
    public string overChangeValue_inOtherScene;

    [Header("该操作会影响别的操作，如果不在一个场景里，可以在这里改变它们")]
    [Tooltip("改变 其他特写下的子物体：存储key,scene,level|存储key,scene,level|..scene和level相同不用填")]
    public string[] OverOpenOtherGUiziChildList;

    [Header("该操作会影响别的操作，如果不在一个场景里，可以在这里改变它们")]
    [Tooltip("改变 其他特写下的子物体：存储key,scene,level|存储key,scene,level|..scene和level相同不用填")]
    public string[] OverCloseOtherGUiziChildList;

    [Header("可以跳过一键完成该操作的key值，设置后要在该操作下创建一个“pass”按钮，点击按钮后会直接完成该操作")]
    public string xiaoGameIdKey;

    [Header("操作结束后是否播放音乐，勾选后默认播放柜子打开音效，自定义只需要写音乐名字，音频放在指定文件夹中")]
    public bool OPOverAudio;

    public string OPOverVoiceName;

    /// <summary>
    /// Child named "return", found in Awake; hidden during close and open animations.
    /// </summary>
    private Transform closeBtn;

    /// <summary>
    /// Set at the end of Awake; OnEnable refreshes the pass button only once this is true.
    /// </summary>
    private bool isInited;

    /// <summary>
    /// Child named "pass", found in Awake; null when the panel has none.
    /// </summary>
    private Transform passButton;

    /// <summary>
    /// Raised by OtherCheck after the auto-close is scheduled and before this panel hides itself.
    /// </summary>
    public event EventHandler OverEvent;

    #region  //timer
    /// <summary>
    /// Last issued timer id; incremented before use, so ids start at 1 and 0 never names a timer.
    /// </summary>
    private int curTimeID;
    private Dictionary<int, _Timer> timer = new Dictionary<int, _Timer>();
    /// <summary>
    /// Scratch list of finished ids, because removing entries from a Dictionary while enumerating
    /// it throws InvalidOperationException.
    /// </summary>
    private List<int> deleTimerID = new List<int>();
    #endregion

    /// <summary>
    /// setLevelInGame runs first because the registration key below embeds LevelInGame and
    /// sceneInGame. For example, key "k", level 2 and scene 3 register as "k|2,3".
    /// </summary>
    public void Awake()
    {
        setLevelInGame();
        closeBtn = transform.Find("return");
        passButton = transform.Find("pass");
        if (closeBtn)
        {
            NewEventInterface.AddOnEvent(closeBtn, returnBtnClose);
        }
        if (isCanClose)
        {
            NewEventInterface.AddOnEvent(transform, Click_base);
            Transform tbg = transform.Find("bg");
            if (tbg)
            {
                NewEventInterface.AddOnEvent(tbg, Click_base);
            }
        }

        // Set before the first pass-button refresh, so later OnEnable calls also refresh it.
        isInited = true;
        initXiaoYouxiByOnEnable();
        if (saveOpenInfoKey != String.Empty)
        {
            string realCheckKey = saveOpenInfoKey+"|"+LevelInGame +","+ sceneInGame;
            if (gameSceneManager.instance != null)
            {
                // Registration is skipped when no gameSceneManager instance exists yet.
                gameSceneManager.instance.registerGlobalOP(realCheckKey, gameObject);  
            }
        }
    }

    public void OnEnable()
    {
        if (isInited)
        {
            initXiaoYouxiByOnEnable();
        }
    }

    /// <summary>
    /// Hides the pass button while GameManager.storeInitOk is false. Otherwise it shows the button
    /// and registers its click. Its label is text 30 plus the price of product "4" until the pass
    /// has been bought, then text 30 alone.
    /// </summary>
    public void initXiaoYouxiByOnEnable()
    {
        if (passButton)
        {
            if (GameManager.storeInitOk == false)
            {
                passButton.gameObject.SetActive(false);
                return;
            }
            else
            {
                passButton.gameObject.SetActive(true);
            }

            NewEventInterface.AddOnEvent(passButton, passButton_click);
            if (PlayerPrefs.GetInt("xiaoGamePass" + xiaoGameIdKey) == 0)
            {
                passButton.Find("Text").GetComponent<Text>().text = otherInfo.getInfo(30) + GameManager.payManager.GetPrice("4") ;
            }
            else
            {
                passButton.Find("Text").GetComponent<Text>().text = otherInfo.getInfo(30);
            }
        }

    }


    /// <summary>
    /// For each linked object, saves its open state as false (scene 0 for item panels, as in
    /// OtherCheck), then deactivates it.
    /// </summary>
    void OnDisable()
    {
        if (关闭后页会关闭的物体列表.Length > 0)
        {
            for (int i = 0; i < 关闭后页会关闭的物体列表.Length; i++)
            {
                if (关闭后页会关闭的物体列表[i] != null)
                {
                    string temkey = String.Empty;
                    baseGuizi bgz = 关闭后页会关闭的物体列表[i].GetComponent<baseGuizi>();
                    if (bgz!=null)
                    {
                        temkey = bgz.saveOpenInfoKey;
                    }

                    if (temkey != string.Empty)
                    {
                        int tscene = sceneInGame;
                        if (bgz.isItemPanelShow)
                        {
                            tscene = 0;
                        }
                        SQLManager.GetInstance().ChangeOPState(temkey, LevelInGame, tscene, false);
                    }
                    关闭后页会关闭的物体列表[i].gameObject.SetActive(false);
                }
            }
        }
    }


    /// <summary>
    /// Shows the pass button only while GetCanOp passes; does nothing when there is no "pass"
    /// child.
    /// </summary>
    public void showPassBtn()
    {
        if (passButton == null)
        {
            return;
        }
        if (GetCanOp())
        {
           passButton.gameObject.SetActive(true);
        }
        else
        {
           passButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The order matters. A bought pass completes immediately, even with an empty key. An empty key
    /// otherwise does nothing, and unmet conditions show tip 22. Only then are the key and this
    /// transform stored on GameManager and purchase "4" started behind a waiting screen.
    /// </summary>
    private void passButton_click(Transform tr)
    {
        if (PlayerPrefs.GetInt("xiaoGamePass" + xiaoGameIdKey)==1)
        {
            onOpen();
            return;
        }
        if (xiaoGameIdKey == string.Empty)
        {
            return;
        }
        if (!GetCanOp())
        {
            GameManager.GetInstance().showTip(22);
            return;
        }
        GameManager.xiaoGame = xiaoGameIdKey;
        GameManager.xiaoGameTR = transform;
        GameManager.GetInstance().showWaiting(30);
        GameManager.payManager.Buyproduct("4");

    }

    /// <summary>
    /// Passes this panel's own transform so the identity check in Click_base succeeds.
    /// </summary>
    void returnBtnClose(Transform tr)
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        Click_base(transform);
    }

    /// <summary>
    /// Fills only fields left at 0; item panels keep their configured scene even when it is 0.
    /// </summary>
    public void setLevelInGame()
    {
        if (LevelInGame == 0)
        {
            LevelInGame = GameManager.cur_level;
        }
        if (!isItemPanelShow)
        {
            if (sceneInGame == 0)
            {
                sceneInGame = GameManager.cur_scene;
            }
        }
    }

    /// <summary>
    /// Acts only when the handler receives this panel's own transform. Both branches go through a
    /// tween's OnKill, which runs when the tween completes, so deactivation and the saved closed
    /// state always come after the scale. The zero-duration tween in the else branch keeps that
    /// path the same.
    /// </summary>
    void Click_base(Transform tr)
    {
        if (tr == transform)
        {
            if (PlayAnimationOnClose)
            {
                if (closeBtn!=null)
                {
                    closeBtn.gameObject.SetActive(false);
                }
                // Shrinks over 0.3 s while the Image fades over 0.25 s, then deactivates, restores
                // the return button and saves the closed state. Needs an Image component on this
                // object.
                transform.DOScale(0f, 0.3f).SetEase(Ease.InSine).OnKill(() =>
                {
                    gameObject.SetActive(false);
                    if (closeBtn != null)
                    {
                        closeBtn.gameObject.SetActive(true);
                    }
                    
                    SQLManager.GetInstance().ChangeOPState(saveOpenInfoKey, LevelInGame, sceneInGame, false);
                });
                transform.GetComponent<Image>().DOFade(0f, 0.25f);
            }
            else
            {
                transform.DOScale(0f, 0f).OnKill(() =>
                {
                    gameObject.SetActive(false);
                    SQLManager.GetInstance().ChangeOPState(saveOpenInfoKey, LevelInGame, sceneInGame, false);
                });
                transform.GetComponent<Image>().DOFade(0f, 0f);
            }
        }
    }

    /// <summary>
    /// Drives this panel's own timers once per frame, and only while the panel is active.
    /// </summary>
    void Update()
    {
        timeWork();
    }

    /// <summary>
    ///获取开关条件，如果数据库中的解开的步骤和本操作中需要的步骤都一样，则可以开始操作
    /// </summary>
    /// <returns></returns>
    public bool GetCanOp()
    {
        if (!isCheck)
        {
            return true;
        }
        Debug.Log(" GetSaveData()---"+ GetSaveData());
        return GetSaveData();
    }

    /// <summary>
    /// Returns true for an empty list, and false at the first entry whose saved value is below 1.
    /// Level is always GameManager.cur_level. "5" reads index 5 in sceneInGame, "2,5" reads scene 2
    /// index 5, and "x,2,5" also reads scene 2 index 5.
    /// </summary>
    private bool GetSaveData()
    {
        for (int i = 0; i < checkStringList.Length; i++)
        {
            int tlevel = 0;
            int tscene = 0;
            int index = 0;
            string[] cStrs = checkStringList[i].Split(',');
            if (cStrs.Length == 1)
            {
                tlevel = GameManager.cur_level;
                tscene = sceneInGame;
                index = int.Parse(cStrs[0]);
            }
            else if (cStrs.Length == 2)
            {
                tlevel = GameManager.cur_level;
                tscene = int.Parse(cStrs[0]);
                index = int.Parse(cStrs[1]);
            }
            else if (cStrs.Length == 3)
            {
                tlevel = GameManager.cur_level;
                tscene = int.Parse(cStrs[1]);
                index = int.Parse(cStrs[2]);
            }
            int val = SQLManager.GetInstance().GetOverGuiZi(tlevel, tscene, index);
            Debug.Log("val" + val);
            Debug.Log("str0---" + cStrs[0]);
            if (val < 1)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Has the (id, object) callback shape used by timerManager callbacks such as aotoClose;
    /// ignores both arguments.
    /// </summary>
    private void open_(int id, System.Object obj)
    {
        OtherCheck();

    }

    public void onOpen()
    {
        OtherCheck();
    }

    /// <summary>
    /// Runs the whole completion sequence in a fixed order: flags, linked objects, items, scene
    /// buttons, auto-close, OverEvent, self-hide, other panels' states, cabinet state, sound, help
    /// page. Empty strings and lists skip their step.
    /// </summary>
    public void OtherCheck()
    {
        #region CallOverMethodString
        if (CallOverMethodString != string.Empty)
        {
            string[] str = CallOverMethodString.Split(',');
            if (str.Length == 1)
            {
                SQLManager.GetInstance().SaveOverGuiZi(LevelInGame, sceneInGame, int.Parse(str[0]), 1);
                Debug.Log("save: ---" + int.Parse(str[0]));
            }
            else if (str.Length == 2)
            {
                SQLManager.GetInstance().SaveOverGuiZi(LevelInGame, int.Parse(str[0]), int.Parse(str[1]), 1);
            }
            else if (str.Length == 3)
            {
                SQLManager.GetInstance().SaveOverGuiZi(LevelInGame, int.Parse(str[1]), int.Parse(str[2]), 1);
            }

        }
        #endregion

        #region overChangeValue_inOtherScene
        if (overChangeValue_inOtherScene != String.Empty)
        {
            string[] val = overChangeValue_inOtherScene.Split(',');
            SQLManager.GetInstance().SaveOverGuiZi(int.Parse(val[0]), int.Parse(val[1]), int.Parse(val[2]), 1);
        }

        #endregion

        #region 操作执行后要打开的物品
        for (int i = 0; i < 完成后要打开的物体列表.Length; i++)
        {
            GameObject go = 完成后要打开的物体列表[i];
            if (go != null)
            {
                string temkey = String.Empty;
                baseGuizi bgz = go.GetComponent<baseGuizi>();
                if (bgz != null)
                {
                    // Uses this panel's PlayAnimationOnOpen, not the target's. The target starts
                    // at scale 0 and transparent, grows to 1 over 0.3 s, then fades its Image to
                    // 0.6 alpha and shows its return button again.
                    if (PlayAnimationOnOpen)
                    {
                        Transform close = go.transform.Find("return");
                        if (close != null)
                        {
                            close.gameObject.SetActive(false);
                        }
                        go.transform.DOScale(0f, 0f);
                        go.GetComponent<Image>().DOFade(0f, 0f);
                        go.transform.DOScale(1f, 0.3f).SetEase(Ease.OutSine).OnKill(() =>
                        {

                            go.GetComponent<Image>().DOFade(0.6f, 0.2f);
                            if (close!=null)
                            {
                                close.gameObject.SetActive(true);
                            }
                        });
                    }
                    else
                    {
                        // Snaps scale back to 1, since a previous animated close may have left it
                        // at 0.
                        go.transform.DOScale(1f, 0f);
                    }
                    temkey = bgz.saveOpenInfoKey;
                    if (bgz.playAudio)
                    {
                        if (bgz.openVoice == String.Empty)
                        {
                            audioManager.GetInstance().PlaySoundEffect("music/guizi");
                        }
                        else
                        {
                            audioManager.GetInstance().PlaySoundEffect("music/" + bgz.openVoice);
                        }
                    }
                }
                // temkey is only non-empty when bgz was found, so the bgz access below has a
                // component to read.
                if (temkey != string.Empty)
                {
                    int tscene = sceneInGame;
                    if (bgz.isItemPanelShow)
                    {
                        tscene = 0;
                    }
                    SQLManager.GetInstance().ChangeOPState(temkey, LevelInGame, tscene, true);
                }

                // Activation comes after the state write, so the saved state is already true by
                // the time the object's OnEnable runs.
                go.gameObject.SetActive(true);
            }
        }
        #endregion

        #region 操作执行后要关闭的物品
        for (int i = 0; i < 完成后要关闭的物体列表.Length; i++)
        {
            GameObject go = 完成后要关闭的物体列表[i];
            string temkey = String.Empty;
            baseGuizi bgz = go.GetComponent<baseGuizi>();
            if (bgz != null)
            {
                temkey = bgz.saveOpenInfoKey;
            }
            if (temkey != string.Empty)
            {
                int tscene = sceneInGame;
                if (bgz.isItemPanelShow)
                {
                    tscene = 0;
                }
                SQLManager.GetInstance().ChangeOPState(temkey, LevelInGame, tscene, false);
            }
            go.gameObject.SetActive(false);
        }
        #endregion

        #region 使用物品和得到物品
        //如果有该物品，使用后将该物品删掉
        if (overDesotryItemNameList.Length > 0)
        {
            for (int j = 0; j < overDesotryItemNameList.Length; j++)
            {
                gameSceneManager.instance.useItem(overDesotryItemNameList[j], true);
            }
        }
        //如果有该物品，将该物品存储
        if (overGetItemNameList.Length > 0)
        {
            for (int j = 0; j < overGetItemNameList.Length; j++)
            {
                gameSceneManager.instance.getItem(null, overGetItemNameList[j], 1);
            }
        }
        #endregion

        #region 操作至要显示哪些按钮
        for (int i = 0; i < Overed_Dont_Open_guizi_stringList.Length; i++)
        {
            // The database record is written for any level. The live button only changes when a
            // global object "scene" + tscene exists and tLevel is the current level.
            string[] cStrs = Overed_Dont_Open_guizi_stringList[i].Split(',');
            int tscene = sceneInGame;
            int tLevel = LevelInGame;
            string stname = cStrs[0];
            if (cStrs.Length == 2)
            {
                tscene = int.Parse(cStrs[1]);
            }
            else if (cStrs.Length == 3)
            {
                tscene = int.Parse(cStrs[1]);
                tLevel = int.Parse(cStrs[2]);
            }
            SQLManager.GetInstance().addDontCanOpenName(stname, tscene, tLevel);
            // FindGlobalOBJ("scene" + tscene) can return null when that scene has no global
            // object, and the live button step is then skipped.
            GameObject scene0 = gameSceneManager.instance.FindGlobalOBJ("scene" + tscene);

            if (scene0 != null)
            {
                if (tLevel == GameManager.GetInstance().GetCurLevel())
                {
                    scene0.GetComponent<scenePanel_common>().root.Find("btn_" + stname).gameObject.SetActive(false);
                }
            }
        }

        for (int i = 0; i < Overed_Open_guizi_stringList.Length; i++)
        {
            string[] cStrs = Overed_Open_guizi_stringList[i].Split(',');
            int tscene = sceneInGame;
            int tLevel = LevelInGame;
            string stname = cStrs[0];
            if (cStrs.Length == 2)
            {
                tscene = int.Parse(cStrs[1]);
            }
            else if (cStrs.Length == 3)
            {
                tscene = int.Parse(cStrs[1]);
                tLevel = int.Parse(cStrs[2]);
            }
            SQLManager.GetInstance().addCanOpenName(stname, tscene, tLevel);
            GameObject scene0 = gameSceneManager.instance.FindGlobalOBJ("scene" + tscene);
            if (scene0 != null)
            {
                if (tLevel == GameManager.GetInstance().GetCurLevel())
                {
                    scene0.GetComponent<scenePanel_common>().root.Find("btn_" + stname).gameObject.SetActive(true);
                }
            }
        }
        #endregion

        #region 操作完成后是否自动关闭
        if (over_Aoto_close)
        {
            if (over_Aoto_time == 0)
            {
                over_Aoto_time = 0.3f;
            }
            // Passes this transform as the callback object; aotoClose uses it to find the panel's
            // parent container.
            timerManager.GetInstance().addTimer(over_Aoto_time, aotoClose, transform);            

        }
        #endregion

        #region 操作完成后是否执行其他操作
        if (OverEvent != null)
        {
            OverEvent();
        }
        #endregion


        #region 操作完成后是否隐藏自己
        if (完成后是否隐藏自己)
        {
            if (saveOpenInfoKey != string.Empty)
            {
                SQLManager.GetInstance().ChangeOPState(saveOpenInfoKey, LevelInGame, sceneInGame, false);
            }
            if (isCanClose)
            {
                // Same 0.3 s shrink and 0.25 s fade as Click_base, but without touching the return
                // button or saving state again.
                transform.DOScale(0f, 0.3f).SetEase(Ease.InSine).OnKill(() =>
                {
                    gameObject.SetActive(false);
                });
                transform.GetComponent<Image>().DOFade(0f, 0.25f);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        #endregion
        #region 使其他特写下的物体激活
        for (int i = 0; i < OverOpenOtherGUiziChildList.Length; i++)
        {
            string[] cStrs = OverOpenOtherGUiziChildList[i].Split(',');

            int tscene = sceneInGame;
            int tLevel = LevelInGame;
            if (cStrs.Length == 2)
            {
                tscene = int.Parse(cStrs[1]);
            }
            else if (cStrs.Length == 3)
            {
                tscene = int.Parse(cStrs[1]);
                tLevel = int.Parse(cStrs[2]);
            }
            // Saves the state by key directly, so it also reaches panels in other scenes or levels
            // that are not loaded.
            SQLManager.GetInstance().ChangeOPState(cStrs[0], tLevel, tscene, true);
        }

        for (int i = 0; i < OverCloseOtherGUiziChildList.Length; i++)
        {
            string[] cStrs = OverCloseOtherGUiziChildList[i].Split(',');

            int tscene = sceneInGame;
            int tLevel = LevelInGame;
            if (cStrs.Length == 2)
            {
                tscene = int.Parse(cStrs[1]);
            }
            else if (cStrs.Length == 3)
            {
                tscene = int.Parse(cStrs[1]);
                tLevel = int.Parse(cStrs[2]);
            }
            SQLManager.GetInstance().ChangeOPState(cStrs[0], tLevel, tscene, false);
        } 
        #endregion

        #region 存储柜子开关状态
        if (guiziPath!=String.Empty)
        {
            string[] cStrs = guiziPath.Split('/');
            // Saves the cabinet state under this panel's own level and scene, then activates the
            // same path in the live scene panel.
            SQLManager.GetInstance().ChangeGuiZiState(int.Parse(cStrs[1]),LevelInGame, sceneInGame, true);
            chengeSceneOBJState(guiziPath, true);
        }
        if (Over_close_guiziPath != String.Empty)
        {
            string[] cStrs = Over_close_guiziPath.Split('/');
            SQLManager.GetInstance().ChangeGuiZiState(int.Parse(cStrs[1]), LevelInGame, sceneInGame,false);
            chengeSceneOBJState(Over_close_guiziPath, false);
        }
        #endregion

        if (OPOverAudio)
        {
            if (OPOverVoiceName == string.Empty)
            {
                audioManager.GetInstance().PlaySoundEffect("music/guizi");
            }
            else
            {
                audioManager.GetInstance().PlaySoundEffect("music/" + OPOverVoiceName);
            }
        }

        if (OverChangeHelpPage != 0)
        {
            helpPanel.changeCurPage(OverChangeHelpPage);
        }

    }



    /// <summary>
    /// Looks up the panel "scene" + sceneInGame and sets the object at path under its
    /// scenePanel_common root. A missing component or path is caught and only printed.
    /// </summary>
    public void chengeSceneOBJState(string path,bool state)
    {
        Transform scenetr = PanelManager.GetInstance().GetPanel("scene" + sceneInGame);
        if (scenetr!=null)
        {
            try
            {
                Transform roottr = scenetr.GetComponent<scenePanel_common>().root;
                roottr.Find(path).gameObject.SetActive(state);
            }
            catch
            {
                print("请在scene" + sceneInGame + "场景下添加item物体的路径--"+ path);
            }
        }
        else
        {
                print("scene" + sceneInGame + "不存在");
        }
    }

    /// <summary>
    /// 自动关闭特效功能，将与子物体一起被打开的父物体关闭
    /// </summary>
    public void aotoClose(int id, System.Object obj)
    {

        if (obj == null)
        {
            return;
        }
        Transform tr = (Transform)obj;
        guiziContl tcontl = tr.parent.GetComponent<guiziContl>();
        if (tcontl != null)
        {
            if (tr.parent.gameObject.activeSelf==false)
            {
                return;
            }
            Transform btn_close = tr.parent.Find("return");
            tcontl.Click(btn_close);
        }
        else
        {
            try
            {
                guiziContl tcontl2 = tr.parent.parent.GetComponent<guiziContl>();
                if (tcontl2 != null)
                {
                    if (tr.parent.parent.gameObject.activeSelf == false)
                    {
                        return;
                    }
                    Transform btn_close = tr.parent.parent.Find("return");
                    tcontl2.Click(btn_close);
                }
                else
                {
                    Event_guiziContl tcontl3 = tr.parent.parent.GetComponent<Event_guiziContl>();
                    if (tcontl3 != null)
                    {
                        if (tr.parent.parent.gameObject.activeSelf == false)
                        {
                            return;
                        }
                        Transform btn_close = tr.parent.parent.Find("return");
                        tcontl3.Click(btn_close);
                    }
                }
            }
            catch
            {

            }
        }

    }


    #region 数据库存储下的柜子互通功能

    /// <summary>
    /// 获取本柜子的保存数据
    /// </summary>
    /// <param name="key"></param>
    /// <param name="defValue"></param>
    public string GetOtherInfo(string key, string defValue = "", int scene = -1, int level = -1)
    {
        if (scene == -1)
        {
            scene = sceneInGame;
        }
        if (level == -1)
        {
            level = LevelInGame;
        }
        return SQLManager.GetInstance().GetOtherInfo(key, defValue, level, scene);
    }

    /// <summary>
    /// 保存本柜子内容
    /// </summary>
    /// <param name="key"></param>
    /// <param name="Value"></param>
    public void SetOtherInfo(string key, string Value, int scene = -1, int level = -1)
    {
        if (scene == -1)
        {
            scene = sceneInGame;
        }
        if (level == -1)
        {
            level = LevelInGame;
        }
        SQLManager.GetInstance().SetOtherInfo(key, Value, level, scene);
    }
    #endregion

    /// <summary>
    /// 添加本Panel专用计时器
    /// </summary>
    public int addTimer(float initialOffset, float repeatOffset = 0, int userArg = 0)
    {
        curTimeID++;
        timer.Add(curTimeID, new _Timer(curTimeID, this, initialOffset, repeatOffset, userArg));
        return curTimeID;
    }

    /// <summary>
    /// Override point for subclasses; receives the timer id and the userArg given to addTimer.
    /// </summary>
    public virtual void onTimer(int timerHandle, int userData)
    {

    }

    public void delTimer(int id)
    {
        try
        {
            timer.Remove(id);
        }
        catch
        {
            print(id + "-该计时器不存在！");
        }
    }

    /// <summary>
    /// Ticks every timer, collects the ids they report as finished, then removes them after the
    /// loop ends.
    /// </summary>
    private void timeWork()
    {
        if (timer.Count > 0)
        {
            deleTimerID.Clear();
            foreach (KeyValuePair<int, _Timer> kp in timer)
            {
                var nums = kp.Value.upData();
                if (nums != 0)
                {
                    deleTimerID.Add(nums);
                }
            }

            for (int i = 0; i < deleTimerID.Count; i++)
            {
                timer.Remove(deleTimerID[i]);
            }
        }
    }

}


/// <summary>
/// Counts elapsed Time.deltaTime toward a first delay and an optional repeat interval. It reports
/// its own id from upData once it has nothing left to do.
/// </summary>
public class _Timer
{
    public int timerID;
    public int userArg;
    public float initialOffset;
    public float repeatOffset;

    float cur_initialOffset;
    float cur_repeatOffset;
    private bool call_init;

    private baseGuizi entity;

    public _Timer(int id, baseGuizi _entity, float initialOffset, float repeatOffset = 0, int userArg = 0)
    {
        timerID = id;
        entity = _entity;
        this.initialOffset = initialOffset;
        this.repeatOffset = repeatOffset;
        this.userArg = userArg;
    }

    /// <summary>
    /// Returns 0 while still active. With initialOffset 1 and repeatOffset 0.5, it fires at about 1
    /// s and then about every 0.5 s. With repeatOffset 0, it fires once and returns its id on the
    /// next call.
    /// </summary>
    public int upData()
    {
        if (!call_init)
        {
            cur_initialOffset += Time.deltaTime;
            if (cur_initialOffset >= initialOffset)
            {
                entity.onTimer(timerID, userArg);
                call_init = true;
            }
        }
        else
        {
            if (repeatOffset == 0)
            {
                return timerID;
            }
            cur_repeatOffset += Time.deltaTime;

            if (cur_repeatOffset >= repeatOffset)
            {
                entity.onTimer(timerID, userArg);
                // Resets to 0 instead of subtracting the interval, so any overshoot is dropped and
                // each interval can run a frame long.
                cur_repeatOffset = 0;
            }
        }

        return 0;
    }


}

/// <summary>
/// Forwards a click to its grandparent as Click1 with this GameObject. SendMessage logs an error
/// when no component there has Click1.
/// </summary>
public class btnClick : MonoBehaviour
{
    void Start()
    {
        NewEventInterface.AddOnEvent(transform, click);
    }

    void click(Transform tr)
    {
        transform.parent.parent.SendMessage("Click1", gameObject);
    }
    void Update()
    {

    }
}


/// <summary>
/// Same forwarding as btnClick, but triggered by OnMouseUp, which needs a Collider on this object.
/// </summary>
public class btnClick_c : MonoBehaviour
{
    void Start()
    {

    }

    void OnMouseUp()
    {
        transform.parent.parent.SendMessage("Click1", gameObject);
    }


    void Update()
    {

    }
}



/// <summary>
/// Sends this Transform rather than the GameObject, and to the direct parent rather than the
/// grandparent.
/// </summary>
public class btnClick_one : MonoBehaviour
{

    void OnMouseUp()
    {
        transform.parent.SendMessage("Click1", transform);
    }
}
