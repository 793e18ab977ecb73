/*
 * Lets other threads hand actions to the main thread, which runs them in the next Update. The
 * manager is made on the first read of Loom and kept across scene loads, so that first read must
 * come from the main thread, because it creates a GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs actions handed over from other threads on the main thread, in the next Update.
/// </summary>
public class LoomManager : MonoBehaviour
{
    static LoomManager loom;

    public static LoomManager Loom
    {
        get
        {
            if (loom == null)
            {
                loom = new GameObject("LoomManager").AddComponent<LoomManager>();
                DontDestroyOnLoad(loom.gameObject);
            }
            return loom;
        }
    }

    List<Action> queued = new List<Action>();

    public void QueueOnMainThread(Action action)
    {
        lock (queued)
        {
            queued.Add(action);
        }
    }

    void Update()
    {
        Action[] actions;
        lock (queued)
        {
            // Copying and clearing under the lock lets the actions run outside it, so an action
            // that queues another does not block; the new one runs on the following Update.
            actions = queued.ToArray();
            queued.Clear();
        }
        foreach (Action action in actions)
        {
            action();
        }
    }
}
