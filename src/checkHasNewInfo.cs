/*
 * Opens once on Start when the stored EndEventKey differs from Look_EndEventKey; when both are
 * missing they default to empty and nothing opens.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class checkHasNewInfo : baseGuizi
{

    // Use this for initialization
    void Start()
    {
        string endEventKey = PlayerPrefs.GetString("EndEventKey", "");
        string lookEndEventKey = PlayerPrefs.GetString("Look_EndEventKey", "");
        if (endEventKey != lookEndEventKey)
        {
            onOpen();
        }
    }

    void OnEnable()
    {
        base.OnEnable();
    }
    void Awake()
    {
        base.Awake();
    }
}
