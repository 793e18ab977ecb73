/*
 * On every enable, records changeValue as the saved position of one scene for the current level,
 * applies it to that scene if it is loaded, and opens.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class changeScenePosition : baseGuizi
{

    public int ChangeSceneIndex;        //场景
    public float changeValue;           //修改值
    // Use this for initialization
    void Start()
    {
    }

    void OnEnable()
    {
        base.OnEnable();
        // Key example: ChangeSceneIndex 2 at level 3 gives "pos_scene2_3".
        PlayerPrefs.SetFloat("pos_scene" + ChangeSceneIndex + "_" + GameManager.cur_level, changeValue);
        GameObject go = gameSceneManager.instance.FindGlobalOBJ("scene" + ChangeSceneIndex);
        if (go != null)
        {
            go.GetComponent<MoveMap>().setPos(changeValue);
        }
        onOpen();
    }


    void Awake()
    {
        base.Awake();
    }
}
