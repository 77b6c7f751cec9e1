/*
 * Moves work between the main thread and worker threads. RunAsync runs an action on a thread-pool
 * thread (config parsing, blocking HTTP calls); QueueOnMainThread, callable from any thread,
 * queues an action that the Loom's Update then runs on the main thread in the next frame, in the
 * order queued. GameStarter adds the Loom to its root object; Current makes one on its own object,
 * kept across scene loads, when none exists yet. A worker action that throws is logged, as Unity logs an exception on a
 * thread, instead of ending the program.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public class Loom : MonoBehaviour
{
    private static Loom mCurrent;
    private static List<Action> mActions = new List<Action>();

    public static Loom Current
    {
        get
        {
            if (mCurrent == null)
            {
                mCurrent = new GameObject("Loom").AddComponent<Loom>();
                DontDestroyOnLoad(mCurrent.gameObject);
            }
            return mCurrent;
        }
    }

    void Awake()
    {
        mCurrent = this;
    }

    public static void QueueOnMainThread(Action action)
    {
        lock (mActions)
        {
            mActions.Add(action);
        }
    }

    public static void RunAsync(Action action)
    {
        // Called on the main thread, so a Loom exists to run what the work queues back.
        Loom loom = Current;
        ThreadPool.QueueUserWorkItem(RunAction, action);
    }

    private static void RunAction(object action)
    {
        try
        {
            ((Action)action)();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    void Update()
    {
        Action[] actions;
        lock (mActions)
        {
            actions = mActions.ToArray();
            mActions.Clear();
        }
        for (int i = 0; i < actions.Length; i++)
        {
            actions[i]();
        }
    }
}
