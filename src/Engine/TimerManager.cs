/*
 * One-shot timers in milliseconds on the game's frame clock. get(index) returns the manager of
 * that index, made on first use (the game uses 0). setTimeout returns a timer id above zero and,
 * once delay milliseconds of frame time have passed, calls the callback once with that id on the
 * main thread; clearTimer cancels a timer that has not fired. GlobalTimer's Update advances every
 * manager each frame through UpdateAll.
 */
using System;
using System.Collections.Generic;

namespace Engine
{
    public class TimerManager
    {
        private class Timer
        {
            public int id;
            public float dueTime;
            public Action<uint> callback;
        }

        private static Dictionary<int, TimerManager> mManagers = new Dictionary<int, TimerManager>();
        private static int mNextId;

        /// <summary>
        /// Milliseconds of frame time this manager has run.
        /// </summary>
        private float mTime;
        private List<Timer> mTimers = new List<Timer>();

        public static TimerManager get(int index)
        {
            TimerManager manager;
            if (!mManagers.TryGetValue(index, out manager))
            {
                manager = new TimerManager();
                mManagers[index] = manager;
            }
            return manager;
        }

        public int setTimeout(Action<uint> callback, int delay)
        {
            Timer timer = new Timer();
            timer.id = ++mNextId;
            timer.dueTime = mTime + delay;
            timer.callback = callback;
            mTimers.Add(timer);
            return timer.id;
        }

        public void clearTimer(int id)
        {
            for (int i = 0; i < mTimers.Count; i++)
            {
                if (mTimers[i].id == id)
                {
                    mTimers.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Advances every manager by deltaTime seconds.
        /// </summary>
        public static void UpdateAll(float deltaTime)
        {
            foreach (TimerManager manager in new List<TimerManager>(mManagers.Values))
            {
                manager.Update(deltaTime * 1000f);
            }
        }

        private void Update(float deltaMs)
        {
            mTime += deltaMs;
            // Due timers are taken out before any callback runs, so a callback may set or clear
            // timers freely; one it sets now waits at least until the next frame.
            List<Timer> due = null;
            for (int i = mTimers.Count - 1; i >= 0; i--)
            {
                if (mTimers[i].dueTime <= mTime)
                {
                    if (due == null)
                    {
                        due = new List<Timer>();
                    }
                    due.Insert(0, mTimers[i]);
                    mTimers.RemoveAt(i);
                }
            }
            if (due == null)
            {
                return;
            }
            for (int i = 0; i < due.Count; i++)
            {
                due[i].callback((uint)due[i].id);
            }
        }
    }
}
