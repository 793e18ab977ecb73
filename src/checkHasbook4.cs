using UnityEngine;
public class checkHasbook4 : MonoBehaviour
{
    public GameObject[] gos;
    // Use this for initialization
    void Start()
    {
        // Shows the objects only once the lookBoos4 flag has been saved as 1.
        if (PlayerPrefs.GetInt("lookBoos4", 0) == 1)
        {
            for (int i = 0; i < gos.Length; i++)
            {
                gos[i].gameObject.SetActive(true);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
