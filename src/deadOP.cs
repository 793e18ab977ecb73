/*
 * On enable, stores deadToLiveTalkId in PlayerPrefs when it is nonzero, passes the screen, talk id
 * and position to showDead, and then calls onOpen if GetCanOp allows.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class deadOP : baseGuizi
{
    public int toscreen;
    public int deadToLiveTalkId;
    public string talkId;
    public string pos_name;

    public float pos;

    void OnEnable()
    {
        if(deadToLiveTalkId != 0)
        {
            PlayerPrefs.SetInt("deadToLiveTalkId", deadToLiveTalkId);
        }
        base.OnEnable();
        GameManager.GetInstance().showDead(toscreen,talkId,pos_name,pos);
        if(GetCanOp())
        {
            onOpen();
        }
    }
}
