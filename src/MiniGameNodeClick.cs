/*
 * Node click reactions that attach to their controller's ClickAction on Awake. The fade waits,
 * fades the clicked node's Image, then waits the fade's length so the awaiting controller resumes
 * after it ends; the focus reaction toggles a highlight over a node.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Reacts to a click on one of the controller's nodes; the controller awaits it before saving and
/// checking completion.
/// </summary>
public abstract class MiniGameNodeClick : MonoBehaviour
{
    public MiniGameController controller;

    protected void Awake()
    {
        // Parts added at run time have no inspector value.
        if (controller == null)
        {
            controller = GetComponent<MiniGameController>();
        }
        // A subclass that declares its own Awake has to call this one, or NodeClick is never
        // added.
        controller.ClickAction += NodeClick;
    }

    public abstract Task NodeClick(GameObject clickedGO);
}

public class MiniGameFadeClick:MiniGameNodeClick
{
    public int StartDelay;
    public int Duration;
    public float TargetValue;

    public Ease FadeStyle;

    public async override Task NodeClick(GameObject clickedGO)
    {
        await Task.Delay(StartDelay);
        // Delays are in milliseconds while DOFade takes seconds: Duration 500 gives a 0.5 s fade
        // and a 500 ms wait.
        clickedGO.GetComponent<Image>().DOFade(TargetValue, Duration / 1000f).SetEase(FadeStyle);
        await Task.Delay(Duration);
    }
}
public class MiniGameFocusClick:MiniGameNodeClick
{
    GameObject focus;
    [Header("高亮图,需自定义位置时可不填并在每个Node下创建一个名为\"Focus\"的物体")]
    [SerializeField] Sprite[] focusSprites;
    [Header("勾上时需在上方数组放入与每个Node对应的高亮图,不勾时只用放入通用高亮图")]
    [SerializeField] bool useSeparateFocusSprite;
    public async override Task NodeClick(GameObject clickedGO)
    {
        // Any click while a highlight shows hides it instantly, whichever node was clicked; the
        // next click shows one again.
        if (focus)
        {
            focus.GetComponent<Image>().DOFade(0, 0);
            focus = null;
        }
        else
        {
            if (!clickedGO.transform.Find("Focus"))
            {
                focus = new GameObject();
                focus.transform.SetParent(clickedGO.transform, false);

                if (useSeparateFocusSprite)
                {
                    // Separate sprites are picked by the node's position in Nodes, so focusSprites
                    // must line up with it.
                    focus.AddComponent<Image>().sprite = focusSprites[controller.Nodes.ToList().IndexOf(clickedGO)];
                }
                else
                {
                    focus.AddComponent<Image>().sprite = focusSprites[0];
                }

                focus.GetComponent<Image>().SetNativeSize();

                focus.name = "Focus";

                // focus is non-null here, so this sets raycastTarget to true.
                focus.GetComponent<Image>().raycastTarget = focus;
            }
            else
            {
                // A node with its own Focus child reuses it and keeps its position.
                focus = clickedGO.transform.Find("Focus").gameObject;

            }
            focus.GetComponent<Image>().DOFade(1, 0);
        }


    }

}
