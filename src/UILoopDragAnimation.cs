using UnityEngine;

/// <summary>
/// Endless carousel: a ring of elements cloned from cloneObj, the current one in the middle and
/// the others to both sides by their distance around the ring, smaller the farther out. Turning
/// wraps past either end. Whenever the current element changes, functionName is sent with its
/// index to the target (or up the hierarchy when no target is set); after Init, on the next
/// Update, so that the caller can first fill its own list from GetElements.
/// </summary>
public class UILoopDragAnimation : MonoBehaviour
{
    public GameObject cloneObj;
    public GameObject target;
    public string functionName = "SetIndex";

    public float cellWidth = 160f;
    /// <summary>
    /// Elements more than this many places from the middle are hidden.
    /// </summary>
    public int sideCount = 2;
    public float middleScale = 1f;
    public float sideScale = 0.7f;
    /// <summary>
    /// Share of the remaining distance covered per second-scaled step; higher settles faster.
    /// </summary>
    public float moveSpeed = 10f;
    /// <summary>
    /// A horizontal drag longer than this turns the carousel by one.
    /// </summary>
    public float dragThreshold = 40f;

    BetterList<Transform> m_elements = new BetterList<Transform>();
    int m_count = 0;
    int m_index = 0;
    float m_drag = 0f;
    bool m_notify_pending = false;

    /// <summary>
    /// Makes _count elements (reusing those made before) and centres element _index.
    /// </summary>
    public void Init(int _count, int _index)
    {
        if (cloneObj != null)
        {
            cloneObj.SetActive(false);
            for (int i = m_elements.size; i < _count; i++)
            {
                GameObject element = GameObject.Instantiate(cloneObj) as GameObject;
                element.name = "element:" + i;
                element.transform.parent = cloneObj.transform.parent;
                element.transform.localPosition = Vector3.zero;
                element.transform.localScale = Vector3.one;
                element.transform.localRotation = Quaternion.identity;
                m_elements.Add(element.transform);
            }
        }
        m_count = Mathf.Min(_count, m_elements.size);
        for (int i = 0; i < m_elements.size; i++)
        {
            m_elements[i].gameObject.SetActive(i < m_count);
        }
        m_index = m_count > 0 ? ((_index % m_count) + m_count) % m_count : 0;
        layout(true);
        m_notify_pending = true;
    }

    public BetterList<Transform> GetElements()
    {
        return m_elements;
    }

    public int GetCurrentIndex()
    {
        return m_index;
    }

    /// <summary>
    /// Moves the ring one place to the left, bringing the next element to the middle.
    /// </summary>
    public void TurnLeft()
    {
        turn(1);
    }

    /// <summary>
    /// Moves the ring one place to the right, bringing the previous element to the middle.
    /// </summary>
    public void TurnRight()
    {
        turn(-1);
    }

    void turn(int _step)
    {
        if (m_count <= 0)
        {
            return;
        }
        m_index = ((m_index + _step) % m_count + m_count) % m_count;
        layout(false);
        m_notify_pending = false;
        notify();
    }

    void Update()
    {
        if (m_notify_pending)
        {
            m_notify_pending = false;
            notify();
        }
        layout(false);
    }

    /// <summary>
    /// Sent by the elements' drag collider (NGUI OnDrag); a long enough drag turns the ring.
    /// </summary>
    void OnDrag(Vector2 _delta)
    {
        m_drag += _delta.x;
        if (m_drag <= -dragThreshold)
        {
            m_drag = 0f;
            TurnLeft();
        }
        else if (m_drag >= dragThreshold)
        {
            m_drag = 0f;
            TurnRight();
        }
    }

    void OnPress(bool _pressed)
    {
        m_drag = 0f;
    }

    /// <summary>
    /// Signed place of element _i from the middle, the short way round the ring: with 30
    /// elements and element 0 in the middle, element 29 is at -1.
    /// </summary>
    int offset_of(int _i)
    {
        int d = ((_i - m_index) % m_count + m_count) % m_count;
        if (d > m_count / 2)
        {
            d -= m_count;
        }
        return d;
    }

    void layout(bool _snap)
    {
        if (m_count <= 0)
        {
            return;
        }
        float t = _snap ? 1f : Mathf.Clamp01(Time.deltaTime * moveSpeed);
        for (int i = 0; i < m_count; i++)
        {
            Transform element = m_elements[i];
            int d = offset_of(i);
            bool visible = Mathf.Abs(d) <= sideCount;
            float step = t;
            if (element.gameObject.activeSelf != visible)
            {
                element.gameObject.SetActive(visible);
                // An element coming round the back appears at its place at once.
                if (visible)
                {
                    step = 1f;
                }
            }
            float k = sideCount > 0 ? Mathf.Abs(d) / (float)sideCount : 0f;
            // Nearer elements sit in front (smaller z).
            Vector3 pos = new Vector3(d * cellWidth, 0f, Mathf.Abs(d));
            Vector3 scale = Vector3.one * Mathf.Lerp(middleScale, sideScale, k);
            element.localPosition = Vector3.Lerp(element.localPosition, pos, step);
            element.localScale = Vector3.Lerp(element.localScale, scale, step);
        }
    }

    void notify()
    {
        if (string.IsNullOrEmpty(functionName) || m_count <= 0)
        {
            return;
        }
        if (target != null)
        {
            target.SendMessage(functionName, m_index, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            SendMessageUpwards(functionName, m_index, SendMessageOptions.DontRequireReceiver);
        }
    }
}
