using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class checkHasNewInfo : baseGuizi
{

    // Use this for initialization
    void Start()
    {
        // Opens while the latest end-event key differs from the one last viewed.
        string info1 = PlayerPrefs.GetString("EndEventKey", "");
        string info2 = PlayerPrefs.GetString("Look_EndEventKey", "");
        if (info1 != info2)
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
