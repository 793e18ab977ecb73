/*
 * Shows a detail panel with the name, description and sprite of the selected scene object's item,
 * and lets a clicked object combine with it. Click handles three cases. The return button fades
 * and shrinks the panel and then goes back through lastPanel. On level 10, the button named "1"
 * either hands out a new item or shows an error, depending on the shown item. Any other clicked
 * object without children replaces the shown item and is added to ItemManager, while one with
 * children triggers ShowError.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Threading.Tasks;
using System.Linq;
using System;
using OSA.SocialIntegration.Examples;

public class common_show_zhi : MonoBehaviour
{
    public Text Name;
    public Text Description;
    public Transform btn_return;
    public Transform MainImage;

    public Transform Panel;
    public Transform CombineItem;
    public Transform Error;
    public Transform GetDisjoinItem;
    public Transform CombineItem1;
    public Transform CombineItem2;
    public Transform CombineEffect;
    public Transform NewItem;
    bool isInit = false;
    /// <summary>
    /// Data of the shown item, set by show; Click reads its Name on level 10.
    /// </summary>
    ItemManager.GameItem selectedItem;
    public Transform NewItemGet;

    bool acting = false;
    /// <summary>
    /// Setting Acting also toggles the return button's raycastTarget, so the button cannot be
    /// pressed while Acting is true.
    /// </summary>
    bool Acting { get => acting; set { this.btn_return.GetComponent<Image>().raycastTarget = !value; acting = value; } }
    // Use this for initialization
    void Start()
    {
        btn_return.gameObject.SetActive(false);
        show();
        EventInterface.AddOnEvent(btn_return.gameObject, gameObject, "Click", "onClick");
    }

    private void OnEnable()
    {
        btn_return.GetComponent<Image>().raycastTarget = true;
        // Resets alpha and scale on every enable, because closing leaves the panel faded out and
        // at zero scale.
        Panel.GetComponent<CanvasGroup>().DOFade(1, 0);
        Panel.GetComponent<Image>().DOFade(0.7f, 0);
        Panel.localScale = Vector3.zero;
        Panel.GetComponent<Image>().DOFade(0.7f, 0);

        Panel.DOScale(Vector3.one, GameManager.sceneAnimTime).SetEase(Ease.OutBack).OnKill(() =>
        {
            btn_return.gameObject.SetActive(true);
        });
    }


    public void show()
    {
        string selectedItemName = null;
        try
        {
            // A failed lookup, such as GetSelectOBJ returning null, falls back to the name of the
            // sprite already on MainImage.
            selectedItemName = gameSceneManager.instance.GetSelectOBJ().name;
        }
        catch (Exception)
        {
            selectedItemName = this.MainImage.GetComponent<Image>().sprite.name;
        }
        if (selectedItemName != null)
        {
            string tempStr = "item" + GameManager.cur_level + "/";

            // Example: level 4 and the item name key try item4/key first, then item1/key.
            Sprite sp = Resources.Load(tempStr + selectedItemName, typeof(Sprite)) as Sprite;

            if (sp == null)
            {
                tempStr = "item" + 1 + "/";

                sp = Resources.Load(tempStr + selectedItemName, typeof(Sprite)) as Sprite;
            }


            //是否找到资源
            if (sp == null)
            {
                print("没有找到资源" + selectedItemName);
                return;
            }
            // Item data is fetched only once a sprite was found, so a missing sprite leaves the
            // previous texts and selectedItem unchanged.
            selectedItem = ItemManager.Instance.GetItem(selectedItemName);
            this.Name.text = selectedItem.Name;
            this.Description.text = selectedItem.Description;
            this.MainImage.GetComponent<Image>().sprite = sp;
            this.MainImage.GetComponent<Image>().SetNativeSize();
        }
    }

    private void OnDisable()
    {
        // Clears the combine preview so the next opening starts without it.
        this.CombineItem.GetComponent<Image>().sprite = null;
        this.CombineItem.gameObject.SetActive(false);
    }
    /// <summary>
    /// 点击按钮进行拼合
    /// </summary>
    /// <param name="go">被点击的对象</param>
    public async void Click(GameObject go)
    {
        Transform tr = go.transform;
        if (tr == btn_return)
        {
            CombineEffect.gameObject.SetActive(false);
            btn_return.gameObject.SetActive(false);
            audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
            Panel.GetComponent<Image>().DOFade(0f, GameManager.sceneAnimTime);
            Panel.GetComponent<CanvasGroup>().DOFade(0f, 0.7f);
            Panel.DOScale(new Vector3(0f, 0f, 0f), 0.2f).SetEase(Ease.InBack).OnKill(over);
            return;
        }


        // On level 10, button "1" works only when the shown item has the given name; any other
        // item shows the error.
        if (GameManager.cur_level == 10 && tr.name == "1"  )
        {
            if(selectedItem.Name=="离开信")
            {
                // Saves the world position before reparenting and applies it again, so NewItem
                // stays where it was shown.
                var pos = this.NewItem.parent.position;
                this.NewItem.SetParent(this.Panel);
                this.NewItem.transform.position = pos;
                this.NewItem.gameObject.SetActive(true);
                this.NewItem.GetComponent<Image>().raycastTarget = true;
                this.GetDisjoinItem.gameObject.SetActive(false);
                ItemManager.Instance.AddItem(TalkManager.Instance.GetTalkById(141).description4);
                // Disabling this object also runs OnDisable, which clears the combine preview.
                gameObject.SetActive(false);
            }
            else
            {
                ShowError();
            }
            return;
        }
        // Objects with no children are combinable items carrying ItemInfo1, and the one named
        // reef10-16 is ignored.
        if (tr.transform.childCount == 0)
        {
            if (go.GetComponent<ItemInfo1>().data.name == "reef10-16")
            {
                return;
            }
            this.MainImage.GetComponent<Animator>().SetTrigger("Combine");
            var clickFish = go.GetComponent<ItemInfo1>();
            this.NewItemGet.gameObject.SetActive(true);
            this.NewItemGet.GetComponent<Image>().raycastTarget = true;
            this.CombineEffect.gameObject.SetActive(true);
            this.MainImage.gameObject.SetActive(true);
            // The main image takes the sprite currently on CombineItem, not one taken from the
            // clicked object.
            this.MainImage.GetComponent<Image>().sprite = this.CombineItem.GetComponent<Image>().sprite;
            ItemManager.Instance.AddItem(clickFish.data.name);
            // Must run before Description.text is replaced below, because the old description is
            // the value removed from recycleItems.
            if (ItemManager.Instance.recycleItems.Any(e => e == this.Description.text))
            {
                ItemManager.Instance.recycleItems.Remove(this.Description.text);
            }
            this.Description.text = clickFish.data.text;
        }
        else
        {
            ShowError();
            return;

        }

    }

    /// <summary>
    /// Click does not await this, so Click returns while the shake runs. Shows the error at full
    /// alpha, nudges the panel 3 units right and plays its DOTweenAnimation for 300 ms. It then
    /// fades the error over 0.7 s while snapping the panel back to local zero, and hides the error
    /// after another 700 ms.
    /// </summary>
    async void ShowError()
    {
        Acting = true;
        Error.gameObject.SetActive(true);
        Error.GetComponent<Image>().DOFade(1, 0);
        Error.GetChild(0).GetComponent<Text>().DOFade(1, 0);
        Panel.transform.localPosition += new Vector3(3,0,0);
        Panel.GetComponent<DOTweenAnimation>().DOPlay();
        await Task.Delay(300);
        Panel.GetComponent<DOTweenAnimation>().DOPause();
        Error.GetComponent<Image>().DOFade(0,0.7f);
        Error.GetChild(0).GetComponent<Text>().DOFade(0, 0.7f);
        Panel.transform.localPosition =Vector3.zero;
        await Task.Delay(700);
        Error.gameObject.SetActive(false);
        Acting = false;
    }


    void over()
    {
        gameSceneManager.instance.lastPanel(false, false);
    }
}
