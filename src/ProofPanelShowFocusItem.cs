/*
 * Copies the clicked node's item sprite into the focus image, labels it with the item name found
 * by sprite name, and activates it. Nodes without a sprite are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Threading.Tasks;
public class ProofPanelShowFocusItem: MiniGameNodeClick
{
    public GameObject focusImage;
    public async override Task NodeClick(GameObject clickedGO)
    {
        Image image = clickedGO.transform.Find("image")
       .GetComponent<Image>();
        if (image.sprite != null)
        {
            focusImage.GetComponent<Image>().sprite = image.sprite;
            focusImage.transform.Find("Text").GetComponent<Text>().text = ItemManager.Instance.GetItem(image.sprite.name).Name;
            focusImage.gameObject.SetActive(true);
        }
    }
  
}
