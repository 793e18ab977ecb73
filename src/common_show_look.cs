/*
 * Pops up a full-size picture of the selected scene object whose name contains LookItem, loaded
 * from Resources under item{cur_level}/ by that name. Enabling dims the background to 0.7 alpha
 * and scales the picture up from zero with an OutBack ease, showing the return button when that
 * tween ends. Pressing return hides the button, shrinks the picture and then closes the panel
 * through lastPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class common_show_look : MonoBehaviour
{

    Transform btn_return;
    Transform image;
    bool isInit = false;
    // Use this for initialization
    void Start()
    {
        btn_return = transform.Find("return");
        btn_return.gameObject.SetActive(false);
        image = transform.Find("image");
        show();

        EventInterface.AddOnEvent(btn_return.gameObject, gameObject, "Click", "onClick");
    }

    private void OnEnable()
    {
        if (!isInit)
        {
            transform.GetComponent<Image>().DOFade(0.7f, 0);
            // Unity runs OnEnable before Start on first activation, so the children may not have
            // been looked up yet at this point.
            if (image == null)
            {
                image = transform.Find("image");
                btn_return = transform.Find("return");
            }
            image.localScale = Vector3.zero;
        }

        image.DOScale(new Vector3(1f, 1f, 1f), GameManager.sceneAnimTime).SetEase(Ease.OutBack).OnKill(() =>
        {
            btn_return.gameObject.SetActive(true);
        });

    }

    public void show()
    {
        GameObject selectOBJ = gameSceneManager.instance.GetSelectOBJ();
        if (selectOBJ != null && selectOBJ.name.Contains("LookItem"))
        {
            // Example: level 3 and an object named LookItem2 load item3/LookItem2.
            string tempStr = "item" + GameManager.cur_level + "/";

            Sprite sp = Resources.Load(tempStr + selectOBJ.name, typeof(Sprite)) as Sprite;

            //是否找到资源
            if (sp == null)
            {
                print("没有找到资源" + selectOBJ.name);
                return;
            }

            image = transform.Find("image");
            image.GetComponent<Image>().sprite = sp;
            image.GetComponent<Image>().SetNativeSize();

        }
    }

    public void Click(GameObject go)
    {
        Transform tr = go.transform;
        if (tr == btn_return)
        {
            btn_return.gameObject.SetActive(false);
            audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
            // over runs from OnKill, once the shrink tween has ended.
            image.DOScale(new Vector3(0f, 0f, 0f), 0.2f).SetEase(Ease.InBack).OnKill(over);
        }
    }

    void over()
    {
        gameSceneManager.instance.lastPanel(false, false);
    }
}
