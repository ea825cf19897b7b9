/*
 * Converts between Unix-style second timestamps and DateTime values in a fixed UTC+3 frame, and
 * turns time spans into short Russian display strings. StartTime anchors every conversion:
 * GetTimeStamp counts seconds from it, and GetTime(stamp) adds seconds back to it. The shared
 * m_offset, set through UpdateTime, shifts each "now" reading, so GetNowTimeStamp and everything
 * built on it (ranges, remaining and passed time) follow that offset. The string helpers compare a
 * stored timestamp against that shifted now and pick a unit by thresholds.
 */
using UnityEngine;
using System;


public static class TimeUtil
{
    /// <summary>
    /// Epoch base; StartTime adds ClientTimeZone to it, so timestamp 0 maps to 1970-01-01 03:00.
    /// </summary>
    private static readonly DateTime ZERO_TIME = new DateTime(1970, 1, 1);
    private static readonly TimeSpan SERVER_TIME_ZONE = TimeSpan.FromHours(3);

    /// <summary>
    /// Seconds added to every "now" reading and to GetStartTime; GetTime(stamp) does not add it, so
    /// stamps are compared against an offset-shifted now.
    /// </summary>
    private static int m_offset = 0;

    private static TimeSpan ClientTimeZone
    {
        get
        {
            return TimeSpan.FromHours(3);
        }
    }

    private static DateTime StartTime
    {
        get
        {
            return ZERO_TIME.Add(ClientTimeZone);
        }
    }

    
    /// <summary>
    /// Both bounds are inclusive, so now equal to either bound counts as in range.
    /// </summary>
    public static bool NowInRange(int minTimeStamp, int maxTimeStamp)
    {
        int now = GetNowTimeStamp();
        return now >= minTimeStamp && now <= maxTimeStamp;
    }

    public static DateTime GetStartTime() {
        return StartTime.AddSeconds(m_offset);
    }

    public static int GetNowTimeStamp()
    {
        return GetTimeStamp(GetNowTime());
    }

    public static DateTime GetNowTime()
    {
        DateTime utcTime = DateTime.UtcNow;
        // UTC plus 3 hours plus m_offset seconds; with offset 10 and UTC 12:00:00 this gives
        // 15:00:10.
        DateTime clientTime = utcTime.Add(ClientTimeZone).AddSeconds(m_offset);
        return clientTime;
    }

    public static DateTime ServerToClientTime(DateTime serverTime) 
    {
        var timeZone = TimeZone.CurrentTimeZone;
        var localOffsetTimeSpan = timeZone.GetUtcOffset(DateTime.Now);
        // Removes m_offset, then shifts by the device's local UTC offset minus 3 hours; on a UTC+5
        // device a server time of 12:00 with offset 0 becomes 14:00.
        return serverTime.AddSeconds(-m_offset).Add(localOffsetTimeSpan.Subtract(SERVER_TIME_ZONE));
    }

    public static DateTime GetTodayTime(int hour, int minute, int second)
    {
        return GetDayTime(GetNowTime(), hour, minute, second);
    }

    public static DateTime GetDayTime(DateTime datetime, int hour, int minute, int second)
    {
        DateTime now = datetime;
        return GetTime(now.Year, now.Month, now.Day, hour, minute, second);
    }

    public static void UpdateTime(int offset)
    {
        m_offset = offset;
    }

    public static DateTime GetTime(int timeStamp)
    {
        return StartTime.AddSeconds(timeStamp);
    }

    public static DateTime GetTime(uint timeStamp)
    {
        return StartTime.AddSeconds(timeStamp);
    }

    public static DateTime GetTime(int year, int month, int day, int hour, int minute, int second)
    {
        DateTime datetime = new DateTime(year, month, day, hour, minute, second);
        // ClientTimeZone and SERVER_TIME_ZONE are both 3 hours, so the added span is zero and the
        // fields pass through unchanged; invalid fields make the DateTime constructor throw.
        return datetime.Add(ClientTimeZone.Subtract(SERVER_TIME_ZONE));
    }

