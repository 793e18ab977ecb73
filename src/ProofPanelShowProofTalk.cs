/*
 * On completion, presents the focused item as proof. It spends a chance, records the item in the
 * history, hides the panel and opens the item's talk. The talk's callback reopens the panel and
 * finishes it when the checkpoint is clear.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Threading.Tasks;

public class ProofPanelShowProofTalk : MiniGameCompleteAction
{
    public Image focusImage;
    public GameObject panel;
    public GameObject[] gos;


    public async override Task OnComplete()
    {
        if (focusImage.sprite != null)
        {
    
            ProofGamePanelController controller = panel.GetComponent<ProofGamePanelController>();

            // Without a controller the proof is free; otherwise a chance must be spent. At zero,
            // the second UseChance call below also returns false without side effects, so gos are
            // shown.
            if (!controller||controller.UseChance())
            {
                ItemManager.GameItem item = ItemManager.Instance.GetItem(focusImage.sprite.name);
                ProofHistoryManager.Instance.AddProof(item.ID);
                panel.SetActive(false);
                GameManager.GetInstance().showTalk(item.ProofTalk.ID, CallBack, "Canvas_talk/Root", true);
            }
            else if(controller&&!controller.UseChance())
            {
                foreach(GameObject g in gos)
                {
                    g.SetActive(true);
                }
            }
            
        }
    }
    public void CallBack()
    {
        panel.SetActive(true);
        ProofGamePanelController controller = panel.GetComponent<ProofGamePanelController>();
        if (controller&&CheckpointManager.Instance.GetCheckpoint(controller.CheckPointID).IsAllClear)
        {
            controller.CB();
            Destroy(panel);
        }

    }
}
