using UnityEngine;

/// <summary>
/// The league entry on the main page. The guide makes it flash to point the player at it.
/// </summary>
public class LengueController : MonoBehaviour
{
    public GameObject flash;

    private bool m_flashing = false;

    public bool is_flashing
    {
        get { return m_flashing; }
    }

    public void LengueFlashBegin()
    {
        m_flashing = true;
        if (flash != null)
        {
            flash.SetActive(true);
        }
    }

    public void LengueFlashEnd()
    {
        m_flashing = false;
        if (flash != null)
        {
            flash.SetActive(false);
        }
    }
}
