/*
 * Holds one state per child book slot, restores them into the child PutBookScirpt components on
 * Start, and saves the whole list whenever a slot reports a change. The first time the list equals
 * AnwserStates, it gives the reward item and saves a flag so the item is given only once.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PutBookController : MonoBehaviour
{

    public string GetItemName;
    public Transform ItemObject;

    public int[] AnwserStates;
    private List<int> States;

    private bool GetItem;

    void Start()
    {
        string path = SQLManager.GetInstance().GetOtherInfo("PutBookState", string.Empty, 3, 3);
        string gitem = SQLManager.GetInstance().GetOtherInfo("PutBookGetItem", string.Empty, 3, 3);

        if (path == string.Empty)
        {
            // Without a save, five zero states mark every slot empty; the loop below needs one
            // state per child.
            States = new List<int>(new int[5]);

        }
        else
        {
            States = JsonConvert.DeserializeObject<List<int>>(path);
        }


        if (gitem == string.Empty)
        {
            GetItem = false;
        }
        else
        {
            GetItem = true;
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<PutBookScirpt>().SetState(States[i]);
        }
    }

    public void PutBookStateChange(PutBookScirpt scirpt)
    {

        States[scirpt.transform.GetSiblingIndex()] = scirpt.State;

        SQLManager.GetInstance().SetOtherInfo("PutBookState", JsonConvert.SerializeObject(States), 3, 3);

        if (!GetItem)
        {
            // SequenceEqual needs the same length and order, so every slot must hold its exact
            // book.
            if (States.SequenceEqual(AnwserStates))
            {
                gameSceneManager.instance.getItem(ItemObject, GetItemName, 1);
                SQLManager.GetInstance().SetOtherInfo("PutBookGetItem", "1", 3, 3);
                GetItem = true;
            }

        }

    }
}
