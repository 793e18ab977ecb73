/*
 * On completion, only writes its level into the linked ClearLevelData; nothing is cleared here.
 */
using System.Threading.Tasks;

public class SendClearLevel : MiniGameCompleteAction
{
    /// <summary>
    /// 关卡数
    /// </summary>
    public int level;
    public ClearLevelData clear;
    public override async Task OnComplete()
    {
        clear.level = level;
    }
}
