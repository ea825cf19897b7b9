using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Shares the fight just played. The share texts come from ConfigShareTips: Content (and Title)
/// take the player's KDA where they have a {0}. fromType tells the share log which screen the
/// share started from (1: the settle screen).
/// </summary>
public class PanelWeixinShare : BasePanel
{
    const int FROM_SETTLE = 1;
    const string SHARE_TYPE_PVP = "pvp";

    public static int fromType = 0;

    string m_gameRule = "";

    public PanelWeixinShare()
    {
        SetPanelPrefabPath("UI/Activity/PanelWeixinShare");
        AddPreLoadRes("UI/Activity/PanelWeixinShare", EResType.UI);
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("btnShare")).onPointerClick += OnClickShare;
        UGUIClickHandler.Get(m_tran.Find("close")).onPointerClick += (target, data) => HidePanel();
    }

    /// <summary>
    /// Param: the game rule of the fight.
    /// </summary>
    public override void OnShow()
    {
        fromType = FROM_SETTLE;
        m_gameRule = HasParams() ? m_params[0] as string : "";
    }

    public static string GetContent(ConfigShareTipsLine line, float kda)
    {
        return Format(line != null ? line.Content : "", line, kda);
    }

    public static string GetTitle(ConfigShareTipsLine line, float kda)
    {
        return Format(line != null ? line.Title : "", line, kda);
    }

    /// <summary>
    /// ParamNum 0: the text as it is; otherwise {0} is the KDA to one decimal.
    /// </summary>
    static string Format(string text, ConfigShareTipsLine line, float kda)
    {
        if (string.IsNullOrEmpty(text) || line.ParamNum <= 0)
            return text ?? "";
        return string.Format(text, kda.ToString("0.0"));
    }

    void OnClickShare(GameObject target, PointerEventData eventData)
    {
        SdkManager.GetShareData(SHARE_TYPE_PVP, m_gameRule);
        HidePanel();
    }
}
