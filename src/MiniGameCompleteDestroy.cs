/*
 * Destroys every object listed in DestroyGos on completion; Unity applies the destruction at the
 * end of the frame.
 */
using UnityEngine;
using System.Threading.Tasks;

public class MiniGameCompleteDestroy : MiniGameCompleteAction
{
    public GameObject[] DestroyGos;

    public override async Task OnComplete()
    {
        foreach (GameObject go in DestroyGos)
        {
            Destroy(go);
        }
    }
}
