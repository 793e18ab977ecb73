/*
 * Resets the controller's recorded click order to a new empty list during setup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class MiniGameClearClickOrderSetUp : MiniGameSetUp
{
    public override void SetUp()
    {
        controller.ClickOrder = new List<GameObject>();
    }
}
