/*
 * Shifts a stack of textures for a parallax effect driven by the arrow keys and the device
 * accelerometer, and prints the raw readings on screen.
 */
using UnityEngine;

public class TriCardShower : MonoBehaviour
{
    public UITexture[] list;
    Vector3 m_debug_pos = new Vector3();
    Vector3 m_view_pos = new Vector3(0, 0, 100f);
    public float speed = 2.0f;
    void Update()
    {

        if (Input.GetKey(KeyCode.UpArrow)) m_debug_pos += Time.deltaTime * Vector3.up;
        if (Input.GetKey(KeyCode.DownArrow)) m_debug_pos += Time.deltaTime * Vector3.down;
        if (Input.GetKey(KeyCode.LeftArrow)) m_debug_pos += Time.deltaTime * Vector3.left;
        if (Input.GetKey(KeyCode.RightArrow)) m_debug_pos += Time.deltaTime * Vector3.right;
        // Raw acceleration is added every frame, then each axis is clamped to -1..1.
        m_debug_pos += Input.acceleration;
        m_debug_pos.x = Mathf.Clamp(m_debug_pos.x, -1, 1);
        m_debug_pos.y = Mathf.Clamp(m_debug_pos.y, -1, 1);
        m_debug_pos.z = Mathf.Clamp(m_debug_pos.z, -1, 1);
        var vel = m_debug_pos - m_view_pos;
        for (int i = 0; i < list.Length; i++)
        {
            // Layer i moves (i + 1) * speed cubed times the offset, with x and y swapped and z
            // kept. With speed 2 and x 0.5, the first layer lands at y -4.
            var v = -vel * (i + 1) * speed * speed * speed;
            list[i].transform.localPosition = new Vector3(v.y, v.x, list[i].transform.localPosition.z);
        }
    }

    void OnGUI()
    {
        GUI.Label(new Rect(0, Screen.height - 20, 500, 20), Input.acceleration.ToString () + "  " +  m_debug_pos.ToString());
    }
}
