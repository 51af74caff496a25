/*
 * Reads and compares local clock times kept as text with seconds precision. GetFormatString writes
 * the current time in FORMAT, and the two string methods read such text back and measure it
 * against DateTime.Now. GetCountDwonDay works only from the clock and shows the time left until
 * the next local midnight.
 */
using System;
using System.Globalization;

/// <summary>
/// 时间工具：时间统一存成可被 DateTime.Parse 读回的字符串
/// </summary>
public static class TimeTool
{
    private const string FORMAT = "yyyy-MM-dd HH:mm:ss";

    /// <summary>
    /// 当前时间的字符串
    /// </summary>
    public static string GetFormatString()
    {
        return DateTime.Now.ToString(FORMAT, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// 与今天是否同一天，空字符串或无法解析时为 false
    /// </summary>
    public static bool IsSameDay(string date)
    {
        DateTime dateTime;
        if (string.IsNullOrEmpty(date) || !DateTime.TryParse(date, out dateTime))
        {
            return false;
        }
        return IsSameDay(dateTime);
    }

    public static bool IsSameDay(DateTime date)
    {
        return date.Date == DateTime.Now.Date;
    }

    /// <summary>
    /// 从 date 到现在经过的时间
    /// </summary>
    public static TimeSpan GetLeadTimeSpan(string date)
    {
        // Unlike IsSameDay, null or unreadable text is not caught here, because DateTime.Parse
        // throws on it.
        return DateTime.Now - DateTime.Parse(date);
    }

    /// <summary>
    /// 距离明天0点的倒计时 "HH:mm:ss"
    /// </summary>
    public static string GetCountDwonDay()
    {
        // Tracing 21:15:30 gives a span of 2:44:30 and the text "02:44:30". Exactly at midnight
        // the span is one whole day, so Hours is 0 and the text is "00:00:00". Fractions of a
        // second are dropped rather than rounded.
        TimeSpan span = DateTime.Today.AddDays(1) - DateTime.Now;
        return string.Format("{0:D2}:{1:D2}:{2:D2}", span.Hours, span.Minutes, span.Seconds);
    }
}
