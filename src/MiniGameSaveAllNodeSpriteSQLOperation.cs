/*
 * Any save request stores the sprite of every node in the linked operation's controller. The
 * passed object is ignored, and loading does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MiniGameSaveAllNodeSpriteSQLOperation : MiniGameSQLOperation
{
    [SerializeField]
    MiniGameNodeSpriteSQLOperation operation;

    public override void Load()
    {
    }

    public override void Save(GameObject go)
    {
        foreach (var item in operation.controller.Nodes)
        {
            operation.Save(item);
        }
    }
}
