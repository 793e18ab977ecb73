using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Runs once the controller's completion checks pass; the controller awaits it.
/// </summary>
public abstract class MiniGameCompleteAction : MonoBehaviour
{
    public MiniGameController controller;

    protected void Awake()
    {
        if (controller == null)
        {
            controller = GetComponent<MiniGameController>();
        }
        controller.CompleteAction += OnComplete;
    }

    public abstract Task OnComplete();
}
