/*
 * Arrow taps scroll two panels by one grid cell at a time. Up and down move the first panel by the
 * first grid's cell height, and left and right move the second panel by the second grid's cell
 * width. Each move is animated with SpringPanel at springStrength.
 */
using UnityEngine;

public class AnnouncementArrow : MonoBehaviour 
{
    public UIPanel panel1;
    public UIDraggablePanel draggablePanel1;
    public UIGrid grid1;

    public UIPanel panel2;
    public UIDraggablePanel draggablePanel2;
    public UIGrid grid2;

    bool inited;

    public float springStrength = 8f;

    public void InitArrow(bool shouldMove)
    {
        if (!inited)
        {
            inited = true;
        }
    }

    public void SetArrow()
    {
    }

    public void Reset()
    {
        inited = false;
    }

    public void OnUp()
    {
        // The target is measured from the panel's current position, so a tap during a running
        // spring starts from wherever the panel is now. For example, with cellHeight 80 and the
        // panel at y 0, the target is y 80.
        Vector3 detla = Vector3.up * grid1.cellHeight;
        SpringPanel.Begin(panel1.gameObject, panel1.transform.localPosition + detla, springStrength);
    }

    public void OnDown()
    {
        Vector3 detla = Vector3.down * grid1.cellHeight;
        SpringPanel.Begin(panel1.gameObject, panel1.transform.localPosition + detla, springStrength);
    }

    public void OnRight()
    {
        Vector3 detla = Vector3.right * grid2.cellWidth;
        SpringPanel.Begin(panel2.gameObject, panel2.transform.localPosition + detla, springStrength);
    }

    public void OnLeft()
    {
        Vector3 detla = Vector3.left * grid2.cellWidth;
        SpringPanel.Begin(panel2.gameObject, panel2.transform.localPosition + detla, springStrength);
    }
}
