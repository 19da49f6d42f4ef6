// Stand-in for the Unity engine: legacy Animation. Nothing moves; a clip "plays" for its length (0 by default) on the game clock
// and sends its events (function name and time) to the object's scripts as it passes them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public sealed class AnimationEvent
    {
        public string functionName = string.Empty;
        public float time;
    }

    public sealed partial class AnimationClip : Object
    {
        [SerializeField] float m_Length;
        [SerializeField] float m_FrameRate = 60f;
        [SerializeField] WrapMode m_WrapMode;
        [SerializeField] AnimationEvent[] m_Events = new AnimationEvent[0];

        public float length { get { return m_Length; } set { m_Length = value; } }
        public float frameRate { get { return m_FrameRate; } set { m_FrameRate = value; } }
        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
        public AnimationEvent[] events { get { return m_Events; } set { m_Events = value; } }
    }

    public sealed partial class AnimationState
    {
        readonly AnimationClip m_Clip;
        readonly string m_Name;
        float m_BaseTime;
        float m_BaseClock;
        float m_Speed = 1f;
        bool m_Enabled;
        float m_EventTime = -1f;

        public float weight = 1f;
        public int layer;

        internal AnimationState(AnimationClip clip, string name)
        {
            m_Clip = clip;
            m_Name = name;
            wrapMode = clip.wrapMode;
        }

        public AnimationClip clip { get { return m_Clip; } }
        public string name { get { return m_Name; } }
        public float length { get { return m_Clip.length; } }
        public WrapMode wrapMode { get; set; }

        bool Looping
        {
            get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong; }
        }

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                Rebase();
                m_Enabled = value;
            }
        }

        public float speed
        {
            get { return m_Speed; }
            set
            {
                Rebase();
                m_Speed = value;
            }
        }

        public float time
        {
            get
            {
                float t = m_BaseTime + (m_Enabled ? (Time.time - m_BaseClock) * m_Speed : 0f);
                if (!Looping && wrapMode != WrapMode.ClampForever)
                {
                    t = Mathf.Clamp(t, 0f, length);
                }
                return t;
            }
            set
            {
                m_BaseTime = value;
                m_BaseClock = Time.time;
                m_EventTime = value > 0f ? value : -1f;
            }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : (m_Speed >= 0f ? 1f : 0f); }
            set { time = value * length; }
        }

        public float normalizedSpeed
        {
            get { return length > 0f ? m_Speed / length : m_Speed; }
            set { speed = value * length; }
        }

        internal bool Finished
        {
            get
            {
                if (Looping || wrapMode == WrapMode.ClampForever)
                {
                    return false;
                }
                float t = m_BaseTime + (m_Enabled ? (Time.time - m_BaseClock) * m_Speed : 0f);
                return m_Speed >= 0f ? t >= length : t <= 0f;
            }
        }

        // The clip's events passed since the last frame go to the object, as SendMessage (a looping
        // clip sends them on its first pass only).
        internal void SendEvents(GameObject go)
        {
            float now = time;
            foreach (AnimationEvent e in m_Clip.events)
            {
                if (e.time > m_EventTime && e.time <= now)
                {
                    go.SendMessage(e.functionName);
                }
            }
            m_EventTime = now;
        }

        void Rebase()
        {
            m_BaseTime = time;
            m_BaseClock = Time.time;
        }
    }

    public sealed partial class Animation : Behaviour, IEnumerable
    {
        [SerializeField] AnimationClip m_Animation;
        [SerializeField] AnimationClip[] m_Animations = new AnimationClip[0];
        [SerializeField] bool m_PlayAutomatically = true;
        [SerializeField] WrapMode m_WrapMode;

        [System.NonSerialized] List<AnimationState> m_States;

        static readonly List<Animation> s_Playing = new List<Animation>();

        public AnimationClip clip { get { return m_Animation; } set { m_Animation = value; } }
        public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }
        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }

        List<AnimationState> States
        {
            get
            {
                if (m_States == null)
                {
                    m_States = new List<AnimationState>();
                    if ((object)m_Animation != null)
                    {
                        AddState(m_Animation, m_Animation.name);
                    }
                    foreach (AnimationClip c in m_Animations)
                    {
                        if ((object)c != null && Find(c.name) == null)
                        {
                            AddState(c, c.name);
                        }
                    }
                }
                return m_States;
            }
        }

        AnimationState AddState(AnimationClip c, string stateName)
        {
            AnimationState state = new AnimationState(c, stateName);
            if (state.wrapMode == WrapMode.Default)
            {
                state.wrapMode = m_WrapMode;
            }
            States.Add(state);
            return state;
        }

        AnimationState Find(string stateName)
        {
            foreach (AnimationState state in States)
            {
                if (state.name == stateName)
                {
                    return state;
                }
            }
            return null;
        }

        public AnimationState this[string name]
        {
            get { return Find(name); }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in States)
                {
                    if (state.enabled && !state.Finished)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = Find(name);
            return state != null && state.enabled && !state.Finished;
        }

        public bool Play()
        {
            return (object)m_Animation != null && Play(m_Animation.name);
        }

        /// <summary>
        /// The play mode is ignored, and Play(string) disables every other state. In Unity,
        /// StopSameLayer stops only the animations on the same layer.
        /// </summary>
        public bool Play(PlayMode mode)
        {
            return Play();
        }

        // A clip the object does not have plays as an empty clip, so callers waiting for the end go on.
        public bool Play(string animation)
        {
            // Unity instead returns false for a name the component has no state for, and adds no
            // state.
            AnimationState state = Find(animation);
            if (state == null)
            {
                AnimationClip empty = new AnimationClip();
                empty.name = animation;
                state = AddState(empty, animation);
            }
            bool wasPlaying = state.enabled && !state.Finished;
            foreach (AnimationState other in States)
            {
                if (other != state)
                {
                    other.enabled = false;
                }
            }
            if (!wasPlaying)
            {
                state.time = state.speed >= 0f ? 0f : state.length;
            }
            state.enabled = true;
            if (!s_Playing.Contains(this))
            {
                s_Playing.Add(this);
            }
            return true;
        }

        // Each frame after Update: the playing clips' events on active objects.
        internal static void SendEvents()
        {
            foreach (Animation a in s_Playing.ToArray())
            {
                if (a != null && a.enabled && a.gameObject.activeInHierarchy)
                {
                    foreach (AnimationState state in a.States.ToArray())
                    {
                        if (state.enabled)
                        {
                            state.SendEvents(a.gameObject);
                        }
                    }
                }
                if (a == null || !a.isPlaying)
                {
                    s_Playing.Remove(a);
                }
            }
        }

        public bool Play(string animation, PlayMode mode)
        {
            return Play(animation);
        }

        /// <summary>
        /// Plays at once with no blending. Unity fades the new clip in and the others out over the
        /// fade length.
        /// </summary>
        public void CrossFade(string animation)
        {
            Play(animation);
        }

        /// <summary>
        /// The fade length is ignored. Unity blends over this many seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public void Stop()
        {
            foreach (AnimationState state in States)
            {
                state.enabled = false;
                state.time = 0f;
            }
        }

        public void Stop(string name)
        {
            AnimationState state = Find(name);
            if (state != null)
            {
                state.enabled = false;
                state.time = 0f;
            }
        }

        public void Rewind()
        {
            foreach (AnimationState state in States)
            {
                state.time = 0f;
            }
        }

        public void Rewind(string name)
        {
            AnimationState state = Find(name);
            if (state != null)
            {
                state.time = 0f;
            }
        }

        /// <summary>
        /// Empty here, since nothing is animated. In Unity, Sample applies the enabled states at
        /// their current times to the object at once.
        /// </summary>
        public void Sample()
        {
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if ((object)clip != null && Find(newName) == null)
            {
                AddState(clip, newName);
            }
        }

        public void RemoveClip(string clipName)
        {
            AnimationState state = Find(clipName);
            if (state != null)
            {
                States.Remove(state);
            }
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = Find(name);
            return state != null ? state.clip : null;
        }

        public int GetClipCount()
        {
            return States.Count;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<AnimationState>(States).GetEnumerator();
        }
    }
}
