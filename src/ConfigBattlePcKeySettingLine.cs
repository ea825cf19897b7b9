/*
 * One key-setting row: both Key and Value are kept as text.
 */
using System;

[Serializable]
public class ConfigBattlePcKeySettingLine
{
    public string Key;
    public string Value;
}
