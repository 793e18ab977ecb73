/*
 * A lazily created singleton that survives scene loads keeps two AudioSources on its object: one
 * plays effects as overlapping one-shots, the other plays one looping music clip that each
 * PlayMainMuisc call replaces.
 */
using UnityEngine;

/// <summary>
/// Plays the sound effects and the looping background music, loaded from Resources by path.
/// </summary>
public class audioManager : MonoBehaviour
{
    static audioManager instance;
    AudioSource effectSource;
    AudioSource musicSource;

    public static audioManager GetInstance()
    {
        if (instance == null)
        {
            instance = new GameObject("audioManager").AddComponent<audioManager>();
        }
        return instance;
    }

    void Awake()
    {
        // Awake sets instance too, so a copy placed in a scene becomes the instance; when
        // GetInstance creates the object, AddComponent runs Awake before it returns.
        instance = this;
        DontDestroyOnLoad(gameObject);
        effectSource = gameObject.AddComponent<AudioSource>();
        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.loop = true;
    }

    public void PlaySoundEffect(string path)
    {
        effectSource.PlayOneShot(Resources.Load<AudioClip>(path));
    }

    public void PlayMainMuisc(string path)
    {
        musicSource.clip = Resources.Load<AudioClip>(path);
        musicSource.Play();
    }
}
