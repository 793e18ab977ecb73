using UnityEngine;

/// <summary>
/// The door of the title screen; it opens when a level is started.
/// </summary>
public class MenClick : MonoBehaviour
{
    public static MenClick instance;

    void Awake()
    {
        instance = this;
    }

    public void openMen()
    {
        GetComponent<Animator>().SetTrigger("open");
    }
}
