/*
 * Once per second it shows the child Button while ADManager reports an ad ready and hides it
 * otherwise. While GameManager.cur_level is 0 the button is left as it is.
 */
using UnityEngine;

public class showADMoveImage : MonoBehaviour {
    float tick;
	// Use this for initialization
	void Start () {
        tick = 0;
    }
	
	// Update is called once per frame
	void Update () {
        tick += Time.deltaTime;
        if (tick >= 1)
        {
            check();
            tick = 0;
        }
	}
    void check()
    {
        if(GameManager.cur_level==0)
        {
            return;
        }
        if (GetInstance<ADManager>.Instance().AdIsReady())
        {
            this.transform.Find("Button").gameObject.SetActive(true);
        }
        else
        {
            this.transform.Find("Button").gameObject.SetActive(false);
        }
    }
}
