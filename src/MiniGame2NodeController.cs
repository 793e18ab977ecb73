/*
 * Spins the node a full turn on click, then reports its Index to the controller.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MiniGame2NodeController : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Static, so every node ignores clicks while any one spins; the return button is disabled for
    /// the same time.
    /// </summary>
    private static bool IsActing;
    public GameObject ReturnBtn;
    public int Index;
    public MiniGame2Controller controller;
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!IsActing)
        {
            IsActing = true;
            ReturnBtn.GetComponent<Image>().raycastTarget = false;
            // Two linear 180-degree halves, chained by OnKill, make one clockwise turn of one
            // second before the index is reported.
            transform.DOLocalRotate(new Vector3(0, 0, -180), 0.5f).SetEase(Ease.Linear)
            .OnKill(() => transform.DOLocalRotate(new Vector3(0, 0, -360), 0.5f).SetEase(Ease.Linear)
            .OnKill(() =>
            {
                controller.NodeClick(Index);
                IsActing = false;
                ReturnBtn.GetComponent<Image>().raycastTarget = true;
            }));
        }
    }
}
