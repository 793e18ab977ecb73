using UnityEngine;

/// <summary>
/// Prepares the controller's nodes: once when the controller starts, and, when chosen, again each
/// time the controller is enabled or disabled.
/// </summary>
public abstract class MiniGameSetUp : MonoBehaviour
{
    public MiniGameController controller;

    public bool SetUpOnStart = true;
    [Header("每次显示时重新设置")]
    public bool SetUpOnEnable;
    [Header("每次隐藏时重新设置")]
    public bool SetUpOnDisable;

    bool started;

    protected void Awake()
    {
        if (controller == null)
        {
            controller = GetComponent<MiniGameController>();
        }
        controller.StartSetUpAction += StartSetUp;
        controller.EnableSetUpAction += EnableSetUp;
        if (SetUpOnDisable)
        {
            controller.DisableSetUpAction += SetUp;
        }
    }

    void StartSetUp()
    {
        started = true;
        if (SetUpOnStart || SetUpOnEnable)
        {
            SetUp();
        }
    }

    void EnableSetUp()
    {
        // The first enable comes before the controller's Start (and may come before this Awake),
        // so it is left to StartSetUp.
        if (started && SetUpOnEnable)
        {
            SetUp();
        }
    }

    public abstract void SetUp();
}
