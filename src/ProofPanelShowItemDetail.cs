/*
 * Sets this Text to the description of the item named by the image's sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProofPanelShowItemDetail : MiniGameSetUp
{
    public Image image;
  
    public override void SetUp()
    {
        transform.GetComponent<Text>().text = ItemManager.Instance.GetItem(image.sprite.name).Description;
    }
}
