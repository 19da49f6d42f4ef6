using System;

/// <summary>
/// The last server time sync for ServerTime: the server's Unix seconds and the device clock's
/// ticks at that moment. Until a sync they hold the device's own time at start.
/// </summary>
public static class GlobalData
{
    public static double serverTime = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    public static long deviceTicks = DateTime.Now.Ticks;
}
