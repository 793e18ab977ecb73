/*
 * Toggles an overlay child named Activation on the clicked node, creating it on the first click.
 */
using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MiniGameSwitchAcitivationClick : MiniGameNodeClick
{
    public override async Task NodeClick(GameObject clickedGO)
    {
        var activation = clickedGO.transform.Find("Activation");
        if (activation)
        {
            activation.gameObject.SetActive(!activation.gameObject.activeSelf);
        }
        else
        {
            // The first click builds the overlay as a non-raycast clone centered on the node and
            // made fully opaque at once; later clicks only flip its active state.
            var go = Instantiate(clickedGO, clickedGO.transform);
            go.name = "Activation";
            go.GetComponent<Image>().raycastTarget = false;
            go.transform.localPosition = Vector3.zero;
            go.GetComponent<Image>().DOFade(1, 0);
        }

    }
}
