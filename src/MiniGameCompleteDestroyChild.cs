/*
 * On completion, for each parent in DestroyChildGOs and each name in DestroyNames, destroys the
 * first matching child if one exists.
 */
using UnityEngine;
using System.Threading.Tasks;

public class MiniGameCompleteDestroyChild : MiniGameCompleteAction
{
    public GameObject[] DestroyChildGOs;
    public string[] DestroyNames;

    public override async Task OnComplete()
    {
        foreach (GameObject go in DestroyChildGOs)
        {
            foreach (string DestroyName in DestroyNames)
            {
                // Transform.Find matches direct children, active or not, or a path when the name
                // contains slashes.
                Transform t = go.transform.Find(DestroyName);
                if (t)
                {
                    Destroy(t.gameObject);
                }
            }
        }
    }
}
