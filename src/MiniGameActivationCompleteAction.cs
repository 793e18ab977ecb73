/*
 * Completion and click actions for mini-games, each doing all its work synchronously inside an
 * async override. They save a key/value pair through SQLManager, toggle objects, trim a text,
 * reset another controller's click list, or open a web address on any node click.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public  class MiniGameCompleteSetSQLKey : MiniGameCompleteAction
{
    public int level;
    public int scene;
    public string key;
    public string value;
    public async override Task OnComplete()
    {
        SQLManager.GetInstance().SetOtherInfo(key, value, level, scene);
    }
}
public class MiniGameCompleteSwitchActivation:MiniGameCompleteAction
{
    public GameObject[] SwitchGos;
    public async override Task OnComplete()
    {
        foreach(var go in SwitchGos)
        {
            // Flips each object's own active flag, so running the action twice restores the
            // starting state.
            go.SetActive(!go.activeSelf);
        }
    }
}
public class MiniGameRemoveLastText : MiniGameCompleteAction
{
    public Text text;
    public async override Task OnComplete()
    {
        // The guard keeps Substring from getting a negative length on empty text; "ab" becomes
        // "a".
        if (text.text.Length > 0)
        {
            text.text = text.text.Substring(0, text.text.Length - 1);
        }
    }
}

public class MiniGameSetOtherController:MiniGameCompleteAction
{
    public MiniGameController gameController;

    public bool ClearClickOrder;
    public bool RemoveLastClickOrder;
    public bool ReEnable;

    public async override Task OnComplete()
    {
        if (ClearClickOrder)
        {
            gameController.ClickOrder = new List<GameObject>();
        }
        // The steps run in this order: clear, re-enable, then remove the last entry.
        if (ReEnable)
        {
            gameController.OnEnable();
        }
        if (RemoveLastClickOrder)
        {
            if (gameController.ClickOrder.Count > 0)
            {
                gameController.ClickOrder.RemoveAt(gameController.ClickOrder.Count - 1);
            }
        }
    }
}
public class OpenUrl:MiniGameNodeClick
{

    public string Url;


    public async override Task NodeClick(GameObject clickedGO)
    {
        Application.OpenURL(Url);
    }

}
