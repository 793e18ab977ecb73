/*
 * After StartDelay, moves the clicked node by MoveX, MoveY in local space with a DOTween ease, and
 * returns only once Duration has passed.
 */
using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

public class MiniGameMoveClick : MiniGameNodeClick
{
    public float MoveX;
    public float MoveY;
    public int StartDelay;
    public int Duration;
    public Ease MoveStyle;
    public override async Task NodeClick(GameObject clickedGO)
    {
        await Task.Delay(StartDelay);
        // StartDelay and Duration are milliseconds; the tween takes seconds, hence the division.
        clickedGO.transform.DOLocalMove(new Vector2(clickedGO.transform.localPosition.x + MoveX,
            clickedGO.transform.localPosition.y + MoveY),
            Duration / 1000.0f)
            .SetEase(MoveStyle);
        await Task.Delay(Duration);
    }
}
