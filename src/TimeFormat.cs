/*
 * Turns server times and durations into the texts the screens show. Server times are unix seconds
 * and are shown in the player's local time; "left" times count from Global's server clock
 * (systemTime) to an end time and show 0 once it has passed. Formats: GetLeftTimeZh "2天3小时",
 * "3小时5分钟", "5分钟10秒", "10秒"; GetLeftTimeHMS and GetTodayLeftTime "01:02:03";
 * parseTimeSeconds "14:59"; parsePeriodSeconds "刚刚", "5分钟前", "3小时前", "2天前";
 * parseTimeToDay "2017/7/05"; parseTimeToHS "09:30"; parseTimeToH "4小时"; ToYearMonth "201707",
 * the form of the month keys in the liveness and feature tables.
 */
using System;

public class TimeFormat
{
    private static readonly DateTime UNIX_START = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static string GetLeftTimeZh(uint endTime)
    {
        uint left = LeftSeconds(endTime);
        uint days = left / 86400;
        uint hours = left % 86400 / 3600;
        uint minutes = left % 3600 / 60;
        uint seconds = left % 60;
        if (days > 0)
        {
            return days + "天" + hours + "小时";
        }
        if (hours > 0)
        {
            return hours + "小时" + minutes + "分钟";
        }
        if (minutes > 0)
        {
            return minutes + "分钟" + seconds + "秒";
        }
        return seconds + "秒";
    }

    public static string GetLeftTimeHMS(uint endTime)
    {
        return ToHMS(LeftSeconds(endTime));
    }

    /// <summary>
    /// The time left until local midnight of the server clock's day.
    /// </summary>
    public static string GetTodayLeftTime()
    {
        DateTime now = ToLocal(Singleton<Global>.Instance.systemTime);
        return ToHMS((uint)(now.Date.AddDays(1) - now).TotalSeconds);
    }

    /// <summary>
    /// A duration as minutes and seconds, the minutes not wrapped into hours.
    /// </summary>
    public static string parseTimeSeconds(uint seconds)
    {
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }

    /// <summary>
    /// How long ago something happened, given the seconds since then.
    /// </summary>
    public static string parsePeriodSeconds(uint seconds)
    {
        if (seconds < 60)
        {
            return "刚刚";
        }
        if (seconds < 3600)
        {
            return seconds / 60 + "分钟前";
        }
        if (seconds < 86400)
        {
            return seconds / 3600 + "小时前";
        }
        return seconds / 86400 + "天前";
    }

    public static string parseTimeToDay(uint time)
    {
        return ToLocal(time).ToString("yyyy/M/dd");
    }

    public static string parseTimeToHS(uint time)
    {
        return ToLocal(time).ToString("HH:mm");
    }

    public static string parseTimeToH(uint seconds)
    {
        return seconds / 3600 + "小时";
    }

    public static string ToYearMonth(uint time)
    {
        return ToLocal(time).ToString("yyyyMM");
    }

    private static uint LeftSeconds(uint endTime)
    {
        double now = Singleton<Global>.Instance.systemTime;
        return endTime > now ? (uint)(endTime - now) : 0;
    }

    private static string ToHMS(uint seconds)
    {
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
    }

    private static DateTime ToLocal(double time)
    {
        return UNIX_START.AddSeconds(time).ToLocalTime();
    }
}
