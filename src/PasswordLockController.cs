/*
 * Runs a sprite-wheel combination lock in which each wheel is a queue of sprites, and the front of
 * each queue is the face that wheel shows. OnEnable builds and scrambles the queues once, and they
 * are kept across re-enables until the lock is solved. Click rotates the clicked wheel's queue by
 * one and starts one of three async animations, and IsActing blocks further clicks until that
 * animation ends. Each animation finishes with CheckForComplete, which compares every front sprite
 * to the answer, clicks finishClick on a match and drops the queues. Child i of clicks, child i of
 * backgrounds and queue i all belong to the same wheel.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class PasswordLockController : MonoBehaviour
{
    public enum ChangeType
    {
        Move,
        Fill,
        MoveWithNear
    }
    [SerializeField] string SaveKey;
    [SerializeField] Transform backgrounds;
    [SerializeField] Transform clicks;
    [SerializeField] GameObject finishClick;
    [SerializeField] Sprite[] spritesOrder;
    [SerializeField] bool randomizeOrder;
    [SerializeField] Sprite[] spritesWithAnswerOrder;
    [SerializeField] ChangeType changeType;
    [SerializeField] float changeSpeed;
    [SerializeField] float movingNearMovingDistance;
    /// <summary>
    /// Used only in the initial scramble, in the re-spin loop of OnEnable.
    /// </summary>
    [SerializeField] int allowMaximumCorrectsOnInitial;
    public GameObject rtn;
    System.Random rdm = new System.Random();
    /// <summary>
    /// One queue per answer entry, and the queue order is the cycle of faces a click steps through.
    /// </summary>
    List<Queue<Sprite>> spriteList;
    bool isActing;
    /// <summary>
    /// Setting this also toggles raycastTarget on rtn's Image: it is off while an animation runs
    /// and back on when the animation ends.
    /// </summary>
    bool IsActing
    {
        get { return isActing; }
        set
        {
            rtn.GetComponent<Image>().raycastTarget = !value;
            isActing = value;
        }
    }
    private void OnEnable()
    {
        rtn.GetComponent<Image>().raycastTarget = true;
        // The queues persist across disable and enable, so a half-solved lock keeps its state, and
        // only CheckForComplete clears them.
        if (spriteList == null)
        {
            spriteList = new List<Queue<Sprite>>();
            // With randomizeOrder every wheel shares one shuffled cycle; otherwise the cycle is
            // spritesOrder as given.
            List<Sprite> spriteQ = randomizeOrder ? new List<Sprite>(spritesOrder.OrderBy(n => rdm.Next())) : spritesOrder.ToList();
            for (int i = 0; i < spritesWithAnswerOrder.Length; i++)
            {
                spriteList.Add(new Queue<Sprite>(spriteQ));
                // Rotating by a random 0..Count-1 steps keeps the cycle but picks a random
                // starting face, e.g. with 4 sprites and randomTime 2 the queue A,B,C,D becomes
                // C,D,A,B.
                int randomTime = rdm.Next(spriteQ.Count);
                for (int j = 0; j < randomTime; j++)
                    spriteList[i].Enqueue(spriteList[i].Dequeue());
            }
            // Re-spins all wheels until fewer than allowMaximumCorrectsOnInitial already show the
            // answer. A value of 0 or less sets no limit, so the wheels are not re-spun.
            while (allowMaximumCorrectsOnInitial > 0 && spriteList.Where(n => spritesWithAnswerOrder[spriteList.IndexOf(n)].Equals(n.Peek())).Count() >= allowMaximumCorrectsOnInitial)
            {
                for (int i = 0; i < spritesWithAnswerOrder.Length; i++)
                {
                    int randomTime = rdm.Next(spritesOrder.Length);
                    for (int j = 0; j < randomTime; j++)
                        spriteList[i].Enqueue(spriteList[i].Dequeue());
                }
            }
        }
        // Move and Fill put the front sprite in the background. MoveWithNear instead shows
        // neighbours: child 0 gets the next face (index 1) and child 1 the previous one (last), so
        // at least two sprites are needed.
        if (changeType != ChangeType.MoveWithNear)
        {
            for (int i = 0; i < backgrounds.childCount; i++)
            {
                backgrounds.GetChild(i).GetComponent<Image>().sprite = spriteList[i].Peek();
            }
        }
        else
        {
            for (int i = 0; i < backgrounds.childCount; i++)
            {
                backgrounds.GetChild(i).GetChild(0).GetComponent<Image>().sprite = spriteList[i].ToList()[1];
                backgrounds.GetChild(i).GetChild(1).GetComponent<Image>().sprite = spriteList[i].Last();
            }
        }
        // Each clicks child shows its wheel's current face.
        for (int i = 0; i < clicks.childCount; i++)
        {
            clicks.GetChild(i).GetComponent<Image>().sprite = spriteList[i].Peek();
        }
    }
    public void Click(Transform tr)
    {
        if (!IsActing)
        {
            IsActing = true;
            // Dequeue then Enqueue advances the wheel one step, sending the old face to the back
            // and making the next sprite the front before any animation runs.
            spriteList[tr.GetSiblingIndex()].Enqueue(spriteList[tr.GetSiblingIndex()].Dequeue());
            if (changeType == ChangeType.Fill)
            {
                // Fill swaps the visible sprite at once and reveals it from fill 0 up to 1.
                var img = tr.GetComponent<Image>();
                img.sprite = spriteList[tr.GetSiblingIndex()].Peek();
                img.fillAmount = 0;
                Filling(tr);
            }
            else if (changeType == ChangeType.Move)
            {
                // Move loads the new face into the matching background so it can slide into view.
                var img = backgrounds.GetChild(tr.GetSiblingIndex()).GetComponent<Image>();
                img.sprite = spriteList[tr.GetSiblingIndex()].Peek();
                Moving(tr);
            }
            else if (changeType == ChangeType.MoveWithNear)
            {
                MovingWithNear(tr);
            }
        }
    }
    /// <summary>
    /// Slides the click image away while its background moves into its place over changeSpeed
    /// seconds. It then copies the background sprite onto the click image and snaps both back to
    /// their start positions, so the motion looks continuous.
    /// </summary>
    async void Moving(Transform tr)
    {
        var lp = tr.localPosition;
        var tofromtr = backgrounds.GetChild(tr.GetSiblingIndex());
        var tolp = tofromtr.localPosition;
        tr.DOLocalMoveY(-tolp.y, changeSpeed);
        tofromtr.DOLocalMoveY(lp.y, changeSpeed);
        // The wait matches the tween duration, e.g. changeSpeed 0.3 gives 300 ms.
        await Task.Delay(Convert.ToInt32(changeSpeed * 1000));
        tr.GetComponent<Image>().sprite = tofromtr.GetComponent<Image>().sprite;
        tr.DOLocalMoveY(lp.y, 0);
        tofromtr.DOLocalMoveY(tolp.y, 0);
        CheckForComplete();
        IsActing = false;
    }
    async void MovingWithNear(Transform tr)
    {
        var lp = tr.localPosition;
        var tofromtr = backgrounds.GetChild(tr.GetSiblingIndex());
        var tolp = tofromtr.localPosition;
        // Child 2 gets the new next face after the rotation, ready to become child 0 once the
        // strip has shifted.
        tofromtr.GetChild(2).GetComponent<Image>().sprite = spriteList[tr.GetSiblingIndex()].ToList()[1];
        // Both move down by movingNearMovingDistance, so the current face leaves and the next one
        // arrives.
        tr.DOLocalMoveY(lp.y - movingNearMovingDistance, changeSpeed);
        tofromtr.DOLocalMoveY(tolp.y - movingNearMovingDistance, changeSpeed);
        await Task.Delay(Convert.ToInt32(changeSpeed * 1000));
        // After the slide, the click image takes child 0's sprite (now the front), child 1 takes
        // the old face (now last) and child 0 takes child 2's sprite, matching the rotated queue
        // before positions snap back.
        var s = tr.GetComponent<Image>().sprite;
        tr.GetComponent<Image>().sprite = tofromtr.GetChild(0).GetComponent<Image>().sprite;
        tofromtr.GetChild(1).GetComponent<Image>().sprite = s;
        tofromtr.GetChild(0).GetComponent<Image>().sprite = tofromtr.GetChild(2).GetComponent<Image>().sprite;
        tr.DOLocalMoveY(lp.y, 0);
        tofromtr.DOLocalMoveY(tolp.y, 0);
        CheckForComplete();
        IsActing = false;
    }
    async void Filling(Transform tr)
    {
        var img = tr.GetComponent<Image>();
        // fillAmount grows by changeSpeed per step with about one frame's delay between steps,
        // e.g. 0.1 needs ten steps, so changeSpeed must be positive for the loop to end.
        while (img.fillAmount < 1)
        {
            img.fillAmount += changeSpeed;
            await Task.Delay(Convert.ToInt32(Time.deltaTime * 1000));
        }
        // Syncs the background to the revealed sprite.
        backgrounds.GetChild(tr.GetSiblingIndex()).GetComponent<Image>().sprite = img.sprite;
        CheckForComplete();
        IsActing = false;
    }
    void CheckForComplete()
    {
        // The front sprites, in wheel order, must equal spritesWithAnswerOrder element by element.
        if (spriteList.Select(n => n.Peek()).ToList().SequenceEqual(spritesWithAnswerOrder))
        {
            // Clearing the queues makes the next OnEnable build and scramble a fresh lock.
            spriteList = null;
            finishClick.gameObject.SetActive(true);
            // Sends a pointer click to finishClick so its click handlers run.
            ExecuteEvents.Execute(finishClick, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }
    }
}
