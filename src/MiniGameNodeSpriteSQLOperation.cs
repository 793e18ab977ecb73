/*
 * Stores and restores each node's sprite as an index into the sprites array, keyed by Key plus the
 * node's name and scoped to the level and scene.
 */
using System;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using DG.Tweening;

public class MiniGameNodeSpriteSQLOperation : MiniGameSQLOperation
{
    [SerializeField]
    Sprite[] sprites;

    public override void Load()
    {
        foreach (var item in controller.Nodes)
        {
            string sd = SQLManager.GetInstance().GetOtherInfo(Key + item.name, string.Empty, LevelInGame, SceneInLevel);
            // A missing entry comes back empty and leaves the node's current sprite in place.
            if(sd != string.Empty)
            {
                item.GetComponent<Image>().sprite = sprites[Convert.ToInt32(sd)];
            }
        }
    }

    public override void Save(GameObject go)
    {
        // The index is saved as text; for example, the third sprite in the array saves as "2".
        SQLManager.GetInstance().SetOtherInfo(Key + go.name, sprites.ToList().IndexOf(go.GetComponent<Image>().sprite) + string.Empty, LevelInGame, SceneInLevel);
    }
}
