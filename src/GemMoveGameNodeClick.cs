/*
 * Moves gems between nodes by click. Clicking a gem shows its focus sprite and remembers that
 * node. Clicking an empty node that shares any line with the focused gem slides the gem over, then
 * snaps the node back and swaps the two sprites.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.Threading.Tasks;

public class GemMoveGameNodeClick : MiniGameNodeClick
{

    [System.Serializable]
    public class FocusSpritesGroup
    {
        public Sprite normal;
        public Sprite focus;
    }
    [System.Serializable]
    public class Lines
    {
        public GameObject[] gos;
    }

    GameObject focus;
    public FocusSpritesGroup[] focusSpritesGroups;
    public Lines[] lines;
    public Sprite empty;

    public async override Task NodeClick(GameObject clickedGO)
    {
        if (clickedGO.GetComponent<Image>().sprite== empty)
        {
            if (focus != null && lines.Any(n => n.gos.Contains(clickedGO) && n.gos.Contains(focus)))
            {
                // Restores the normal sprite before moving. The current sprite must be some
                // group's focus sprite, or indexing the empty list throws.
                focus.GetComponent<Image>().sprite = focusSpritesGroups.Where(n => n.focus ==
                focus.GetComponent<Image>().sprite).Select(n => n.normal).ToList()[0];
                focus.GetComponent<Image>().SetNativeSize();

                Vector3 pos = focus.transform.localPosition;
                focus.transform
                    .DOLocalMove(clickedGO.transform.localPosition, .5f)
                     .OnKill(() => {
                         focus.transform.localPosition = pos;
                         clickedGO.GetComponent<Image>().sprite = focus.GetComponent<Image>().sprite;
                         focus.GetComponent<Image>().sprite = empty;
                         focus.GetComponent<Image>().SetNativeSize();
                         clickedGO.GetComponent<Image>().SetNativeSize();
                         focus = null;
                     });
                // Waits a little longer than the 0.5 second tween, so the swap is done before the
                // click returns.
                await Task.Delay(600);
            }
        }
        else
        {
            // Clicking the gem that is already focused first restores its normal sprite and then
            // focuses it again, so it stays selected.
            if (focus != null)
            {
                focus.GetComponent<Image>().sprite = focusSpritesGroups.Where(n => n.focus ==
                focus.GetComponent<Image>().sprite).Select(n => n.normal).ToList()[0];
                focus.GetComponent<Image>().SetNativeSize();
            }
            focus = clickedGO;
            clickedGO.GetComponent<Image>().sprite = focusSpritesGroups.Where(n => n.normal ==
                clickedGO.GetComponent<Image>().sprite).Select(n => n.focus).ToList()[0];
            clickedGO.GetComponent<Image>().SetNativeSize();
        }

    }

  
}
