using UnityEngine;

/// <summary>
/// The walkthrough: one child of pages a page. It opens at the page the last finished step set
/// for the level.
/// </summary>
public class helpPanel : MonoBehaviour
{
    public Transform pages;

    public static void changeCurPage(int page)
    {
        PlayerPrefs.SetInt("helpPage" + GameManager.cur_level, page);
    }

    void OnEnable()
    {
        int page = PlayerPrefs.GetInt("helpPage" + GameManager.cur_level, 1);
        for (int i = 0; i < pages.childCount; i++)
        {
            pages.GetChild(i).gameObject.SetActive(i == page - 1);
        }
    }
}
