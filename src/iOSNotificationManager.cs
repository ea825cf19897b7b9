using System;
using UnityEngine;

/// <summary>
/// iOS local notifications: while the game is in the background the ConfigLocalPush notices are
/// scheduled on the device; back in the game they are cancelled.
/// </summary>
public class iOSNotificationManager : MonoBehaviour
{
    void Start()
    {
        PlatformAPI.Call("cancelAllLocalNotifications");
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            ScheduleAll();
        }
        else
        {
            PlatformAPI.Call("cancelAllLocalNotifications");
        }
    }

    /// <summary>
    /// Each active notice at its month/day/hour/minute of this year (0: the current value), in server
    /// time shifted to the device's.
    /// </summary>
    private void ScheduleAll()
    {
        DateTime now = TimeUtil.GetNowTime();
        foreach (ConfigLocalPushLine line in ConfigManager.GetConfig<ConfigLocalPush>().m_dataArr)
        {
            if (line.isActive == 0)
            {
                continue;
            }
            int month = int.Parse(line.month);
            int day = int.Parse(line.day);
            int hour = int.Parse(line.hour);
            int minute = int.Parse(line.minute);
            DateTime fire = new DateTime(now.Year, month == 0 ? now.Month : month, day == 0 ? now.Day : day,
                hour == 0 ? now.Hour : hour, minute == 0 ? now.Minute : minute, 0);
            fire = TimeUtil.ServerToClientTime(fire);
            if (fire <= DateTime.Now)
            {
                continue;
            }
            PlatformAPI.Call("scheduleLocalNotification", line.ID, line.title, line.content, TimeUtil.GetTimeStamp(fire));
        }
    }
}
