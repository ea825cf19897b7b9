using System;
using UnityEngine;

[Serializable]
public class ConfigDropItemLine
{
    public ItemInfo[] Items;
    public int DropId;
    public int AutoPickUp;
    public int[] Camps;
    public int CD;
    public string DropType;
    public string[] Effect;
    public string EffectShowCamp;
    public float[] EulerAngles;
    public float Height;
    public string LogoName;
    public Vector3 LogoOffSet;
    public Vector3 LogoScale;
    public string LogoShowCamp;
    public int LogoStarLevel;
    public string[] ModePath;
    public float Radius;
    public int UIiconRange;
    public float ValidTime;

    /// <summary>
    /// What the drop gives, one pair an entry: kind (1 and 2 ammo, 3 a buff) and its value (the buff ID).
    /// </summary>
    public KeyValue<int, int>[] GetItemList()
    {
        KeyValue<int, int>[] list = new KeyValue<int, int>[Items != null ? Items.Length : 0];
        for (int i = 0; i < list.Length; i++)
            list[i] = new KeyValue<int, int>(Items[i].ID, Items[i].cnt);
        return list;
    }
}
