// Stand-in for the Unity engine: Transform (hierarchy, local and world TRS).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public partial class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition = Vector3.zero;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        // Hierarchy

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if ((object)newParent == (object)m_Parent)
            {
                return;
            }
            if ((object)newParent != null && newParent.IsChildOf(this))
            {
                Debug.LogError("Can't make '" + name + "' a child of its own descendant");
                return;
            }
            // Templates (prefabs being built, not in the scene) keep their local values.
            if (!m_GameObject.InScene)
            {
                worldPositionStays = false;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            SetParentRaw(newParent);
            if (worldPositionStays)
            {
                Vector3 parentScale = (object)m_Parent != null ? m_Parent.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(SafeDivide(worldScale.x, parentScale.x), SafeDivide(worldScale.y, parentScale.y), SafeDivide(worldScale.z, parentScale.z));
                rotation = worldRotation;
                position = worldPosition;
            }
            CoreLoop.Refresh(m_GameObject);
        }

        // Moves this transform under newParent (or to the scene roots) without touching any local value or the life cycle.
        internal void SetParentRaw(Transform newParent)
        {
            bool wasInScene = m_GameObject.InScene;
            if ((object)m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            else
            {
                CoreLoop.RemoveRoot(m_GameObject);
            }
            m_Parent = newParent;
            if ((object)newParent != null)
            {
                newParent.m_Children.Add(this);
            }
            else
            {
                m_GameObject.m_Detached = !wasInScene;
                if (wasInScene)
                {
                    CoreLoop.AddRoot(m_GameObject);
                }
            }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws the list's ArgumentOutOfRangeException in this stub,
            // where Unity throws a UnityException saying the transform child is out of bounds.
            return m_Children[index];
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while ((object)t.m_Parent != null)
                {
                    t = t.m_Parent;
                }
                return t;
            }
        }

        public bool IsChildOf(Transform parent)
        {
            Transform t = this;
            while ((object)t != null)
            {
                if ((object)t == (object)parent)
                {
                    return true;
                }
                t = t.m_Parent;
            }
            return false;
        }

        public Transform Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            Transform current = this;
            string[] parts = name.Split('/');
            for (int p = 0; p < parts.Length; p++)
            {
                if (parts[p].Length == 0)
                {
                    continue;
                }
                Transform next = null;
                List<Transform> children = current.m_Children;
                for (int i = 0; i < children.Count; i++)
                {
                    if (children[i].m_GameObject.name == parts[p])
                    {
                        next = children[i];
                        break;
                    }
                }
                if ((object)next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public void DetachChildren()
        {
            foreach (Transform child in m_Children.ToArray())
            {
                child.parent = null;
            }
        }

        public int GetSiblingIndex()
        {
            return (object)m_Parent != null ? m_Parent.m_Children.IndexOf(this) : CoreLoop.RootIndex(m_GameObject);
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform stays where it is in this stub, unlike Unity, which moves it among
            // the scene's root objects.
            if ((object)m_Parent == null)
            {
                return;
            }
            m_Parent.m_Children.Remove(this);
            index = Mathf.Clamp(index, 0, m_Parent.m_Children.Count);
            m_Parent.m_Children.Insert(index, this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public IEnumerator GetEnumerator()
        {
            // This enumerates a copy of the children taken now, so a child that is reparented
            // during the loop is still visited. Unity's enumerator reads the live child list by
            // index.
            return m_Children.ToArray().GetEnumerator();
        }

        // Local values

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        // World values

        public Vector3 position
        {
            get { return (object)m_Parent != null ? m_Parent.TransformPoint(m_LocalPosition) : m_LocalPosition; }
            set { m_LocalPosition = (object)m_Parent != null ? m_Parent.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return (object)m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
            set { m_LocalRotation = (object)m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get
            {
                // This stub multiplies the scales axis by axis and ignores any rotation between
                // parent and child. Unity derives lossyScale from the world matrix, so its result
                // differs when a rotated child sits under a non-uniformly scaled parent.
                if ((object)m_Parent == null)
                {
                    return m_LocalScale;
                }
                Vector3 p = m_Parent.lossyScale;
                return new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
            }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }

        // Conversions

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 scaled = new Vector3(position.x * m_LocalScale.x, position.y * m_LocalScale.y, position.z * m_LocalScale.z);
            Vector3 inParent = m_LocalRotation * scaled + m_LocalPosition;
            return (object)m_Parent != null ? m_Parent.TransformPoint(inParent) : inParent;
        }

        public Vector3 TransformPoint(float x, float y, float z)
        {
            return TransformPoint(new Vector3(x, y, z));
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 inParent = (object)m_Parent != null ? m_Parent.InverseTransformPoint(position) : position;
            Vector3 unrotated = Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition);
            return new Vector3(SafeDivide(unrotated.x, m_LocalScale.x), SafeDivide(unrotated.y, m_LocalScale.y), SafeDivide(unrotated.z, m_LocalScale.z));
        }

        public Vector3 InverseTransformPoint(float x, float y, float z)
        {
            return InverseTransformPoint(new Vector3(x, y, z));
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }

        static float SafeDivide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        // Motion

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.World)
            {
                position = position + translation;
            }
            else
            {
                position = position + TransformDirection(translation);
            }
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z), Space.Self);
        }

        public void Translate(Vector3 translation, Transform relativeTo)
        {
            if ((object)relativeTo != null)
            {
                position = position + relativeTo.TransformDirection(translation);
            }
            else
            {
                position = position + translation;
            }
        }

        public void Rotate(Vector3 eulerAngles)
        {
            Rotate(eulerAngles, Space.Self);
        }

        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self)
            {
                m_LocalRotation = m_LocalRotation * q;
            }
            else
            {
                rotation = q * rotation;
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            Rotate(axis, angle, Space.Self);
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self)
            {
                m_LocalRotation = m_LocalRotation * q;
            }
            else
            {
                rotation = q * rotation;
            }
        }

        public void LookAt(Transform target)
        {
            if ((object)target != null)
            {
                LookAt(target.position, Vector3.up);
            }
        }

        public void LookAt(Transform target, Vector3 worldUp)
        {
            if ((object)target != null)
            {
                LookAt(target.position, worldUp);
            }
        }

        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 1e-12f)
            {
                rotation = Quaternion.LookRotation(direction, worldUp);
            }
        }
    }
}
