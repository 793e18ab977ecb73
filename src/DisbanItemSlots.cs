/*
 * On start, adds one overlay named 物品栏遮罩 from Resources as the last child of uiPanel, so it draws
 * above its siblings. It does nothing if such an overlay already exists, if uiPanel is absent, or
 * if the stored CanClickItem info is non-empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DisbanItemSlots : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        var disbanPanel = GameObject.Find("物品栏遮罩");
        if (!disbanPanel)
        {
            if (SQLManager.GetInstance().GetOtherInfo("CanClickItem") == string.Empty)
            {
                var uiPanel = GameObject.Find("uiPanel");
                if (uiPanel)
                {
                    var disban = GameObject.Instantiate(Resources.Load<GameObject>("common/物品栏遮罩"), uiPanel.transform);
                    disban.name = "物品栏遮罩";
                    disban.transform.SetAsLastSibling();
                }
            }
        }

    }
}
