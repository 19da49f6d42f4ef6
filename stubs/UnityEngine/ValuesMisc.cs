// Stand-in for the Unity engine: LayerMask, Ray, RaycastHit, AnimationCurve and Keyframe.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial struct LayerMask
    {
        private static readonly List<string> layerNames = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", ""
        };

        private int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m = new LayerMask();
            m.m_Mask = intVal;
            return m;
        }

        // The project's own layers (e.g. "GameUI") get the user slots from 8 up, in the order first asked for.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            lock (layerNames)
            {
                int index = layerNames.IndexOf(layerName);
                if (index >= 0)
                {
                    return index;
                }
                if (layerNames.Count >= 32)
                {
                    return -1;
                }
                // An unknown name is added here as a new layer, while Unity returns -1 for any
                // name the project has not set up.
                layerNames.Add(layerName);
                return layerNames.Count - 1;
            }
        }

        public static string LayerToName(int layer)
        {
            lock (layerNames)
            {
                return layer >= 0 && layer < layerNames.Count ? layerNames[layer] : string.Empty;
            }
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }

    public partial struct Ray
    {
        private Vector3 m_Origin;
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin
        {
            get { return m_Origin; }
            set { m_Origin = value; }
        }

        public Vector3 direction
        {
            get { return m_Direction; }
            set { m_Direction = value.normalized; }
        }

        public Vector3 GetPoint(float distance)
        {
            return m_Origin + m_Direction * distance;
        }

        public override string ToString()
        {
            return "Origin: " + m_Origin + ", Dir: " + m_Direction;
        }
    }

    public partial struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    [Serializable]
    public partial struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = 0f;
            outTangent = 0f;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    // Evaluate interpolates linearly between keys and holds the end values outside them.
    [Serializable]
    public partial class AnimationCurve
    {
        private List<Keyframe> keyList = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public AnimationCurve()
        {
        }

        public Keyframe[] keys
        {
            get { return keyList.ToArray(); }
            set
            {
                keyList = new List<Keyframe>(value ?? new Keyframe[0]);
                keyList.Sort(delegate (Keyframe a, Keyframe b) { return a.time.CompareTo(b.time); });
            }
        }

        public int length { get { return keyList.Count; } }

        public Keyframe this[int index] { get { return keyList[index]; } }

        public int AddKey(float time, float value)
        {
            return AddKey(new Keyframe(time, value));
        }

        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < keyList.Count && keyList[i].time < key.time)
            {
                i++;
            }
            if (i < keyList.Count && keyList[i].time == key.time)
            {
                return -1;
            }
            keyList.Insert(i, key);
            return i;
        }

        public void RemoveKey(int index)
        {
            keyList.RemoveAt(index);
        }

        /// <summary>
        /// Key tangents are ignored here, while Unity evaluates each segment as a Hermite curve
        /// using the keys' in and out tangents.
        /// </summary>
        public float Evaluate(float time)
        {
            int n = keyList.Count;
            if (n == 0)
            {
                return 0f;
            }
            if (time <= keyList[0].time)
            {
                return keyList[0].value;
            }
            if (time >= keyList[n - 1].time)
            {
                return keyList[n - 1].value;
            }
            for (int i = 1; i < n; i++)
            {
                Keyframe b = keyList[i];
                if (time <= b.time)
                {
                    Keyframe a = keyList[i - 1];
                    float span = b.time - a.time;
                    float t = span > 0f ? (time - a.time) / span : 1f;
                    return a.value + (b.value - a.value) * t;
                }
            }
            return keyList[n - 1].value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        /// <summary>
        /// This gives the same straight line as Linear, while Unity's EaseInOut starts and ends
        /// with zero slope.
        /// </summary>
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
    }
}
