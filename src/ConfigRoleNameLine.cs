/*
 * Serializable row with three name parts: firstName, secondName and thirdName.
 */
using System;

/// <summary>
/// 
/// 名称配置文件行
/// 
/// </summary>

[Serializable]
public class ConfigRoleNameLine
{
    public string firstName;
    public string secondName;
    public string thirdName;
}
