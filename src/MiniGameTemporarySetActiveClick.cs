using UnityEngine;
using System.Threading.Tasks;

/// <summary>
/// 点击后显示退出
/// </summary>
public class MiniGameTemporarySetActiveClick : MiniGameNodeClick
{
    /// <summary>
    /// 开始延迟
    /// </summary>
    public int StartDelay;
    /// <summary>
    ///  持续时间
    /// </summary>
    public int Duration;
    /// <summary>
    /// 显示的物体
    /// </summary>
    public GameObject GO;

    /// <summary>
    /// 等待开始前物体是否激活
    /// </summary>
    public bool Active;

    /// <summary>
    /// Delays are in milliseconds. GO shows Active after StartDelay, then always ends in the
    /// opposite state once Duration has passed.
    /// </summary>
    public override async Task NodeClick(GameObject clickedGO)
    {
        await Task.Delay(StartDelay);
        GO.SetActive(Active);
        await Task.Delay(Duration);
        GO.SetActive(!Active);
    }
}
