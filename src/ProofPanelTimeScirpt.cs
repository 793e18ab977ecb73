/*
 * Counts down each frame while the controller is not full and shows the time in the Text on the
 * same object. At zero it adds one chance and restarts from time. While the controller is full,
 * the timer stays reset and the label reads 0:00. Start resets the timer to time, so a SetTime
 * call made before Start is overwritten.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ProofPanelTimeScirpt : MonoBehaviour {
    float timer=0;
    public ProofGamePanelController controller;
    public float time;

    private void Start () {
        timer = time;
    }

    /// <summary>
    /// 启动时设置计时
    /// </summary>
    /// <param name="t"></param>
    public void SetTime(float t)
    {
        timer = t;
    }

    // Update is called once per frame
    void Update () {
        if (controller.IsFull == false)
        {
            timer -= Time.deltaTime;//Only affects 'timer'
            if (timer <= 0)
            {
                controller.AddChance(1);
                timer = time;
                return;
            }
            if (timer != 0)
            {
                // Convert.ToInt32 rounds to the nearest whole number. For example, 125.6 becomes
                // 126 and shows as 2:06, and seconds below 10 get a leading zero.
                int t = Convert.ToInt32(timer);
                if (t % 60 < 10)
                {
                    transform.GetComponent<Text>().text = string.Format("{0}:0{1}", t / 60, t % 60);
                }
                if (t % 60 >= 10)
                {
                    transform.GetComponent<Text>().text = string.Format("{0}:{1}", t / 60, t % 60);
                }
            }
        }
        else
        {
            timer = time;
            transform.GetComponent<Text>().text = "0:00";
        }
    }
}
