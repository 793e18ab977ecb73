/*
 * Two ways to swap the pictures on two nodes. The plain one exchanges the Image sprites; the
 * indexed one gives each node its own sprite list and exchanges positions in those lists, so each
 * node keeps one of its own sprites.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 可转换图集种类不限,但指定的Sprite数需相同
/// </summary>
public class MiniGameIndexSwapBehavior : MiniGameSwapBehavior
{
    [SerializeField]
    [Header("每个Node可转变的图集,顺序与Controller中的Nodes相对应,每个图集的图片数需一致")]
    SeperateSprites[] nodeSprites;
    Dictionary< GameObject,  Sprite[]> SpritesDic;

    [Serializable]
    public class SeperateSprites
    {
        public Sprite[] sprites;
    }
    private void Awake()
    {
        base.Awake();
        SpritesDic = new Dictionary<GameObject, Sprite[]>();
        for (int i = 0;i < nodeSprites.Length; i++)
        {
            // Maps nodeSprites[i] to the i-th controller node, so Nodes needs at least as many
            // entries as nodeSprites.
            SpritesDic.Add(swapClick.controller.Nodes[i], nodeSprites[i].sprites);
        }
    }
    public override async Task Swap(GameObject go1, GameObject go2)
    {
        // Each node's current sprite must be in its own list. E.g. A shows a2 from a0..a2 and B
        // shows b0: A becomes a0 and B becomes b2.
        int IndexOfSp1 = SpritesDic[go1].ToList().IndexOf(go1.GetComponent<Image>().sprite);
        int IndexOfSp2 = SpritesDic[go2].ToList().IndexOf(go2.GetComponent<Image>().sprite);

        go1.GetComponent<Image>().sprite = SpritesDic[go1][IndexOfSp2];
        go2.GetComponent<Image>().sprite = SpritesDic[go2][IndexOfSp1];
    }
}
public class MiniGameNormalSwapBehavior:MiniGameSwapBehavior
{
    public override async Task Swap(GameObject go1, GameObject go2)
    {
        Sprite sp = go1.GetComponent<Image>().sprite;
        go1.GetComponent<Image>().sprite = go2.GetComponent<Image>().sprite;
        go2.GetComponent<Image>().sprite = sp;
    }
}
