using System;

[Serializable]
public class TDWeaponAwakenProp
{
    public int Id;
    public string Param;
}