    public static string GetRelativeTimeStr(int timeStamp)
    {
        int nowTimeStamp = GetNowTimeStamp();
        int diff = nowTimeStamp - timeStamp;

        // Future stamps (negative diff) and those over 86400 seconds old get a full date string
        // instead of a relative one.
        if (diff < 0 || diff > 24 * 3600)
        {
            return GetTime(timeStamp).ToString("yyyy-MM-dd HH:mm:ss");
        }
        else if (diff > 3600)
        {
            return string.Format("{0}часов назад", diff / 3600);
        }
        else
        {
            // Adds one so fresh stamps never show zero: diff 0 gives 1 minute, diff 3600 (not over
            // 3600) gives 61 minutes.
            return string.Format("{0}мин. назад", diff / 60 + 1);
        }
    }

    public static TimeSpan GetRemainTime(uint deadlineStamp)
    {
        DateTime deadlineTime = GetTime(deadlineStamp);
        DateTime now = GetNowTime();
        return deadlineTime - now;
    }

    public static TimeSpan GetPassTime(int startStamp)
    {
        DateTime havePassTime = GetTime(startStamp);
        DateTime now = GetNowTime();
        return now - havePassTime;
    }

    public static TimeSpan GetPassTime(uint startStamp)
    {
        return GetNowTime() - GetTime(startStamp);
    }

    public static int GetRemainTimeType(uint deadlineStamp)
    {
        // A zero deadline is handled before any time math; here it yields type 0,
        // GetRemainTimeString yields "имен." and CheckItemRemainTime yields false.
        if (deadlineStamp == 0)
        {
            return 0;
        }

        TimeSpan remainTime = GetRemainTime(deadlineStamp);
        // TotalDays is positive for any positive span, so even one second left returns 1.
        if (remainTime.TotalDays > 0)
            return 1;
        return -1;
    }

    public static string GetRemainTimeString(uint deadlineStamp)
    {
        if (deadlineStamp == 0)
        {
            return "имен.";
        }

        TimeSpan remainTime = GetRemainTime(deadlineStamp);

        // The first unit whose total exceeds 1 wins, rounded up: 1.5 days gives 2 д., exactly 1
        // day falls through to 24 час., and one second or less reads as expired.
        if (remainTime.TotalDays > 1)
        {
            return string.Format("Осталось {0} д.", Mathf.CeilToInt((float)remainTime.TotalDays));
        }
        else if (remainTime.TotalHours > 1)
        {
            return string.Format("Осталось {0} час.", Mathf.CeilToInt((float)remainTime.TotalHours));
        }
        else if (remainTime.TotalMinutes > 1)
        {
            return string.Format("Осталось {0} мин.", Mathf.CeilToInt((float)remainTime.TotalMinutes));
        }
        else if (remainTime.TotalSeconds > 1)
        {
            return string.Format("Осталось {0} сек.", Mathf.CeilToInt((float)remainTime.TotalSeconds));
        }
        else
        {
            return "Просрочено";
        }
    }

    public static bool CheckItemRemainTime(uint deadlineStamp)
    {
        if (deadlineStamp == 0)
        {
            return false;
        }

        TimeSpan remainTime = GetRemainTime(deadlineStamp);

        // An expired deadline returns true only if it is not before the last logout and either no
        // battle entry is recorded or the deadline is not before it.
        if (remainTime.TotalDays <= 0)
        {
            //срок предмета истёк, проверяем время выхода персонажа из игры
            if (deadlineStamp < PlayerSystem.roleData.last_logout_time)
            {
                return false;//после предмета был вход на сервер - предмет выпал - не удаляем
            }
            else
            {
                // -1 is the marker for no recorded battle entry.
                if (PlayerSystem.last_intbattle_time != -1)//значение входа в боевой режим
                {
                    if (deadlineStamp < PlayerSystem.last_intbattle_time)
                    {
                        return false;
                    }
                    else
                    {
                        return true;//предмет не выпал - после предмета не было боевого входа - удаляем
                    }
                }
                else
                {
                    return true;//до сессии не было боевого входа - предмет не выпал - удаляем
                }
            }
        }
        else
        {
            return false;
        }
    }
    public static string GetRemainCountString(int count)
    {
        if (count == 0)
        {
            return "Использовано";
        }
        else
        {
            return string.Format("Осталось {0} шт.", count);
        }
    }

