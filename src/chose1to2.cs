/*
 * On each enable, hides every entry of seleRoot and activates one picked at random; Random.Range
 * with ints excludes its upper bound, so any entry can be chosen.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class chose1to2 : baseGuizi
{ 
    public Transform[] seleRoot;

    private void OnEnable()
    {
        base.OnEnable();
        for (var i = 0; i < seleRoot.Length; i++)
        {
            seleRoot[i].gameObject.SetActive(false);
        }

        int index = Random.Range(0, seleRoot.Length);
        seleRoot[index].gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    { }
}
