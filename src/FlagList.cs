/*
 * Flag shape list whose only change is a centring flick offset of 135, set after base setup.
 */
using GameCore;

public class FlagList : CenterOnList
{
    public override void Start()
    {
        base.Start();

        CenterOnChildComponent.FlickOffset = 135;
    }
}
