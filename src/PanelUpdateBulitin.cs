using UnityEngine;
using UnityEngine.UI;
using System;

public class PanelUpdateBulitin : BasePanel
{
    private Text m_txtBulitinContent;
    private Text m_txtTitle;

    /// <summary>
    /// 构造函数
    /// </summary>
    public PanelUpdateBulitin()
    {
        // 设置预制体路径
        SetPanelPrefabPath("UI/Event/PanelUpdateBulitin");

        AddPreLoadRes("UI/Event/PanelUpdateBulitin", EResType.UI);
        AddPreLoadRes("Atlas/Event", EResType.Atlas);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        this.m_txtTitle = this.m_tran.Find("title").GetComponent<Text>();
        this.m_txtBulitinContent = this.m_tran.Find("scroll/content").GetComponent<Text>();
    }

    public override void Update()
    {

    }

    public override void InitEvent()
    {

    }

    /// <summary>
    /// 初始化界面内容
    /// </summary>
    public override void OnShow()
    {
        InitContent();
    }

    public override void OnHide()
    {

    }
    
    public override void OnBack()
    {

    }

    /// <summary>
    /// 界面关闭
    /// </summary>
    public override void OnDestroy()
    {
    }

    /// <summary>
    /// 初始化界面内容
    /// </summary>
    protected void InitContent()
    {
        // Reads the config line fetched with key 1 on every show, so config changes appear the
        // next time the panel opens.
        ConfigAnnouncement announcements = ConfigManager.GetConfig<ConfigAnnouncement>();

        ConfigAnnouncementLine announce = announcements.GetLine(1);

        this.m_txtTitle.text = announce.Name;

        // 处理换行
        string tmpStr = "";
        string displayStr = "";
        tmpStr = announce.Content;
        // Config content stores line breaks as a backslash followed by n; these become real
        // newlines, so "a\nb" shows on two lines.
        displayStr = tmpStr.Replace("\\n", "\n");
        this.m_txtBulitinContent.text = displayStr;
    }
}
