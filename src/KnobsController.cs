/*
 * Keeps each child knob's step, indexed by sibling order, and saves it as a JSON list under
 * "KnobsState" after every knob click. When every child knob is at its CorrectState, it shows
 * ClickBtn and sends it a synthetic pointer click.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Newtonsoft.Json;

public class KnobsController : MonoBehaviour
{
    List<int> States;
    public GameObject ClickBtn;
    // Start is called before the first frame update
    void Start()
    {
        string s = SQLManager.GetInstance().GetOtherInfo("KnobsState", string.Empty, 3, 3);
        // With nothing saved, five knobs start at step 0.
        if (s == string.Empty)
            States = new List<int>(new int[5] { 0, 0, 0, 0, 0 });
        else
            States = JsonConvert.DeserializeObject<List<int>>(s);
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<KnobScript>().SetState(States[i]);
        }
    }

    public void Click(KnobScript knob)
    {
        // Only the clicked knob and its neighbours changed, so only those entries are copied back
        // before saving.
        States[knob.transform.GetSiblingIndex()] = knob.State;
        foreach (KnobScript t in knob.KnobsNear)
        {
            States[t.transform.GetSiblingIndex()] = t.State;
        }
        SQLManager.GetInstance().SetOtherInfo("KnobsState", JsonConvert.SerializeObject(States), 3, 3);
        for (int i = 0; i < transform.childCount; i++)
        {
            if(transform.GetChild(i).GetComponent<KnobScript>().State!= transform.GetChild(i).GetComponent<KnobScript>().CorrectState)
            {
                return;
            }
        }
        ClickBtn.SetActive(true);
        var ped = new PointerEventData(EventSystem.current);
        ExecuteEvents.Execute(ClickBtn.gameObject, ped, ExecuteEvents.pointerClickHandler);
    }
}
