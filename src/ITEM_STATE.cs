using UnityEngine;


/// <summary>
/// In HOLD the parent control handles all movement and clicks.
/// </summary>
internal enum ITEM_STATE
{
    /// <summary>
    /// 正常状态，等待鼠标拖动等行为发生
    /// </summary>
    NORMAL,
    /// <summary>
    /// 按下状态，此时完全由父控件控制，鼠标的移动，按钮的点击由父控件完成
    /// </summary>
    HOLD,
}
