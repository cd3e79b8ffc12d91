/*
 * Measures and formats time intervals and converts Unix timestamps to local DateTime values,
 * taking the current time from OnlineClient's server time rather than from the device clock. The
 * span helpers subtract timestamps or dates. ConvertDateSpanFormat turns a TimeSpan into localized
 * text whose detail depends on the span's size, and ConvertDateTimeFormatSimple gives an
 * hours:minutes:seconds clock string. Unit names and the age template are read from the
 * localization table once, when the class initializes.
 */
using System;

public class DateTimeUtil
{
    public static long GetTimeSpanSeconds(uint timestamp)
    {
        // Server time minus timestamp; casting to long makes the subtraction signed, so a
        // timestamp in the future gives a negative count instead of wrapping around.
        var timeLinux = GetLinuxTimestamp() - (long)timestamp;
        return timeLinux;
    }

    public static TimeSpan GetTimeSpan(DateTime date)
    {
        return GetTimeSpan(GetCurrentDateTime(), date);
    }

    public static TimeSpan GetTimeSpan(DateTime startDate, DateTime endDate)
    {
        // The result is positive when startDate is the later of the two dates.
        var timeSpan = startDate - endDate;
        return timeSpan;
    }

    public static TimeSpan GetTimeSpan(uint startTimestamp, uint endTimestamp)
    {
        return GetTimeSpan(GetDateTime(startTimestamp), GetDateTime(endTimestamp));
    }

    public const int SECONDS_DAILY = 86400;
    public const int SECONDS_HOUR = 3600;

    /// <summary>
    /// Static initializers run only once, so these strings keep the wording of whatever language is
    /// active when the class is first used.
    /// </summary>
    private static string PartNameDay = WILocalizationResources.Wording.GetText("TID_TIME_DAYS");
    private static string PartNameHour = WILocalizationResources.Wording.GetText("TID_TIME_HOURS");
    private static string PartNameMinute = WILocalizationResources.Wording.GetText("TID_TIME_MINS");
    private static string PartNameSecond = WILocalizationResources.Wording.GetText("TID_TIME_SECS");
    private static string DateSubffix = WILocalizationResources.Wording.GetText("TID_STREAM_ENTRY_AGE");
    public static string ConvertDateTimeFormat(uint linuxTimeStamp, bool addSubffix = true)
    {
        return ConvertDateTimeFormat(GetDateTime(linuxTimeStamp), addSubffix);
    }

