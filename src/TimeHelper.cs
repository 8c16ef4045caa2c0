using System;

/// <summary>
/// Timestamps are milliseconds since 1970-01-01 UTC; dates are the device's local time.
/// </summary>
public class TimeHelper
{
    public static long GetCurrentRealTimestamp()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    public static DateTime GetNowLocalTime()
    {
        return DateTime.Now;
    }

    /// <summary>
    /// Local midnight at the start of today.
    /// </summary>
    public static DateTime GetTodayZeroLocalTime()
    {
        return DateTime.Today;
    }

    /// <summary>
    /// 2024-03-05 gives 20240305, so later dates give larger numbers.
    /// </summary>
    public static int DateTimeToInt(DateTime time)
    {
        return time.Year * 10000 + time.Month * 100 + time.Day;
    }

    /// <summary>
    /// Milliseconds from b to a; negative when a is earlier.
    /// </summary>
    public static long GetTimestampDiffer(DateTime a, DateTime b)
    {
        return (long)(a - b).TotalMilliseconds;
    }

    /// <summary>
    /// Whole seconds to the next local midnight, rounded up, so that now plus this is not a second
    /// short of midnight.
    /// </summary>
    public static long GetTodayLeftSecond()
    {
        return (long)Math.Ceiling((DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds);
    }

    /// <summary>
    /// Countdown to the next local midnight as "HH:mm:ss", e.g. "09:59:58" at 14:00:02.
    /// </summary>
    public static string GetTodayLeftTime()
    {
        TimeSpan left = TimeSpan.FromSeconds(GetTodayLeftSecond());
        return left.ToString(@"hh\:mm\:ss");
    }
}
