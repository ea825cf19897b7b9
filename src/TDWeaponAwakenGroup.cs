/*
 * Serializable row that ties a WeaponId to an ItemNum and a GroupId under its own Id.
 */
using System;

/// <summary>
/// 武器觉醒表数据
/// </summary>
[Serializable]
public class TDWeaponAwakenGroup
{
    public int Id;
    public int WeaponId;
    public int ItemNum;
    public int GroupId;
}
