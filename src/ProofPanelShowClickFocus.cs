/*
 * Highlights the clicked node by making its Focus child fully opaque and hiding the previous
 * highlight. This happens only when the node's image child holds a sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Threading.Tasks;

public class ProofPanelShowClickFocus: MiniGameNodeClick
{
    Image lastFocus;

    async public override Task NodeClick(GameObject clickedGO)
    {
        if (clickedGO.transform.Find("image").GetComponent<Image>().sprite != null)
        {
            if (lastFocus)
            {
                lastFocus.DOFade(0, 0);
            }
            lastFocus = clickedGO.transform.Find("Focus")
              .GetComponent<Image>();
            lastFocus.DOFade(1, 0);
        }
    }

}
