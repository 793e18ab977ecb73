/*
 * On completion, destroys the first active object named DestroyName; if none matches, nothing
 * happens.
 */
using UnityEngine;
using System.Threading.Tasks;

public class MiniGameCompleteDestroyByName : MiniGameCompleteAction
{
    public string DestroyName;

    public override async Task OnComplete()
    {
        GameObject go = GameObject.Find(DestroyName);
        if (go)
        {
            Destroy(go);
        }
    }
}
