/*
 * Serializable row for ConfigItemParts: ConfigItemLine plus MergeCost text and a MergeItem id.
 */
using System;

[Serializable]
public class ConfigItemPartsLine : ConfigItemLine
{
    public string MergeCost;
    public int MergeItem;
}
