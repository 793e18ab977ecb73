using UnityEngine;

/// <summary>
/// On enable, opens the panel named str and then deactivates itself, so it fires again on each
/// re-enable.
/// </summary>
public class enterTX : MonoBehaviour {
    public string str;

    private void OnEnable()
    {
        gameSceneManager.instance.showPanel(str,true,false);
        this.gameObject.SetActive(false);
    }


    // Update is called once per frame
    void Update () {
		
	}
}
