/*
 * On enable, shows whichever of changeImage and spr are set, snaps their alpha to startValue and
 * fades it to EndValue over time. Each fade calls onOpen from its OnKill without checking
 * GetCanOp, so setting both calls onOpen twice.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class colorChange : baseGuizi
{
    public Image changeImage;
    public SpriteRenderer spr;
    public float time;
    public float startValue;
    public float EndValue;

    private void OnEnable()
    {
        base.OnEnable();

        if (changeImage!=null)
        {
            changeImage.transform.gameObject.SetActive(true);
            changeImage.DOFade(startValue, 0);
            changeImage.DOFade(EndValue, time).OnKill(() =>
            {
                onOpen();
            });

        }

        if (spr != null)
        {
            spr.transform.gameObject.SetActive(true);
            spr.DOFade(startValue, 0);
            spr.DOFade(EndValue, time).OnKill(() =>
            {
                onOpen();
            });
        }
    }



    // Update is called once per frame
    void Update()
    {
    }
}
