/*
 * Shows a count as a row of point sprites. Show clamps number to the point count and activates
 * that many sprites from the start, and Awake shows the inspector value. Completed needs at least
 * one point and number not below the point count.
 */
using UnityEngine;

public class UIWorstSlider : MonoBehaviour {
    public UISprite[] points;
    public int number;

    private int maxNumber;


    public bool Completed
    {
        get
        {
            return points.Length > 0 && number >= points.Length;
        }
    }

    private void Awake()
    {
        maxNumber = points.Length;
        Show(number);
    }

    public void Show(int number)
    {
        // For example, with five points, Show(3) activates points 0 to 2, and Show(9) stores 5 and
        // activates all five.
        this.number = Mathf.Min(number, this.maxNumber);
        int i = -1;
        foreach (var spirite in points)
        {
            spirite.gameObject.SetActive(++i < number);
        }
    }
}
