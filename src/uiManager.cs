using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The inventory bar: a slot under content for each item held, named after the item, with the
/// item's icon in its child "daoju". A click on a slot selects it; a click on the selected slot
/// lets it go.
/// </summary>
public class uiManager : MonoBehaviour
{
    public static uiManager instance;

    /// <summary>
    /// Names of the items held, in the order they came.
    /// </summary>
    public ArrayList itemListName = new ArrayList();

    public Transform content;

    [HideInInspector]
    public GameObject selectOBJ;

    /// <summary>
    /// The bar is filled from the items saved for the current level.
    /// </summary>
    void Awake()
    {
        instance = this;
        foreach (string itemName in SQLManager.GetInstance().GetAllItems())
        {
            addItem(itemName);
        }
    }

    /// <summary>
    /// Returns the item's slot, made when the item is new to the bar.
    /// </summary>
    public Transform addItem(string itemName)
    {
        if (itemListName.Contains(itemName))
        {
            return content.Find(itemName);
        }
        itemListName.Add(itemName);

        GameObject slot = new GameObject(itemName);
        slot.AddComponent<Image>();
        slot.transform.SetParent(content, false);
        GameObject daoju = new GameObject("daoju");
        daoju.AddComponent<Image>().sprite = Resources.Load<Sprite>("item" + GameManager.cur_level + "/" + itemName);
        daoju.transform.SetParent(slot.transform, false);
        NewEventInterface.AddOnEvent(slot.transform, selectItem);
        return slot.transform;
    }

    public void removeItem(string itemName)
    {
        if (!itemListName.Contains(itemName))
        {
            return;
        }
        itemListName.Remove(itemName);
        Transform slot = content.Find(itemName);
        if (selectOBJ == slot.gameObject)
        {
            selectOBJ = null;
        }
        // Taken out of the bar at once; the object itself goes at the end of the frame.
        slot.SetParent(null);
        Destroy(slot.gameObject);
    }

    void selectItem(Transform slot)
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        selectOBJ = selectOBJ == slot.gameObject ? null : slot.gameObject;
    }
}
