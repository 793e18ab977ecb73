using UnityEngine;

// The avatar and closing half of the talk panel.
public partial class readMessagePanel
{
    /// <summary>
    /// Shows the avatars of the characters on screen for the current sentence, the speaker in
    /// front; the others stay hidden.
    /// </summary>
    void showAvatarProfb()
    {
        for (int i = 0; i < OtherTalkRoot.childCount; i++)
        {
            Transform t = OtherTalkRoot.GetChild(i);
            t.gameObject.SetActive(currentSentence.ShowingCharacter.Exists(c => c.ID == t.name));
        }
        string id = currentSentence.TalkingCharacter.ID;
        if (id != string.Empty && OtherTalkRoot.Find(id) != null)
        {
            OtherTalkRoot.Find(id).gameObject.SetActive(true);
            OtherTalkRoot.Find(id).SetAsLastSibling();
        }
    }

    public void close()
    {
        if (callB != null)
        {
            callB();
        }
        Destroy(gameObject);
    }
}
