/*
 * Each time the object is enabled, starts the main music track at music/ plus musicName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChangeBackgroundMusic : MonoBehaviour
{
    public string musicName;

    void OnEnable()
    {
        audioManager.GetInstance().PlayMainMuisc("music/" + musicName);
    }
}
