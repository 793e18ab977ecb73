/*
 * Checks the MiniGame1 node puzzle on click. If the static Correct flag is set, it forwards a
 * synthetic click to the Click object; otherwise it flashes the image on child 1 and then unlocks
 * input. Start draws the fixed numbers and the answer with sprites from SpriteList.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MiniGame1Controller : MonoBehaviour, IPointerClickHandler
{
    public Sprite[] SpriteList;
    public MiniGame1NodeController[] FixedNumberNode;
    public GameObject[] FixedNumberGO;
    public GameObject AnswerGO;
    public GameObject Click;
    public GameObject ReturnBtn;
    /// <summary>
    /// Blocks repeat clicks while the flash runs; the return button is unclickable meanwhile.
    /// </summary>
    private bool isActing = false;
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!isActing)
        {
            isActing = true;
            ReturnBtn.GetComponent<Image>().raycastTarget = false;
            transform.GetChild(0).gameObject.SetActive(true);
            if (MiniGame1NodeController.Correct)
            {
                ReturnBtn.GetComponent<Image>().raycastTarget = true;
                Click.SetActive(true);
                var ped = new PointerEventData(EventSystem.current);
                ExecuteEvents.Execute(Click.gameObject, ped, ExecuteEvents.pointerClickHandler);
                ReturnBtn.GetComponent<Image>().raycastTarget = true;
            }
            else
            {
                transform.GetChild(1).GetComponent<Image>().DOFade(1, 0);
                // Fades in for 0.5 s, then out for 0.5 s. Each next step starts from OnKill, which
                // fires once a tween finishes and is removed.
                transform.GetChild(1).GetComponent<Image>().DOFade(1, 0.5f)
                .OnKill(() => transform.GetChild(1).GetComponent<Image>().DOFade(0, 0.5f).SetEase(Ease.Linear)
                .OnKill(() =>
                {
                    transform.GetChild(0).gameObject.SetActive(false);
                    isActing = false;
                    ReturnBtn.GetComponent<Image>().raycastTarget = true;
                }));
            }
        }
    }
    private void Start()
    {
        for (int i = 0; i < FixedNumberNode.Length; i++)
        {
            // Sprites are indexed from Number 1, so a node with Number 7 shows SpriteList[6].
            FixedNumberGO[i].GetComponent<Image>().sprite = SpriteList[FixedNumberNode[i].Node.Number-1];
            FixedNumberGO[i].GetComponent<Image>().SetNativeSize();
        }
        AnswerGO.GetComponent<Image>().sprite = SpriteList[MiniGame1NodeController.Answer-1];
        AnswerGO.GetComponent<Image>().SetNativeSize();
    }
}
