using System.Collections.Generic;
using UnityEngine;

namespace GameCore
{
    /// <summary>
    /// Timers driven by MainMgr's Update, measured in seconds of UnityEngine.Time. A named timer
    /// replaces an earlier timer of the same name. Kept timers survive Clear (page switches) but
    /// not Reset (logout).
    /// </summary>
    public class TimerMgr : Single<TimerMgr>
    {
        private class Timer
        {
            public float interval;
            public float elapsed;
            public TimerCallback callback;
            public bool loop;
            public string name;
            public bool keep;
            public bool paused;
            public bool removed;
        }

        private List<Timer> mTimers = new List<Timer>();

        public void Wait(float sec, TimerCallback callback)
        {
            Wait(sec, callback, false, string.Empty, false);
        }

        public void Wait(float sec, TimerCallback callback, bool loop)
        {
            Wait(sec, callback, loop, string.Empty, false);
        }

        public void Wait(float sec, TimerCallback callback, bool loop, string name)
        {
            Wait(sec, callback, loop, name, false);
        }

        public void Wait(float sec, TimerCallback callback, bool loop, string name, bool keep)
        {
            if (callback == null)
            {
                return;
            }
            if (!string.IsNullOrEmpty(name))
            {
                Remove(name);
            }
            Timer t = new Timer();
            t.interval = sec;
            t.elapsed = 0f;
            t.callback = callback;
            t.loop = loop;
            t.name = name;
            t.keep = keep;
            mTimers.Add(t);
        }

        public void Remove(string name)
        {
            for (int i = mTimers.Count - 1; i >= 0; i--)
            {
                if (mTimers[i].name == name)
                {
                    mTimers[i].removed = true;
                    mTimers.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Pauses the named timer; Resume continues it from where it stopped.
        /// </summary>
        public void Stop(string name)
        {
            Timer t = Find(name);
            if (t != null)
            {
                t.paused = true;
            }
        }

        public void Resume(string name)
        {
            Timer t = Find(name);
            if (t != null)
            {
                t.paused = false;
            }
        }

        /// <summary>
        /// Gives the named timer a new interval and starts counting it again from zero.
        /// </summary>
        public void ResetTime(float sec, string name)
        {
            Timer t = Find(name);
            if (t != null)
            {
                t.interval = sec;
                t.elapsed = 0f;
            }
        }

        /// <summary>
        /// Drops every timer that was not started with keep.
        /// </summary>
        public void Clear()
        {
            for (int i = mTimers.Count - 1; i >= 0; i--)
            {
                if (!mTimers[i].keep)
                {
                    mTimers[i].removed = true;
                    mTimers.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Drops every timer, kept ones included.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < mTimers.Count; i++)
            {
                mTimers[i].removed = true;
            }
            mTimers.Clear();
        }

        public void Update()
        {
            if (mTimers.Count == 0)
            {
                return;
            }
            float delta = Time.deltaTime;
            // Callbacks may add or remove timers, so the frame works on a copy.
            Timer[] timers = mTimers.ToArray();
            for (int i = 0; i < timers.Length; i++)
            {
                Timer t = timers[i];
                if (t.removed || t.paused)
                {
                    continue;
                }
                t.elapsed += delta;
                if (t.elapsed < t.interval)
                {
                    continue;
                }
                if (t.loop)
                {
                    t.elapsed = 0f;
                }
                else
                {
                    t.removed = true;
                    mTimers.Remove(t);
                }
                t.callback();
            }
        }

        private Timer Find(string name)
        {
            for (int i = 0; i < mTimers.Count; i++)
            {
                if (mTimers[i].name == name)
                {
                    return mTimers[i];
                }
            }
            return null;
        }
    }
}
