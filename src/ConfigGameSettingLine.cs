/*
 * Serializable row for ConfigGameSetting: four float WatchDeadCamera values and no ID field.
 */
using System;

[Serializable]
public class ConfigGameSettingLine
{
    public float WatchDeadCameraDis;
    public float WatchDeadCameraFollowKillerTime;
    public float WatchDeadCameraHeight;
    public float WatchDeadCameraMoveBackTime;
}
