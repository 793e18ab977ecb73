/*
 * On completion, deactivates InactiveGO and then activates ActiveGO, so an object in both lists
 * ends up active.
 */
using UnityEngine;
using System.Threading.Tasks;

public class MiniGameCompleteSetActivation : MiniGameCompleteAction
{
    public GameObject[] ActiveGO, InactiveGO;

    public override async Task OnComplete()
    {
        foreach(GameObject go in InactiveGO)
        {
            go.SetActive(false);
        }
        foreach(GameObject go in ActiveGO)
        {
            go.SetActive(true);
        }
    }
}
