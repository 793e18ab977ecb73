using System.Collections.Generic;
using UnityEngine;
using 框架V2;

/// <summary>
/// One-shot timers on the frame loop. Ids start at 1, so callers can keep 0 for "no timer".
/// </summary>
public class timerManager : MonoBehaviour
{
    static timerManager instance;
    int lastId;
    List<Timer> timers = new List<Timer>();

    public static timerManager GetInstance()
    {
        if (instance == null)
        {
            instance = new GameObject("timerManager").AddComponent<timerManager>();
        }
        return instance;
    }

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public int addTimer(float seconds, Timer.TimerCallback cb, object userData = null)
    {
        lastId++;
        timers.Add(new Timer(lastId, seconds, cb, userData));
        return lastId;
    }

    public void cancelTimer(int id)
    {
        timers.RemoveAll(t => t.id == id);
    }

    /// <summary>
    /// Runs over a copy, so a callback may add or cancel timers; a timer cancelled by an earlier
    /// callback of the same frame does not run.
    /// </summary>
    void Update()
    {
        foreach (Timer t in timers.ToArray())
        {
            t.timeLeft -= Time.deltaTime;
            if (t.timeLeft <= 0 && timers.Remove(t))
            {
                t.callback(t.id, t.userData);
            }
        }
    }
}
