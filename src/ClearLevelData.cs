/*
 * On completion, either wipes one level's saved progress or loads that level, chosen by the Clear
 * flag. Wiping removes the level's PlayerPrefs keys, then its database data, then its checkpoint.
 * A wider reset is also defined, covering town objects, gold, positions, novel pages, per-level
 * progress, mini-game results and event listeners. Keys listed in a comma-separated PlayerPrefs
 * string are removed together with the string's own key.
 */
using UnityEngine;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

public class ClearLevelData : MiniGameCompleteAction
{
    public bool Clear;

    public int level;

    public override async Task OnComplete()
    {
        if (Clear) 
        {
            clearSingleLevel(level);
            SQLManager.GetInstance().DeleAllData(level);
            CheckpointManager.Instance.DeleteLevelCheckpoint(level);//清理章节关卡进度
        }else GameManager.GetInstance().loadLevel(level);
    }

    /// <summary>
    /// 通关数据清除
    /// </summary>
    void clearUnityData()
    {
        //清除所有小镇内动态生成的物体
        deleKeysData("allTownKey");
        deleKeysData("taskManagerText");

        PlayerPrefs.DeleteKey("goldCount");

        PlayerPrefs.DeleteKey("MainMuisc");

        PlayerPrefs.DeleteKey("TownPos");
        PlayerPrefs.DeleteKey("PlayerPos");
        PlayerPrefs.DeleteKey("deadTimer");
        PlayerPrefs.DeleteKey("s16Position");
        PlayerPrefs.DeleteKey("s5Position");
        PlayerPrefs.DeleteKey("s6Position");
        PlayerPrefs.DeleteKey("g1_showDJS");
        PlayerPrefs.DeleteKey("IsPassOver");
        PlayerPrefs.DeleteKey("IsPassOver_7");
        PlayerPrefs.DeleteKey("startTalkOne");
        //小说界面内容清除
        for (int i = 0; i < GameManager.Max_level; i++)
        {
            PlayerPrefs.DeleteKey(" new_showPage" + i);
            for (int j = 0; j < 200; j++)
            {
                PlayerPrefs.DeleteKey("PageOpOver" + i + "_" + j);
            }
        }
        //玩法进度保存的数据，在这里才能清除完全
        for (int i = 0; i < GameManager.Max_level; i++)
        {
            // Progress keys count levels from 1, so index i maps to level i + 1; for example, i =
            // 0 clears curScene_1 and curSceneTX_1.
            PlayerPrefs.DeleteKey("curScene_" + (i + 1));
            PlayerPrefs.DeleteKey("curSceneTX_" + (i + 1));
            // Index 6 is skipped, so levelUnlock7 survives this reset while the other unlock keys
            // go.
            if (i != 6)
            {
                PlayerPrefs.DeleteKey("levelUnlock" + (i + 1));
            }
        }
        PlayerPrefs.DeleteKey("curLevel");
        //清除小游戏完成数据
        PlayerPrefs.DeleteKey("curPassLevel");
        // Clears g1_blq_1 through g1_blq_7.
        for (int i = 1; i < 8; i++)
        {
            PlayerPrefs.DeleteKey("g1_blq_" + i);
        }


        //清除所有事件监听者
        GameManager.GetInstance().deleAllEvent();

        //清除真实世界角色信息：章节信息
        for (int i = 1; i < 4; i++)
        {
            for (int j = 1; j < 20; j++)
            {
                // Covers scenes 1 to 19 for chapters 1 to 3; for example, the first key removed is
                // pos_scene1_1.
                PlayerPrefs.DeleteKey("pos_scene" + j + "_" + i);
            }
        }
    }


    /// <summary>
    /// 一个关卡，一个关卡的清理，PlayerPrefs中会保留关卡内部解锁的新玩法
    /// </summary>
    void clearSingleLevel(int level)
    {

        PlayerPrefs.DeleteKey("curScene_" + level);
        PlayerPrefs.DeleteKey("curSceneTX_" + level);
        PlayerPrefs.DeleteKey("isPassLevel" + level);
        // The leading space is part of the saved key and must match it exactly. Page keys are
        // indexed from 0, so they use level - 1.
        PlayerPrefs.DeleteKey(" new_showPage" + (level - 1));
        // The first 200 page entries are removed.
        for (int i = 0; i < 200; i++)
        {
            PlayerPrefs.DeleteKey("PageOpOver" + (level-1) + "_" + i);
        }
    }

    /// <summary>
    /// Removes every key named in the comma-separated list stored under data, then the list key
    /// itself. An empty or absent list removes only the list key; for example, the list "a,b"
    /// removes a, b and data.
    /// </summary>
    void deleKeysData(string data)
    {
        string alldata = PlayerPrefs.GetString(data, string.Empty);
        if (alldata != string.Empty)
        {
            string[] all = alldata.Split(new char[] { ',' });

            for (int i = 0; i < all.Length; i++)
            {
                PlayerPrefs.DeleteKey(all[i]);
            }
        }
        PlayerPrefs.DeleteKey(data);
    }
}
