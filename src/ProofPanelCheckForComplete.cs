/*
 * Reports the mini game complete once the configured checkpoint is all clear.
 */
using UnityEngine;

public class ProofPanelCheckForComplete : MiniGameCompletionCheck
{
    public int checkpointID;

    public override bool Check(MiniGameController controller)
    {
        return CheckpointManager.Instance.GetCheckpoint(checkpointID).IsAllClear;
    }
}