    public static string ConvertDateTimeFormat(DateTime date, bool addSubffix = true)
    {
        var timeSpan = GetCurrentDateTime() - date;
        return ConvertDateSpanFormat(timeSpan, addSubffix);
    }
    public static string ConvertDateTimeFormat(uint startTimeStamp, uint endTimeStamp, bool addSubffix = true, bool showDetail = false)
    {
        var timeSpan = GetTimeSpan(startTimeStamp, endTimeStamp);
        return ConvertDateSpanFormat(timeSpan, addSubffix, showDetail);
    }
    public static string ConvertDateSpanFormat(TimeSpan timeSpan, bool addSubffix = true, bool showDetail = false)
    {
        var span = timeSpan;
        // The floored totals pick the tier, while Days, Hours, Minutes and Seconds are the
        // remainders within each larger unit.
        var totalDays = (int)Math.Floor(span.TotalDays);
        var totalHours = (int)Math.Floor(span.TotalHours);
        var totalMinutes = (int)Math.Floor(span.TotalMinutes);
        var days = span.Days;
        var hours = span.Hours;
        var minutes = span.Minutes;
        var seconds = span.Seconds;

        string result = null;
        // Over 5 days shows only whole days. From 1 to 5 days adds hours, so 1 day 2 h 30 min
        // gives 1 day 2 hours. Under a day shows total hours and minutes, and under an hour shows
        // total minutes and seconds. showDetail replaces these four tiers with remainders down to
        // seconds.
        if (totalDays > 5)
        {
            result = showDetail ? string.Format("{0}{1}{2}{3}{4}{5}{6}{7}", days, PartNameDay, hours, PartNameHour, minutes, PartNameMinute, seconds, PartNameSecond) : string.Format("{0}{1}", totalDays, PartNameDay);
        }
        else if (totalDays >= 1)
        {
            result = showDetail ? string.Format("{0}{1}{2}{3}{4}{5}{6}{7}", days, PartNameDay, hours, PartNameHour, minutes, PartNameMinute, seconds, PartNameSecond) : string.Format("{0}{1}{2}{3}", totalDays, PartNameDay, hours, PartNameHour);
        }
        else if (totalHours >= 1)
        {
            result = showDetail ? string.Format("{0}{1}{2}{3}{4}{5}", hours, PartNameHour, minutes, PartNameMinute, seconds, PartNameSecond) : string.Format("{0}{1}{2}{3}", totalHours, PartNameHour, minutes, PartNameMinute);
        }
        else if (totalMinutes >= 1)
        {
            result = showDetail ? string.Format("{0}{1}{2}{3}", minutes, PartNameMinute, seconds, PartNameSecond) : string.Format("{0}{1}{2}{3}", totalMinutes, PartNameMinute, seconds, PartNameSecond);
        }
        else
        {
            // Spans under one minute, including negative spans, reach this branch, and showDetail
            // has no effect here.
            result = string.Format("{0}{1}", seconds, PartNameSecond);
        }
        if (addSubffix)
        {
            // The formatted text is inserted into the localized age template under the parameter
            // name time.
            result = StringUtil.FormatParams(DateSubffix, "time", result);
        }
        return result;
    }

    public static string ConvertDateTimeFormatSimple(uint startTimeStamp, uint endTimeStamp)
    {
        var timeSpan = GetTimeSpan(startTimeStamp, endTimeStamp);
        return ConvertDateTimeFormatSimple(timeSpan);
    }

    public static string ConvertDateTimeFormatSimple(uint seconds)
    {
        var timeSpan = new TimeSpan(0, 0, (int)seconds);
        return ConvertDateTimeFormatSimple(timeSpan);
    }

    public static string ConvertDateTimeFormatSimple(TimeSpan timeSpan)
    {
        var span = timeSpan;
        var days = span.Days;
        // Days are folded into hours, so 1 day 2 h 5 min 9 s prints as 26:05:09; D2 pads to at
        // least two digits but does not cap larger hour counts.
        var hours = span.Hours + days * 24;
        var minutes = span.Minutes;
        var seconds = span.Seconds;
        var result = string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds);
        return result;
    }

    /// <summary>
    /// The 1970 epoch passed through the current time zone's ToLocalTime;
    /// GetLinuxTimestamp(DateTime) subtracts it, and the int cast drops fractions of a second.
    /// </summary>
    private static DateTime linuxTimeStampStartTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));

    public static int GetLinuxTimestamp(System.DateTime time)
    {
        return (int)((time - linuxTimeStampStartTime).TotalSeconds);
    }
    public static uint GetLinuxTimestamp()
    {
        return GetCurrentTimeStamp();
    }

    /// <summary>
    /// Converts from Unix TimeStamp(Linux time) to local time.
    /// </summary>
    public static DateTime GetDateTime(double unixTimeStamp)
    {
        // Building the epoch with Utc kind lets ToLocalTime shift the result into the device's
        // time zone.
        var dtStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        var time = dtStart.AddSeconds(unixTimeStamp).ToLocalTime();
        return time;
    }

    public static uint GetCurrentTimeStamp()
    {
        return OnlineClient.Instance.GetServerTime();
    }

    public static DateTime GetCurrentDateTime()
    {
        return DateTimeUtil.GetDateTime(GetCurrentTimeStamp());
    }

    public static string ConvertDateTimeFormat(double timestamp, string format)
    {
        var dateTime = GetDateTime(timestamp);
        // format is a standard or custom .NET DateTime format string, applied to the local time.
        var ret = dateTime.ToString(format);
        return ret;
    }

}
