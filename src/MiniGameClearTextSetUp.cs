/*
 * During mini-game setup, empties the content of the assigned Text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class MiniGameClearTextSetUp : MiniGameSetUp
{
    public Text text;

    public override void SetUp()
    {
        text.text = string.Empty;
    }
}
