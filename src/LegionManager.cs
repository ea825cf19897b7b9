using System.Collections.Generic;

/// <summary>
/// The player's legion and the legion lists: the legion record (one LegionData kept for good and
/// updated in place), its managers, and the pages of the legion list and of the member list, from the
/// legion messages.
/// </summary>
public static class LegionManager
{
    /// <summary>Post names, indexed by LEGION_MEMBER_TYPE minus 1.</summary>
    public static string[] m_strPosition = { "Глава", "Зам. главы", "Секретарь", "Командир", "Экзаменатор", "Дипломат", "Участник" };

    public static LegionData m_legionData = new LegionData();
    /// <summary>The corps of the legion whose leaders hold a post (leader or vice leader).</summary>
    public static List<p_legion_corps_toc> m_lstManager = new List<p_legion_corps_toc>();
    public static Dictionary<int, List<BaseLegionData>> m_dicLegion = new Dictionary<int, List<BaseLegionData>>();
    public static Dictionary<int, List<p_legion_member_toc>> m_dicPlayerList = new Dictionary<int, List<p_legion_member_toc>>();
    public static int m_iLegionListPageNum = 1;
    public static int m_iPlayerListPageNum = 1;

    public static p_legion_corps_toc GetCorps(long corpsId)
    {
        List<p_legion_corps_toc> corps = m_legionData.m_lstCorps;
        for (int i = 0; i < corps.Count; i++)
        {
            if (corps[i].corps_id == corpsId)
            {
                return corps[i];
            }
        }
        return null;
    }

    /// <summary>The legion post of a player: that of the corps he leads, else plain member.</summary>
    public static int GetMrbLegionPost(long playerId)
    {
        List<p_legion_corps_toc> corps = m_legionData.m_lstCorps;
        for (int i = 0; i < corps.Count; i++)
        {
            if (corps[i].leader_id == playerId && corps[i].legion_post > 0)
            {
                return corps[i].legion_post;
            }
        }
        return (int)LEGION_MEMBER_TYPE.TYPE_MEMBER;
    }

    public static bool IsLeader(long playerId)
    {
        return m_legionData.legion_id != 0 && GetMrbLegionPost(playerId) == (int)LEGION_MEMBER_TYPE.TYPE_LEADER;
    }

