/*
 * Tracks how many proof attempts remain for a level, shows them as a row of icons and refills them
 * over time. StartProof reads the stored count and timestamp. The first run stores the server
 * time; later runs turn the seconds elapsed since then into new chances and set the panel timer to
 * the remainder. AddChance and UseChance keep the count in range, save it under a per-level key
 * and redraw the icons.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class ProofGamePanelController : MonoBehaviour
{
    /// <summary>
    /// Unused marks an available chance and Used marks a spent one.
    /// </summary>
    public Sprite Unused, Used;
    public  bool IsFull { get
        {
            return MaxChance <= CurrentChance;
        } }
    /// <summary>
    /// Icons indexed by chance; the redraw loops need at least MaxChance entries.
    /// </summary>
    public GameObject[] ChanceList;
    public  GameObject CharacterRoot;
    /// <summary>
    /// 给线索面板之一用的计时器
    /// </summary>
    public ProofPanelTimeScirpt timeScirpt;
    int MaxChance;
    int CurrentChance;
    int Level;
    public Callback CB;
    public int CheckPointID;
    public string timeURL = "http://cgi.im.qq.com/cgi-bin/cgi_svrtime";
 
    public delegate void Callback();
    #region

    IEnumerator SaveTime()
    {
        using (WWW www = new WWW(timeURL))
        {
            while (!www.isDone)
            {
                yield return null;
            }
            SQLManager.GetInstance().SetOtherInfo("ProofTime" + Level, www.text, 0, 0);
        }
    }
    /// <summary>
    /// Example: saved time 10:00:00, server time 10:02:30 and a timer of 60 give f = 150, so two
    /// chances are added and the timer restarts at 60 - 30 = 30 seconds.
    /// </summary>
    IEnumerator LoadTime(string time)
    {
        using (WWW www = new WWW(timeURL))
        {
            while (!www.isDone)
            {
                yield return null;
            }
            DateTime date1 = SplitTime(time);
            DateTime date2 = SplitTime(www.text);
            int f = Convert.ToInt32(date2.Subtract(date1).TotalSeconds);
            AddChance(f / Convert.ToInt32(timeScirpt.time));
            timeScirpt.SetTime(timeScirpt.time - f % Convert.ToInt32(timeScirpt.time));
        }
    }
    DateTime SplitTime(string dateTime)
    {
        // Turns dash, space and colon into one separator, so the first six fields read as year,
        // month, day, hour, minute and second.
        dateTime = dateTime.Replace("-", "|");
        dateTime = dateTime.Replace(" ", "|");
        dateTime = dateTime.Replace(":", "|");

        string[] s = dateTime.Split('|');
        int year = int.Parse(s[0]);
        int month = int.Parse(s[1]);
        int day = int.Parse(s[2]);
        int hour = int.Parse(s[3]);
        int mintue = int.Parse(s[4]);
        int second = int.Parse(s[5]);

        return new DateTime(year, month, day, hour, mintue, second);
    }
    #endregion
    public void StartProof(int level,int maxChance,string Character,int checkPointID,Callback cb)
    {
        CB = cb;
        CheckPointID = checkPointID;
        // When no count is stored, the default is maxChance, so a level starts with every chance
        // available.
        int currentChance = Convert.ToInt32(SQLManager.GetInstance().GetOtherInfo("ProofChance" + level, string.Empty+maxChance,0,0));
        string time = SQLManager.GetInstance().GetOtherInfo("ProofTime" + level, string.Empty,0,0);
        MaxChance = maxChance;
        CurrentChance = currentChance;
        Level = level;
        for(int i = 0; i < CurrentChance; i++)
        {
            ChanceList[i].GetComponent<Image>().sprite = Unused;
            ChanceList[i].GetComponent<Image>().SetNativeSize();
        }
        for (int i = CurrentChance; i < MaxChance; i++)
        {
            ChanceList[i].GetComponent<Image>().sprite = Used;
            ChanceList[i].GetComponent<Image>().SetNativeSize();
        }
        // An empty stored time means no timestamp exists yet, so the current time is saved instead
        // of refilling.
        if (time != string.Empty)
        {
            StartCoroutine(LoadTime(time));
        }
        else
        {
            StartCoroutine(SaveTime());
        }
        GameObject go = Instantiate(Resources.Load<GameObject>("avatar/"+Character), CharacterRoot.transform);
        go.transform.localPosition = Vector3.zero;    
    }
    public void AddChance(int add)
    {
     
        // Example: MaxChance 3, CurrentChance 2 and add 5 give 7, which is clamped back to 3. The
        // timestamp is saved again, so the next refill counts from now.
        if (!IsFull&&add>0)
        {
            CurrentChance += add;
            if (IsFull)
            {
                CurrentChance = MaxChance;
            }
            SQLManager.GetInstance().SetOtherInfo("ProofChance" + Level, ""+CurrentChance, 0,0);
            StartCoroutine(SaveTime());
            for (int i = 0; i < CurrentChance; i++)
            {
                ChanceList[i].GetComponent<Image>().sprite = Unused;
                ChanceList[i].GetComponent<Image>().SetNativeSize();
            }
            for (int i = CurrentChance; i < MaxChance; i++)
            {
                ChanceList[i].GetComponent<Image>().sprite = Used;
                ChanceList[i].GetComponent<Image>().SetNativeSize();
            }
        }
       

    }
    public bool UseChance()
    {
        // Returns false and changes nothing when no chance is left. The stored timestamp is not
        // touched here.
        if (CurrentChance == 0)
        {
            return false;
        }
        else
        {
            CurrentChance -= 1;
            SQLManager.GetInstance().SetOtherInfo("ProofChance" + Level, "" + CurrentChance, 0, 0);
        }
      
  
        for (int i = 0; i < CurrentChance; i++)
        {
            ChanceList[i].GetComponent<Image>().sprite = Unused;
            ChanceList[i].GetComponent<Image>().SetNativeSize();
        }
        for (int i = CurrentChance; i < MaxChance; i++)
        {
            ChanceList[i].GetComponent<Image>().sprite = Used;
            ChanceList[i].GetComponent<Image>().SetNativeSize();
        }
        return true;
    }
   
}
