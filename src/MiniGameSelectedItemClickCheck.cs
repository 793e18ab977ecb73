/*
 * Accepts a click only if the scene manager has a selected object whose name is in ItemNames; the
 * clicked object itself is ignored.
 */
using System.Linq;
using UnityEngine;

//Make sure the GameObject is selected.
public class MiniGameSelectedItemClickCheck : MiniGameClickCheck
{
    public string[] ItemNames;
    public override bool Check(GameObject go)
    {

        if (gameSceneManager.instance.GetSelectOBJ() && ItemNames.ToList().Contains(gameSceneManager.instance.GetSelectOBJ().name))
        {
            return true;
        }
        return false;
    }

}
