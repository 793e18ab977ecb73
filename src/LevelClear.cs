/*
 * On completion, records the given level as passed in the game manager.
 */
using System.Threading.Tasks;

public class LevelClear : MiniGameCompleteAction
{
    public int level;

    public override async Task OnComplete()
    {
        GameManager.SetPassLevel(level);
    }
}
