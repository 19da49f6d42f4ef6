/*
 * Server time in seconds is estimated by adding the device time elapsed since
 * GlobalData.deviceTicks to GlobalData.serverTime.
 */
using System;

public static class ServerTime
{
    public static long GetServerTime()
    {
        return System.Convert.ToInt64(GetServerTimeSeconds() * 1000);
    }

    public static double GetServerTimeSeconds()
    {
        long i = DateTime.Now.Ticks - GlobalData.deviceTicks;
        return GlobalData.serverTime + GetSeconds(i);
    }

    public static int GetDaySeconds()
    {
        return (int)(GetServerTimeSeconds() % 86400);
    }

    public static int GetDayMinutes()
    {
        // Example: 90061 seconds gives 1501 whole minutes, and 1501 % 1440 leaves 61.
        return (int)((GetServerTimeSeconds() / 60) % 1440);
    }

    public static double GetSeconds(long ticks)
    {
        return ((double)ticks / 10000000);
    }
}