    /// <summary>Whether the local player holds a post in the legion.</summary>
    public static bool IsManager()
    {
        for (int i = 0; i < m_lstManager.Count; i++)
        {
            if (m_lstManager[i].leader_id == PlayerSystem.roleId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>The level line the activeness has reached (the first level when none is reached).</summary>
    public static ConfigLegionLevelLine GetConfigLegionLevelLine(int activeness)
    {
        ConfigLegionLevelLine[] lines = ConfigManager.GetConfig<ConfigLegionLevel>().m_dataArr;
        ConfigLegionLevelLine found = null;
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Activeness <= activeness && (found == null || lines[i].Activeness > found.Activeness))
            {
                found = lines[i];
            }
        }
        if (found == null)
        {
            for (int i = 0; i < lines.Length; i++)
            {
                if (found == null || lines[i].Activeness < found.Activeness)
                {
                    found = lines[i];
                }
            }
        }
        return found ?? new ConfigLegionLevelLine { Disp = "", MaxCorps = m_legionData.capacity };
    }

    /// <summary>The activeness the next level starts at; the current activeness at the top level.</summary>
    public static int GetUpgradeActiveness(int activeness)
    {
        ConfigLegionLevelLine[] lines = ConfigManager.GetConfig<ConfigLegionLevel>().m_dataArr;
        int next = int.MaxValue;
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Activeness > activeness && lines[i].Activeness < next)
            {
                next = lines[i].Activeness;
            }
        }
        return next == int.MaxValue ? activeness : next;
    }

    /// <summary>Asks for a page of the member list; a cached page is asked again only when forced.</summary>
    public static void RequestPlayerList(int page, bool force)
    {
        if (!force && m_dicPlayerList.ContainsKey(page))
        {
            return;
        }
        NetLayer.Send(new tos_legion_get_member_list { page = page });
    }

    public static void RequestLegionList(int page)
    {
        NetLayer.Send(new tos_legion_get_list { page = page });
    }

    /// <summary>The player's corps has left the legion (or it was dismissed): everything of it is forgotten.</summary>
    public static void OnLeaveLegion()
    {
        m_legionData.Clear();
        m_lstManager.Clear();
        m_dicPlayerList.Clear();
        m_iPlayerListPageNum = 1;
        RefreshPanel();
    }

    private static void RebuildManagers()
    {
        m_lstManager.Clear();
        List<p_legion_corps_toc> corps = m_legionData.m_lstCorps;
        for (int i = 0; i < corps.Count; i++)
        {
            if (corps[i].legion_post == (int)LEGION_MEMBER_TYPE.TYPE_LEADER || corps[i].legion_post == (int)LEGION_MEMBER_TYPE.TYPE_VICELEADER)
            {
                m_lstManager.Add(corps[i]);
            }
        }
    }

    private static void RefreshPanel()
    {
        if (UIManager.IsOpen<PanelLegion>())
        {
            UIManager.GetPanel<PanelLegion>().UpdateView();
        }
    }

    private static void SetLegion(p_legion_data_toc data)
    {
        if (data == null)
        {
            return;
        }
        m_legionData.SetData(data);
        RebuildManagers();
        m_dicPlayerList.Clear();
        RefreshPanel();
    }

    static void Toc_legion_data(toc_legion_data proto)
    {
        SetLegion(proto.data);
    }

    static void Toc_legion_create_legion(toc_legion_create_legion proto)
    {
        SetLegion(proto.data);
    }

    static void Toc_legion_dismiss(toc_legion_dismiss proto)
    {
        OnLeaveLegion();
    }

    static void Toc_legion_get_list(toc_legion_get_list proto)
    {
        List<BaseLegionData> list = new List<BaseLegionData>();
        if (proto.list != null)
        {
            for (int i = 0; i < proto.list.Length; i++)
            {
                list.Add(new BaseLegionData { m_iQueue = proto.start + i + 1, data = proto.list[i] });
            }
        }
        m_dicLegion[proto.page] = list;
        m_iLegionListPageNum = System.Math.Max(1, proto.pages);
        if (UIManager.IsOpen<PanelLegion>())
        {
            PanelLegion panel = UIManager.GetPanel<PanelLegion>();
            panel.SetLegionListCurPage(proto.page);
            panel.UpdateView();
        }
    }

    static void Toc_legion_get_member_list(toc_legion_get_member_list proto)
    {
        m_dicPlayerList[proto.page] = proto.list != null ? new List<p_legion_member_toc>(proto.list) : new List<p_legion_member_toc>();
        m_iPlayerListPageNum = System.Math.Max(1, proto.pages);
        RefreshPanel();
    }

    /// <summary>An application to join came ("add") or was dealt with ("del").</summary>
    static void Toc_legion_notify_apply(toc_legion_notify_apply proto)
    {
        if (proto.apply == null)
        {
            return;
        }
        List<p_legion_apply_toc> applies = m_legionData.m_lstApply;
        applies.RemoveAll(a => a.corps_id == proto.apply.corps_id);
        if (proto.type != "del")
        {
            applies.Add(proto.apply);
        }
        RefreshPanel();
    }

    /// <summary>Corps joined or changed ("add", "update") or left ("del") the legion.</summary>
    static void Toc_legion_notify_corps(toc_legion_notify_corps proto)
    {
        if (proto.list == null)
        {
            return;
        }
        List<p_legion_corps_toc> corps = m_legionData.m_lstCorps;
        for (int i = 0; i < proto.list.Length; i++)
        {
            toc_legion_notify_corps.notify_corps change = proto.list[i];
            if (change.corps == null)
            {
                continue;
            }
            int index = corps.FindIndex(c => c.corps_id == change.corps.corps_id);
            if (change.type == "del")
            {
                if (index >= 0)
                {
                    corps.RemoveAt(index);
                }
            }
            else if (index >= 0)
            {
                corps[index] = change.corps;
            }
            else
            {
                corps.Add(change.corps);
            }
        }
        RebuildManagers();
        RefreshPanel();
    }

    /// <summary>Changed fields of the legion record, by field name.</summary>
    static void Toc_legion_notify_infos(toc_legion_notify_infos proto)
    {
        if (proto.list == null)
        {
            return;
        }
        for (int i = 0; i < proto.list.Length; i++)
        {
            toc_legion_notify_infos.notify_info info = proto.list[i];
            switch (info.key)
            {
                case "name": m_legionData.name = info.str_val; break;
                case "notice": m_legionData.notice = info.str_val; break;
                case "logo_icon": m_legionData.logo_icon = info.int_val; break;
                case "capacity": m_legionData.capacity = info.int_val; break;
                case "activeness": m_legionData.activeness = info.int_val; break;
                case "leader_name": m_legionData.leader_name = info.str_val; break;
            }
        }
        RefreshPanel();
    }

    static void Toc_legion_notify_logs(toc_legion_notify_logs proto)
    {
        if (proto.list != null)
        {
            m_legionData.m_lstLog.AddRange(proto.list);
        }
    }
}
