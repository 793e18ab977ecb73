/*
 * A baseGuizi that calls onOpen once in Start and leaves Awake and OnEnable to the base class.
 */
using UnityEngine;
using DG.Tweening;
  public class AddCLP : baseGuizi   //用于方式展现体
{
    public string itemName;
    // Use this for initialization

    void Start () {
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
