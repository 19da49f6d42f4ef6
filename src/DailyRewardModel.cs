using NetworkFrame;

/// <summary>
/// One day of the monthly sign-in calendar. ConvertFrom copies the static row; the Is* flags are
/// set by DailyAttendController.DailyRewards from the current sign-in state each time it is read.
/// </summary>
public class DailyRewardModel
{
    public int Days;
    public int ItemID;
    public int Count;
    public int q;
    public int VIPLv;

    public bool IsGet;
    public bool IsLighten;
    public bool IsDarken;
    public bool IsShowVIP;
    public bool IsEnoughVIPLv;

    public void ConvertFrom(MonthlySigningData data)
    {
        Days = data.d;
        ItemID = data.i;
        Count = data.a;
        q = data.q;
        VIPLv = data.vip;
    }
}
