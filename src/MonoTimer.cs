/*
 * Keeps a running estimate of server time on the client and converts server second or day counts
 * to and from DateTime. Init records the server login time, which is seconds from an epoch shifted
 * by a minute offset, together with the local clock at that moment. Each Update where the local
 * second changes then sets CurServerTime to the login time plus elapsed local time, raises
 * TimeUpdate, and raises TimeUpdateByDay when the day changes. The static converters and day
 * helpers use the epochs set by Init and read CurServerTime. Pause stops this advancing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MonoTimer : IgnoreTimeScale
{
    public delegate void TimeUpdateCallBack(DateTime ServeTime);

    private static MonoTimer instance;

    /// <summary>
    /// Epoch for second counts: 1970-01-01 moved back by the minute offset from Init, so an offset
    /// of 480 gives 1969-12-31 16:00.
    /// </summary>
    private static DateTime timeOffset;
    /// <summary>
    /// Unshifted 1970-01-01, the epoch for day counts and the base for whole-second display.
    /// </summary>
    private static DateTime timeOffset1;
    private static DateTime loginClientTime;
    private static DateTime curClientTime;
    private static bool inited = false;
    private static bool playing = true;
    /// <summary>
    /// Bounds used to clamp input before it is turned into a TimeSpan.
    /// </summary>
    private static readonly double maxDay = TimeSpan.MaxValue.TotalDays;
    private static readonly double minDay = TimeSpan.MinValue.TotalDays;
    private static readonly double maxSecond = TimeSpan.MaxValue.TotalSeconds;
    private static readonly double minSecond = TimeSpan.MinValue.TotalSeconds;

    public static event TimeUpdateCallBack TimeUpdate
    {
        add
        {
            timeUpdateCallBack += value;
        }
        remove
        {
            timeUpdateCallBack -= value;
        }
    }


    private static event TimeUpdateCallBack timeUpdateCallBack;

    public static event TimeUpdateCallBack TimeUpdateByDay
    {
        add
        {
            timeUpdateCallBackByDay += value;
        }
        remove
        {
            timeUpdateCallBackByDay -= value;
        }
    }

    private static event TimeUpdateCallBack timeUpdateCallBackByDay;




    public static MonoTimer Instance
    {
        get
        {
            // Creates a GameObject holding the component when none exists; Awake then also assigns
            // instance.
            if (instance == null)
            {
                GameObject obj = new GameObject("MonoTimer");
                instance = obj.AddComponent<MonoTimer>();
            }
            return instance;
        }
    }

    public static DateTime LoginServerTime
    {
        get;
        private set;
    }

    public static DateTime CurServerTime
    {
        get;
        private set;
    }

    /// <summary>
    /// 用于在界面上显示当前服务器时间，调用时控制不要太频繁，会消耗资源。
    /// </summary>
    public static DateTime CurServerTimeShow
    {
        get
        {
            // Truncation is measured from the plain epoch, so 100.75 s past it becomes 100 s and
            // the milliseconds disappear from the display.
            var offset = CurServerTime - timeOffset1;
            //屏蔽offset毫秒的时间
            offset = TimeSpan.FromSeconds((long)offset.TotalSeconds);
            return timeOffset1 + offset;
        }
    }

    /// <summary>
    /// 今天零点时的当前服务器时间
    /// </summary>
    public static DateTime ServeTimeToday
    {
        get
        {
            // Keeps only the date part, so the time of day is midnight.
            return new DateTime(CurServerTime.Year, CurServerTime.Month, CurServerTime.Day);
        }
    }

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }

        instance = this;
    }

    private void Update()
    {
        if (inited && playing)
        {
            // The comparison uses only the seconds field of the local clock, so the recalculation
            // and TimeUpdate happen about once per local second.
            if (curClientTime.Second != DateTime.Now.Second)
            {
                curClientTime = DateTime.Now;
                DateTime lastCurServerTime = CurServerTime;
                
                // The result follows elapsed local time, so a login at 10:00:00 plus 90 local
                // seconds gives 10:01:30, and changing the device clock moves it too.
                CurServerTime = LoginServerTime + (curClientTime - loginClientTime);

                if (timeUpdateCallBack != null)
                {
                    timeUpdateCallBack(CurServerTime);
                }

                // Only the day of the month is compared, so the day listeners fire when the date
                // rolls over.
                if (CurServerTime.Day != lastCurServerTime.Day && timeUpdateCallBackByDay != null)
                {
                    timeUpdateCallBackByDay(CurServerTime);
                }
            }
        }
    }

    /// <summary>
    /// 初始化时间
    /// </summary>
    /// <param name="serveTime">前秒数表示登陆时服务器时间，后面为服务器时区</param>
    public void Init(List<int> serveTime)
    {
        // Index 0 is the login time in seconds and index 1 is the offset in minutes.
        if (serveTime.Count != 2)
        {
            throw new Exception("the time info need to arguments");
        }
        timeOffset1 = new DateTime(1970, 1, 1);
        // With an offset of 480 and login seconds of 3600, LoginServerTime becomes 1969-12-31
        // 17:00.
        timeOffset = timeOffset1 - TimeSpan.FromMinutes(serveTime[1]);
        LoginServerTime = timeOffset + TimeSpan.FromSeconds(serveTime[0]);
        CurServerTime = LoginServerTime;
        loginClientTime = DateTime.Now;
        playing = true;
        inited = true;
    }

    /// <summary>
    /// 服务器时间转换为客户端时间， int为自1970.1.1至今的秒数
    /// </summary>
    public static DateTime ServerTimeToClientTimeBySecond(int second)
    {
        double srcSecond = second;

        //先将输入值转为范围内
        srcSecond = Math.Max(srcSecond, minSecond);
        srcSecond = Math.Min(srcSecond, maxSecond);
        TimeSpan ts = TimeSpan.FromSeconds(srcSecond);
        // Second counts use the shifted epoch, unlike the day conversions.
        DateTime ret = timeOffset + ts;
        return ret;
    }

    /// <summary>
    /// 服务器时间转换为客户端时间， int为自1970.1.1至今的天数
    /// </summary>
    public static DateTime ServerTimeToClientTimeByDay(int day)
    {
        double srcDay = day;
        //先将输入值转为范围内
        srcDay = Math.Max(srcDay, minDay);
        srcDay = Math.Min(srcDay, maxDay);
        TimeSpan ts = TimeSpan.FromDays(srcDay);
        // Day counts use the plain epoch, so day 1 gives 1970-01-02.
        DateTime ret = timeOffset1 + ts;
        return ret;
    }

    /// <summary>
    /// 将客户端时间转换为服务器时间的天数
    /// </summary>
    public static int ClientTimeToServerTimeByDay(DateTime time)
    {
        var ret = (time - timeOffset1);
        // The cast truncates toward zero, so 1.9 days becomes 1.
        return (int)ret.TotalDays;
    }

    public static int ClientTimeToServerTimeBySecond(DateTime time)
    {
        // Inverse of ServerTimeToClientTimeBySecond against the shifted epoch, dropping fractional
        // seconds.
        var ret = (time - timeOffset);
        return (int)(ret.TotalSeconds);
    }

    /// <summary>
    /// 判断服务器时间的天数是否为今天
    /// </summary>
    public static bool IsTodayByDay(int day)
    {
        DateTime time = ServerTimeToClientTimeByDay(day);
        // Compares only the date, ignoring the time of day.
        return time.Year == CurServerTime.Year && time.Month == CurServerTime.Month && time.Day == CurServerTime.Day;
    }

    /// <summary>
    /// 判断当前时间是否为星期几
    /// </summary>
    public static bool IsWeekdayMatch(int weekday)
    {
        // DayOfWeek numbers Sunday as 0 through Saturday as 6.
        return (int)CurServerTime.DayOfWeek == weekday;
    }

    /// <summary>
    /// 根据服务器时间的秒数，返回差几天
    /// </summary>
    public static int GetDiffDayBySecond(int second)
    {
        DateTime time = ServerTimeToClientTimeBySecond(second);

        // Both dates count whole days from the plain epoch, so 1970-01-03 05:00 (2) against a
        // current 1970-01-01 23:00 (0) gives 2.
        int timeDay = (int)(time - timeOffset1).TotalDays;
        int cutDay = (int)(CurServerTime - timeOffset1).TotalDays;

        return timeDay - cutDay;
    }

    public static int GetDiffDayByDay(int day)
    {
        DateTime time = ServerTimeToClientTimeByDay(day);

        int timeDay = (int)(time - timeOffset1).TotalDays;
        int cutDay = (int)(CurServerTime - timeOffset1).TotalDays;

        return timeDay - cutDay;
    }

    public void Pause()
    {
        // Update stops advancing and raising events, but loginClientTime is unchanged, so when
        // playing is true again the estimate jumps by the paused time.
        playing = false;
    }

    public void Stop()
    {
        playing = true;
    }
}
