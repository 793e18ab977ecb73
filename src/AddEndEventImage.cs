/*
 * Calls onOpen once on Start; Awake and OnEnable only pass through to baseGuizi.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


  public class AddEndEventImage : baseGuizi
{
    public string eventName;


    void Start()
    {
        onOpen();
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
