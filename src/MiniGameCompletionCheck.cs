using UnityEngine;

/// <summary>
/// One condition of a mini-game; the controller on the same object (or the one set here) asks it
/// after each click.
/// </summary>
public abstract class MiniGameCompletionCheck : MonoBehaviour
{
    public MiniGameController controller;

    protected void Awake()
    {
        if (controller == null)
        {
            controller = GetComponent<MiniGameController>();
        }
        controller.MiniGameCompletionChecks.Add(Check);
    }

    public abstract bool Check(MiniGameController controller);
}
