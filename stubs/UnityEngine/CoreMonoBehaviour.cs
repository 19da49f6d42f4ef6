// Stand-in for the Unity engine: MonoBehaviour (coroutines, Invoke) and the yield instruction types.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        bool m_UseGUILayout = true;

        public bool useGUILayout
        {
            get { return m_UseGUILayout; }
            set { m_UseGUILayout = value; }
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if ((object)m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return CoreLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            if ((object)m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            MethodInfo method = CoreLoop.FindMessage(GetType(), methodName, value);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
            IEnumerator routine = method.Invoke(this, args) as IEnumerator;
            if (routine == null)
            {
                return null;
            }
            return CoreLoop.StartCoroutine(this, routine, methodName);
        }

        public Coroutine StartCoroutine_Auto(IEnumerator routine)
        {
            return StartCoroutine(routine);
        }

        public void StopCoroutine(string methodName)
        {
            CoreLoop.StopCoroutines(this, methodName, null, null);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine != null)
            {
                CoreLoop.StopCoroutines(this, null, routine, null);
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                CoreLoop.StopCoroutines(this, null, null, routine);
            }
        }

        public void StopAllCoroutines()
        {
            CoreLoop.StopCoroutines(this, null, null, null);
        }

        public void Invoke(string methodName, float time)
        {
            CoreLoop.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            CoreLoop.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            CoreLoop.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            CoreLoop.CancelInvoke(this, methodName);
        }

        public bool IsInvoking()
        {
            return CoreLoop.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return CoreLoop.IsInvoking(this, methodName);
        }
    }

    public partial class YieldInstruction
    {
    }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;
        internal CoreLoop.Wait m_Wait;
        internal float m_WaitUntil;
        internal int m_WaitFrame;
        internal int m_WaitStamp;
        internal object m_WaitObject;
        internal Coroutine m_Child;
        internal Coroutine m_Parent;

        internal Coroutine()
        {
        }
    }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed partial class WaitForEndOfFrame : YieldInstruction
    {
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
