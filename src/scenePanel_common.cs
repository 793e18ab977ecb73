using UnityEngine;

/// <summary>
/// A scene panel of a level, named "scene"+n. root holds its hotspots ("btn_"+name) and cabinets;
/// when the scene is built they take the show/hide rules saved for this scene and level.
/// </summary>
public class scenePanel_common : MonoBehaviour
{
    public Transform root;

    void Awake()
    {
        PanelManager.GetInstance().addPanel(transform);
        int scene = int.Parse(name.Substring("scene".Length));
        for (int i = 0; i < root.childCount; i++)
        {
            Transform btn = root.GetChild(i);
            if (btn.name.StartsWith("btn_"))
            {
                int rule = SQLManager.GetInstance().GetCanOpenState(btn.name.Substring("btn_".Length), scene, GameManager.cur_level);
                if (rule != -1)
                {
                    btn.gameObject.SetActive(rule == 1);
                }
            }
        }
        // The cabinets that steps opened or closed (baseGuizi.guiziPath, "openGuiziRoot/<index>").
        Transform guizis = root.Find("openGuiziRoot");
        if (guizis != null)
        {
            foreach (Transform guizi in guizis)
            {
                int state = SQLManager.GetInstance().GetGuiZiState(int.Parse(guizi.name), GameManager.cur_level, scene);
                if (state != -1)
                {
                    guizi.gameObject.SetActive(state == 1);
                }
            }
        }
    }
}
