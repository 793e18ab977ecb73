using UnityEngine;

/// <summary>
/// Decides whether a click on a node counts; every check of the controller must pass.
/// </summary>
public abstract class MiniGameClickCheck : MonoBehaviour
{
    public MiniGameController controller;

    protected void Awake()
    {
        if (controller == null)
        {
            controller = GetComponent<MiniGameController>();
        }
        controller.MiniGameClickChecks.Add(Check);
    }

    public abstract bool Check(GameObject go);
}
