/*
 * Holds one list row's data: the index written by SetInfo.
 */
using UnityEngine;

public class SampleModel
{
    public int index;

    public void SetInfo(int _index)
    {
        this.index = _index;
    }
}
