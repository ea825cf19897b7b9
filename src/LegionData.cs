/*
 * Holds the player's legion: plain fields and three lists of corps, applications and log entries.
 * SetData overwrites everything from one legion message. Null strings become "", and each list is
 * cleared and refilled in place, so code holding a reference to a list sees the new contents.
 * Clear resets the data by applying an empty message.
 */
using System.Collections.Generic;

/// <summary>The player's legion as LegionManager keeps it up to date from the legion messages.</summary>
public class LegionData
{
    public long legion_id;
    public string name = "";
    public int logo_icon;
    public string notice = "";
    public int capacity;
    public int activeness;
    public long leader_cid;
    public string leader_name = "";
    public List<p_legion_corps_toc> m_lstCorps = new List<p_legion_corps_toc>();
    public List<p_legion_apply_toc> m_lstApply = new List<p_legion_apply_toc>();
    public List<p_legion_log_toc> m_lstLog = new List<p_legion_log_toc>();

    /// <summary>Players in the legion: the members of all its corps.</summary>
    public int sum_mrb
    {
        // Computed on every read by walking all corps, so it is always in step with m_lstCorps.
        // Example: corps of 10, 12 and 0 members give 22.
        get
        {
            int sum = 0;
            for (int i = 0; i < m_lstCorps.Count; i++)
            {
                sum += m_lstCorps[i].member_cnt;
            }
            return sum;
        }
    }

    public void SetData(p_legion_data_toc data)
    {
        legion_id = data.legion_id;
        name = data.name ?? "";
        logo_icon = data.logo_icon;
        notice = data.notice ?? "";
        capacity = data.capacity;
        activeness = data.activeness;
        leader_cid = data.leader_cid;
        leader_name = data.leader_name ?? "";
        // Clear then AddRange keeps the same list objects. A null list in the message leaves the
        // list empty rather than keeping old entries.
        m_lstCorps.Clear();
        if (data.corps_list != null)
        {
            m_lstCorps.AddRange(data.corps_list);
        }
        m_lstApply.Clear();
        if (data.apply_list != null)
        {
            m_lstApply.AddRange(data.apply_list);
        }
        m_lstLog.Clear();
        if (data.log_list != null)
        {
            m_lstLog.AddRange(data.log_list);
        }
    }

    public void Clear()
    {
        // Relies on a new p_legion_data_toc having default fields: null lists are skipped, null
        // strings become "", and the numbers become 0.
        SetData(new p_legion_data_toc());
    }
}
