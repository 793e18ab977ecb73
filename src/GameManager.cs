using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's state across scenes: the current level and scene, the level progress kept in
/// PlayerPrefs, the store, and the shared panels (talk, proof, tip, waiting, death).
/// Levels are the scenes "level1", "level2", ...
/// </summary>
public class GameManager : MonoBehaviour
{
    static GameManager instance;

    /// <summary>
    /// 0 while no level is loaded.
    /// </summary>
    public static int cur_level;
    public static int cur_scene;
    public static int GameID = 1;
    public static int Max_level = 7;
    public static float sceneAnimTime = 0.3f;

    public static bool storeInitOk;
    public static PayManager payManager;
    /// <summary>
    /// The mini-game whose skip is being bought, and its step.
    /// </summary>
    public static string xiaoGame;
    public static Transform xiaoGameTR;

    GameObject waitingPanel;

    public static GameManager GetInstance()
    {
        if (instance == null)
        {
            new GameObject("GameManager").AddComponent<GameManager>();
        }
        return instance;
    }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        payManager = new PayManager();
        payManager.PurchaseSucceeded += purchaseSucceeded;
        payManager.Init(() => storeInitOk = true);
    }

    /// <summary>
    /// "4" is the skip of a mini-game: it stays bought, and the step is completed at once.
    /// </summary>
    void purchaseSucceeded(string id)
    {
        if (id == "4")
        {
            PlayerPrefs.SetInt("xiaoGamePass" + xiaoGame, 1);
            if (waitingPanel != null)
            {
                Destroy(waitingPanel);
            }
            if (xiaoGameTR != null)
            {
                xiaoGameTR.GetComponent<baseGuizi>().onOpen();
            }
        }
    }

    #region 关卡进度
    public static void UnlockLevel(int level)
    {
        PlayerPrefs.SetInt("levelUnlock" + level, 1);
    }

    /// <summary>
    /// Passing the last level finishes the game.
    /// </summary>
    public static void SetPassLevel(int level)
    {
        PlayerPrefs.SetInt("isPassLevel" + level, 1);
        if (level == Max_level)
        {
            PlayerPrefs.SetInt("IsPassOver", 1);
        }
    }

    public static bool GetPassLevel(int level)
    {
        return GetLevelState(level) == 1;
    }

    /// <summary>
    /// 1 once the level is passed, 0 before.
    /// </summary>
    public static int GetLevelState(int level)
    {
        return PlayerPrefs.GetInt("isPassLevel" + level);
    }

    /// <summary>
    /// The level being played, or at home the one last played.
    /// </summary>
    public int GetCurLevel()
    {
        if (cur_level != 0)
        {
            return cur_level;
        }
        return PlayerPrefs.GetInt("curLevel", 1);
    }

    public int GetIsPassOver()
    {
        return PlayerPrefs.GetInt("IsPassOver");
    }
    #endregion

    #region 场景
    /// <summary>
    /// Loads the scene "level"+level, at the screen the player was last on.
    /// </summary>
    public void loadLevel(int level)
    {
        cur_level = level;
        cur_scene = PlayerPrefs.GetInt("curScene_" + level, 1);
        PlayerPrefs.SetInt("curLevel", level);
        SceneManager.LoadScene("level" + level);
    }

    public void goHome(string sceneName)
    {
        cur_level = 0;
        cur_scene = 0;
        SceneManager.LoadScene(sceneName);
    }

    public void moGame()
    {
        payManager.OpenMoreGames();
    }

    public void goToPJ()
    {
        payManager.OpenRating();
    }

    /// <summary>
    /// Removes every click listener registered through NewEventInterface / EventInterface.
    /// </summary>
    public void deleAllEvent()
    {
        foreach (NewEventInterface e in FindObjectsOfType<NewEventInterface>())
        {
            Destroy(e);
        }
    }
    #endregion

    #region 面板
    /// <summary>
    /// The object at parentPath, else the UI root, else the scene root (null).
    /// </summary>
    Transform panelParent(string parentPath)
    {
        GameObject parent = GameObject.Find(parentPath);
        if (parent == null)
        {
            parent = GameObject.Find("Canvas_ui/Root");
        }
        return parent != null ? parent.transform : null;
    }

    /// <summary>
    /// Through PanelManager, so a panel's return (PanelManager.lastPanel) closes it.
    /// </summary>
    GameObject openPanel(string path, string parentPath)
    {
        return PanelManager.GetInstance().LoadOther(path, panelParent(parentPath));
    }

    public void showTalk(string talkId, readMessagePanel.talkOverCallback cb, string parentPath, bool isProofTalk)
    {
        GameObject panel = openPanel("Prefabs/public/talkPanel", parentPath);
        panel.GetComponent<readMessagePanel>().showTalk(talkId, cb, isProofTalk);
    }

    public void showProof(int level, int maxChance, string character, int checkpointId, ProofGamePanelController.Callback cb)
    {
        GameObject panel = openPanel("Prefabs/public/proofPanel", "Canvas_ui/Root");
        panel.GetComponent<ProofGamePanelController>().StartProof(level, maxChance, character, checkpointId, cb);
    }

    /// <summary>
    /// A tip already on screen shows the new one instead of a second panel.
    /// </summary>
    public void showTip(int tipId)
    {
        showTipPanel panel = showTipPanel.instance;
        if (panel == null)
        {
            panel = openPanel("Prefabs/public/tipPanel", "Canvas_ui/Root").GetComponent<showTipPanel>();
        }
        panel.showTalk(tipId);
    }

    /// <summary>
    /// Stays until the purchase succeeds or the player taps it away.
    /// </summary>
    public void showWaiting(int tipId)
    {
        if (waitingPanel != null)
        {
            Destroy(waitingPanel);
        }
        waitingPanel = openPanel("Prefabs/public/waitingPanel", "Canvas_ui/Root");
        waitingPanel.transform.Find("Text").GetComponent<Text>().text = GameTIshi.getInfo(tipId);
        NewEventInterface.AddOnEvent(waitingPanel.transform, tr => Destroy(tr.gameObject));
    }

    /// <summary>
    /// The death screen. "again" takes the player back: shows screen toscreen, with posName (its
    /// saved map position) set to pos and its map moved there, then plays talkId.
    /// </summary>
    public void showDead(int toscreen, string talkId, string posName, float pos)
    {
        GameObject panel = openPanel("Prefabs/public/deadPanel", "Canvas_ui/Root");
        NewEventInterface.AddOnEvent(panel.transform.Find("again"), tr =>
        {
            Destroy(panel);
            cur_scene = toscreen;
            PlayerPrefs.SetInt("curScene_" + cur_level, toscreen);
            string screen = "scene" + toscreen;
            gameSceneManager.instance.showPanel(screen, true, false);
            if (!string.IsNullOrEmpty(posName))
            {
                PlayerPrefs.SetFloat(posName, pos);
                gameSceneManager.instance.FindGlobalOBJ(screen).GetComponent<MoveMap>().setPos(pos);
            }
            if (!string.IsNullOrEmpty(talkId))
            {
                showTalk(talkId, null, "Canvas_talk/Root", false);
            }
        });
    }
    #endregion
}
