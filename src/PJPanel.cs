/*
 * Shows a rating-request popup. On start it grows its background into view, hooks its three
 * buttons to Click and fills its four labels in the device language. The refuse and close buttons
 * only destroy the popup. The rate button destroys it and then calls GameManager's goToPJ. The
 * four Text fields must be assigned before Start, since changeText writes to all of them.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PJPanel : MonoBehaviour {
    /// <summary>
    /// Looked up under bg in Start; Click compares the pressed object's transform against these
    /// three.
    /// </summary>
    Transform jujue_btn;
    Transform pj_btn;
    Transform close_btn;

    public Text tex1;
    public Text tex2;
    public Text btnText1;
    public Text btnText2;

    // Use this for initialization
    void Start () {
        jujue_btn = this.transform.Find("bg/jujue");
        pj_btn = this.transform.Find("bg/goto");
        close_btn = this.transform.Find("bg/close");

        // Tweens bg to full scale over half a second, starting from whatever scale it already has.
        this.transform.Find("bg").DOScale(new Vector3(1,1,1), .5f);

        // All three buttons are registered with the same handler names, so Click must tell them
        // apart by transform.
        EventInterface.AddOnEvent(pj_btn.gameObject, this.gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(close_btn.gameObject, this.gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(jujue_btn.gameObject, this.gameObject, "Click", "onClick");
        changeText();
    }

    public void Click(GameObject go)
    {
        // The click sound plays for every routed click, even one that matches none of the buttons.
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");

        Transform t = go.transform;
        if (t == close_btn || t == jujue_btn)
        {
            Object.Destroy(this.gameObject);
        }
        else if (t == pj_btn)
        {
            // Unity defers Destroy to the end of the frame, so goToPJ still runs in this frame
            // after the popup is marked for removal.
            Object.Destroy(this.gameObject);
            GameManager.GetInstance().goToPJ();
        }
    }

    void changeText()
    {
        // Matches the SystemLanguage enum name as a string. Chinese and ChineseSimplified share
        // the simplified text, and any unlisted language, such as Spanish, falls through to the
        // English default.
        switch (Application.systemLanguage.ToString())
        {
            case "ChineseSimplified"://简体中文
                tex1.text = "感谢您下载我们的游戏\n\n诚恳的邀请给个评价";
                tex2.text = "已评价请忽略";
                btnText1.text = "拒绝";
                btnText2.text = "评价";
                break;
            case "Korean"://韩语                                
                tex1.text = "우리의 게임을 다운로드 해 주셔서 감사합니다\n\n성실한 초대 평가할";
                tex2.text = "무시이 평가되었다";
                btnText1.text = "거부";
                btnText2.text = "평가";
                break;
            case "Chinese"://中文                                  
                tex1.text = "感谢您下载我们的游戏\n\n诚恳的邀请给个评价";
                tex2.text = "已评价请忽略";
                btnText1.text = "拒绝";
                btnText2.text = "评价";
                break;
            case "English"://英语                                 
                tex1.text = "Thank you for downloading our game\n\nSincere invitation to an evaluation";
                tex2.text = "Has been rated please ignore";
                btnText1.text = "Refuse";
                btnText2.text = "Evaluation";
                break;
            case "French"://法语
                tex1.text = "Merci de télécharger nos jeux\n\nUne invitation sincère à évaluer";
                tex2.text = "Il a été évalué Ignorer";
                btnText1.text = "refuser";
                btnText2.text = "évaluer";
                break;
            case "German"://德语
                tex1.text = "Vielen Dank für das Herunterladen unserer Spiele\n\nEine aufrichtige Einladung zu bewerten";
                tex2.text = "Es wurde Ignorieren bewertet";
                btnText1.text = "abschlagen";
                btnText2.text = "bewerten";
                break;
            case "Japanese"://日本語                                
                tex1.text = "私たちのゲームをダウンロードしていただき、ありがとうございます\n\n評価する誠実な招待状";
                tex2.text = "無視することが評価されました";
                btnText1.text = "断ります";
                btnText2.text = "評価します";
                break;
            case "Russian"://俄语
                tex1.text = "Благодарим Вас за загрузку наших игр\n\nИскреннее приглашение оценить";
                tex2.text = "Это было оценено Игнорируйте";
                btnText1.text = "отказываться";
                btnText2.text = "оценивать";
                break;
            case "ChineseTraditional"://繁体
                tex1.text = "感謝您下載我們的遊戲\n\n誠懇的邀請給個評價";
                tex2.text = "已評價請忽略";
                btnText1.text = "拒絕";
                btnText2.text = "評價";
                break;
            default://英文
                tex1.text = "Thank you for downloading our game\n\nSincere invitation to an evaluation";
                tex2.text = "Has been rated please ignore";
                btnText1.text = "Refuse";
                btnText2.text = "Evaluation";
                break;
        }
    }
}
