using UnityEngine;

/// <summary>
/// Hook类型
/// 
/// 网络相关：
/// Net_TcpRecv     
/// Net_TcpSend
/// 
/// UI相关：
/// UI_Click_Before          
/// UI_Click_After           
/// UI_Open        
/// UI_Goto_Before           
/// UI_Goto_After            
/// 
/// 引导相关：
/// Guide_Start              
/// Guide_DoNext        
/// </summary>
public enum HookType
{
    Net_TcpRecv,
    Net_TcpSend,
    UI_Click_Before,
    UI_Click_After,
    UI_Open,
    UI_Goto_Before,
    UI_Goto_After,
    Guide_Start,
    Guide_DoNext,

    /// <summary>
    /// _Count is not a hook. It equals the number of real types, nine here, so it stays last and
    /// can size per-type tables.
    /// </summary>
    _Count,
}
