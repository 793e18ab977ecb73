/*
 * Completion check that passes once the given level is recorded as passed.
 */
using UnityEngine;

public class CheckLevelClear : MiniGameCompletionCheck
{
    public int level;

    public override bool Check(MiniGameController controller)
    {
        return GameManager.GetPassLevel(level);
    }
}
