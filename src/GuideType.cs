using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Values follow declaration order, so any data that stores a step type by number changes meaning
/// if a member is inserted or moved. Panel is 0 and is the default. AimTargetMulti sits directly
/// after AimTarget.
/// </summary>
public enum GuideType
{
    /// <summary>
    /// 等待UI界面出现
    /// </summary>
    Panel,
    /// <summary>
    /// 对话框指示Panel
    /// </summary>
    PanelTrain,
    /// <summary>
    /// 等待图片加载完成
    /// </summary>
    Image,
    /// <summary>
    /// 等待UI Effect出现
    /// </summary>
    UIEffect,
    /// <summary>
    /// 箭头特效出现指向UI界面
    /// </summary>
    Arrow,
    /// <summary>
    /// 弹出提示
    /// </summary>
    Tip,
    /// <summary>
    /// 提示横条
    /// </summary>
    TipPanel,
    /// <summary>
    /// 等待创建Object
    /// </summary>
    CreateObject,
    /// <summary>
    /// 等待触发
    /// </summary>
    Trigger,
    /// <summary>
    /// 设置玩法中直接学习的Target
    /// </summary>
    AimTarget,
    /// <summary>
    /// 设置玩法中直接学习的Target(多个Target)
    /// </summary>
    AimTargetMulti,
    /// <summary>
    /// 练习杀怪
    /// </summary>
    Kill,
    /// <summary>
    /// 进入练习战斗（战斗界面加载EnterBattle事件）
    /// </summary>
    EnterBattle,
    /// <summary>
    /// 结束练习战斗（战斗界面加载ExitBattle事件）.
    /// </summary>
    ExitBattle,
    /// <summary>
    /// 等待一段时间
    /// </summary>
    Wait,
    /// <summary>
    /// 选择模拟键(点击某个按钮)
    /// </summary>
    Audio,
    /// <summary>
    /// 结束一个章节
    /// </summary>
    End,
    /// <summary>
    /// 跳转到某个章节
    /// </summary>
    GotoChapter,
    /// <summary>
    /// 点击某个物体
    /// </summary>
    Click,
    /// <summary>
    /// 检查并选择分支
    /// </summary>
    Check,
    /// <summary>
    /// 进入设置界面
    /// </summary>
    Setting,
}
