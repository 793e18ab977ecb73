/*
 * Each frame, in edit mode too, keys every baseGuizi below this object by level, object name and
 * 1-based order, and saves its active state as its default.
 */
using UnityEngine;


[ExecuteInEditMode]
public class AutoSetKeys : MonoBehaviour {
    public int LevelInGame;

    void Update()
    {
        var i = 1;
        foreach(var each in transform.GetComponentsInChildren<baseGuizi>(true))
        {
            each.saveOpenInfoKey = "g" + LevelInGame + "_" + transform.name + "_" + i++;
            each.DefaultValue = each.gameObject.activeSelf;
        }
    }
}
