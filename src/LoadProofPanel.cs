/*
 * Starts the proof screen each time this object is enabled. It passes its level, chance and
 * checkpoint settings, plus a callback that opens the level view.
 */
using UnityEngine;

public class LoadProofPanel : baseGuizi
{
    public int level;
    public int maxChance;
    public int completeCheckpoint;
    public string Character;

    private void OnEnable()
    {
        base.OnEnable();
        GameManager.GetInstance().showProof(level, maxChance, Character, completeCheckpoint, CallBack);

        print("ProofStart:"+completeCheckpoint);

        gameObject.SetActive(false);//附加到脚本上的游戏物体用过一次即消耗
    }

    private void CallBack()
    {
        if (GetCanOp()) //这是为了保证一次有效操作
        {
            onOpen();//这是到本关卡的View面板
        }
    }
}
