using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// What a swap does to the two nodes that MiniGameSwapClick on the same object picked.
/// </summary>
public abstract class MiniGameSwapBehavior : MonoBehaviour
{
    protected MiniGameSwapClick swapClick;

    protected void Awake()
    {
        swapClick = GetComponent<MiniGameSwapClick>();
        // This Awake may run before the click part's own, and subclasses read its controller here.
        if (swapClick.controller == null)
        {
            swapClick.controller = GetComponent<MiniGameController>();
        }
        swapClick.SwapBehavior += Swap;
    }

    public abstract Task Swap(GameObject go1, GameObject go2);
}
