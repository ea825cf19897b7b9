/*
 * Serializable row for ConfigItemOther: ConfigItemLine plus gift, convert, effect, use-parameter
 * and virtual-item fields.
 */
using System;

[Serializable]
public class ConfigItemOtherLine : ConfigItemLine
{
    public int AutoUseGift;
    public int ConvertType;
    public string[] EffectType;
    public string UseParam;
    public int[] VirtualItemList;
}
