using UnityEngine;

/// <summary>
/// The scrolling map of scene panel "scene"+n: content is put back at the x saved as
/// "pos_scene"+n+"_"+level when the scene is built.
/// </summary>
public class MoveMap : MonoBehaviour
{
    public Transform content;

    void Awake()
    {
        string key = "pos_scene" + name.Substring("scene".Length) + "_" + GameManager.cur_level;
        setPos(PlayerPrefs.GetFloat(key, content.localPosition.x));
    }

    public void setPos(float x)
    {
        content.localPosition = new Vector3(x, content.localPosition.y, content.localPosition.z);
    }
}
