namespace NetworkFrame
{
    /// <summary>
    /// Reply of view_shenxianjiejie (14200), the sign-in event of ActiveType.Type3. ActiveTaskMgr
    /// only keeps it; no screen reads its fields.
    /// </summary>
    public class ViewShenXianJieJie : NetMsg
    {
    }
}
