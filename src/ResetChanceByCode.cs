/*
 * Compares the typed text, upper-cased, with two fixed codes. Each code works once: the first use
 * sets a PlayerPrefs flag under the code's own key and adds six chances to the controller. A used
 * code or an unknown text only clears the field and shows a message in its placeholder.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResetChanceByCode : MonoBehaviour
{
    public ProofGamePanelController controller;
    public InputField input;




    /// <summary>
    /// 验证兑换码 重置游戏机会
    /// </summary>
    public void CheckCode()
    {
        if (input.text.ToUpper() == "HD02LYJ8")
        {
            // GetInt returns 0 for a key never set, so a code counts as unused until it is
            // redeemed on this device.
            if (PlayerPrefs.GetInt("HD02LYJ8") == 0)
            {
                PlayerPrefs.SetInt("HD02LYJ8", 1);
                input.text = string.Empty;
                ((Text)input.placeholder).text = "兑换成功";
                controller.AddChance(6);
            }
            else
            {
                input.text = string.Empty;
                ((Text)input.placeholder).text = "此兑换码已被使用";
            }
        }
        else if(input.text.ToUpper()== "LBSLB711")
        {
            if (PlayerPrefs.GetInt("LBSLB711") == 0)
            {
                PlayerPrefs.SetInt("LBSLB711", 1);
                input.text = string.Empty;
                ((Text)input.placeholder).text = "兑换成功";
                controller.AddChance(6);
            }
            else
            {
                input.text = string.Empty;
                ((Text)input.placeholder).text = "此兑换码已被使用";
            }
        }
        else
        {
            input.text = string.Empty;
            ((Text)input.placeholder).text = "无效的兑换码";
        }
    }
}
