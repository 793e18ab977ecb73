/*
 * On completion, unlocks the given level through the game manager.
 */
using UnityEngine;
using System.Threading.Tasks;

public class UnlockLevel : MiniGameCompleteAction
{
    public int level;
    public override async Task OnComplete()
    {
        GameManager.UnlockLevel(level);
    }
}