    public static int GetTimeStamp(DateTime time)
    {
        // The cast truncates toward zero, so a time 1.9 seconds past StartTime gives stamp 1.
        return (int)(time - StartTime).TotalSeconds;
    }

    public static string LastLoginString(int timeStamp)
    {
        TimeSpan ts = GetPassTime(timeStamp);
        // Anything 15 days or older shows the fixed cap; a negative span falls through to "Только
        // что".
        if (ts.TotalDays >= 15)
        {
            return string.Format("15 д. назад");
        }
        else if (ts.TotalDays >= 1)
        {
            // Uses the span's components, not totals: 1 day 5 hours shows "1 д.", and 2 hours 30
            // minutes below shows "2 час.".
            return ts.Days + " д. назад";
        }
        else if (ts.TotalHours >= 1)
        {
            return ts.Hours + " час. назад";
        }
        else if (ts.TotalMinutes >= 1)
        {
            return ts.Minutes + " мин. назад";
        }
        else
        {
            return "Только что";
        }
    }

    /// <summary>
    /// hh:mm:ss or
    /// time mode 00:00:00:00 dd:hh:mm:ss
    /// format mode, dd/hh/mm/ss
    /// </summary>
    public static string FormatTime(int value, uint mode = 3, bool isChineseFormat = false)
    {
        // Sign is dropped, so -90 formats the same as 90.
        value = Mathf.Abs(value);
        string res = "";
        int tmp = 0;
        bool checkRes = false;

        // Mode 0 picks the bits from the size of value; under 60 it stays 0 and only seconds are
        // printed, e.g. 42 gives "42".
        if (mode == 0)
        {
            if (value >= 60 * 60 * 24)
            {
                mode = (0x01U << 2) | (0x01U << 1) | (0x01U);
            }
            else if ((value >= 60 * 60) && (value < 60 * 60 * 24))
            {
                mode = (0x01U << 1) | (0x01U);
            }
            else if ((value >= 60) && (value < 60 * 60))
            {
                mode = (0x01U);
            }
        }

        // Mode bits: 4 shows days, 2 hours, 1 minutes; seconds are always shown. Default mode 3
        // gives hh:mm:ss.
        if ((mode & (0x01U << 2)) > 0)
        {
            tmp = value / (24 * 60 * 60);
            value -= (tmp * 24 * 60 * 60);

            res += (checkRes ? ":" : "") + (tmp < 10 ? "0" : "") + tmp.ToString();
            // Setting the day part forces hours and minutes too, so fields in between are never
            // skipped.
            mode |= (0x01U << 1) | (0x01U);
            checkRes = true;
        }

        if ((mode & (0x01U << 1)) > 0)
        {
            // Without the day bit, hours are not wrapped: 90000 in mode 3 gives "25:00:00".
            tmp = value / (60 * 60);
            value -= (tmp * 60 * 60);

            res += (checkRes ? ":" : "") + (tmp < 10 ? "0" : "") + tmp.ToString();
            mode |= (0x01U << 1) | (0x01U);
            checkRes = true;
        }

        if ((mode & (0x01U << 0)) > 0)
        {
            tmp = value / 60;
            value -= (tmp * 60);

            res += (checkRes ? ":" : "") + (tmp < 10 ? "0" : "") + tmp.ToString();
            mode |= (0x01U);
            checkRes = true;
        }

        // Seconds are what remains; 3725 in mode 3 gives "01:02:05".
        res += (checkRes ? ":" : "") + (value < 10 ? "0" : "") + value.ToString();

        // Units are attached from the right, so "01:02:05" becomes "01час.02 мин.05сек."; four
        // parts at most, matching the four unit labels.
        if (isChineseFormat)
        {
            string[] timeList = res.Split(':');

            string[] timeListFormat = { "сек.", " мин.", "час.", "д." };

            res = "";
            for (int i = 0, len = timeList.Length; i < len; i++)
            {
                res = timeList[len - 1 - i] + timeListFormat[i] + res;
            }
        }

        return res;
    }
}
