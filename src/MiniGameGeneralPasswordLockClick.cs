/*
 * Turns a clicked UI image to the next sprite of a cyclic list, like a password-lock wheel. Awake
 * fixes the list order once and can add two move components that shift the node down and back.
 * NodeClick shows the following sprite on a child named Next and, after Duration milliseconds,
 * copies it onto the clicked image.
 */
using System.Linq;
using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MiniGameGeneralPasswordLockClick : MiniGameNodeClick
{
    /// <summary>
    /// When assigned, setUp replaces Sprites in Awake.
    /// </summary>
    [Header("可不填，填入时将使用其中的Sprite数组而不使用下面填入的")][SerializeField] private MiniGameGeneralSprtesSetUp setUp;
    [SerializeField] private Sprite[] Sprites;
    [SerializeField] private bool RandomizeOrder;
    [SerializeField] private int Duration;
    [SerializeField] private bool AutoGenerateMovement;
    [SerializeField][Header("AutoGenerateMovement时或Node下没有Next物体时需填入,值为其变换时的移动距离")] private float MoveDistance;
    private System.Collections.Generic.List<Sprite> spriteList;

    void Awake()
    {
        base.Awake();
        if (setUp)
        {
            Sprites = setUp.Sprites;
        }
        if (RandomizeOrder)
        {
            var rdm = new System.Random();
            // Sorting by a fresh random key per element shuffles once, and that order holds for
            // every later click.
            spriteList = Sprites.OrderBy(n => rdm.Next()).ToList();
        }                
        else spriteList = Sprites.ToList();

        if(AutoGenerateMovement)
        {
            // M1 drops the node by MoveDistance over Duration; M2 waits Duration and then raises
            // it back by the same amount.
            MiniGameMoveClick M1 = gameObject.AddComponent<MiniGameMoveClick>();
            M1.Duration = Duration;
            M1.MoveY = -MoveDistance;
            M1.MoveStyle = Ease.OutQuad;
            MiniGameMoveClick M2 = gameObject.AddComponent<MiniGameMoveClick>();
            M2.StartDelay = Duration;
            M2.MoveY = MoveDistance;
        }
    }

    public override async Task NodeClick(GameObject clickedGO)
    {
        var next = clickedGO.transform.Find("Next");
        GameObject go;
        if (next)
        {
            go = clickedGO.transform.Find("Next").gameObject;
        }
        else
        {
            // The clone becomes a child placed MoveDistance above and ignores raycasts, so clicks
            // still reach the original.
            go = Instantiate(clickedGO, clickedGO.transform);
            go.GetComponent<Image>().raycastTarget = false;
            go.transform.localPosition = new Vector3(0, MoveDistance);
            go.name = "Next";
        }
        // A sprite outside the list gives -1, so the next sprite becomes spriteList[0]; with three
        // sprites, index 2 also wraps to 0.
        var index = spriteList.IndexOf(clickedGO.GetComponent<Image>().sprite);
        go.GetComponent<Image>().sprite = index < spriteList.Count - 1 ? spriteList[index + 1] : spriteList[0];
        // Duration is in milliseconds here, matching the move components.
        await Task.Delay(Duration);
        clickedGO.GetComponent<Image>().sprite = go.GetComponent<Image>().sprite;
    }
}
