/*
 * Fills each node's first child with the sprite of the matching collected item name. It then shows
 * the first item in the focus panel, or hides the panel when the first node is empty.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Threading.Tasks;
public class ProofPanelLoadItem : MiniGameSetUp
{
    public GameObject FocusImage;
    public async override void SetUp()
    {
        print("读取物品");
        ArrayList itemNames = uiManager.instance.itemListName;
  
        // Needs at least as many nodes as item names. Resources.Load gives null for a missing
        // sprite, and the zero-length fade makes each image fully opaque at once.
        for (int i = 0; i < itemNames.Count; i++)
        {
            controller.Nodes[i].transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("item1/" + itemNames[i].ToString());
            controller.Nodes[i].transform.GetChild(0).GetComponent<Image>().DOFade(1, 0);
        }
        if (controller.Nodes[0].transform.GetChild(0).GetComponent<Image>().sprite != null
            &&FocusImage.GetComponent<Image>().sprite==null)
        {
            FocusImage.GetComponent<Image>().sprite = controller.Nodes[0].transform.GetChild(0).GetComponent<Image>().sprite;
            FocusImage.transform.Find("Text").GetComponent<Text>().text = ItemManager.Instance.GetItem(FocusImage.GetComponent<Image>().sprite.name).Name; 
        }
        else if(controller.Nodes[0].transform.GetChild(0).GetComponent<Image>().sprite == null)
        {
            FocusImage.SetActive(false);
        }
        // After one second, the same sprites and alpha are applied again.
        await Task.Delay(1000);
        for (int i = 0; i < itemNames.Count; i++)
        {
            controller.Nodes[i].transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("item1/" + itemNames[i].ToString());
            controller.Nodes[i].transform.GetChild(0).GetComponent<Image>().DOFade(1, 0);
        }

    }
}
