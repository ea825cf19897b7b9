/*
 * Shows a time-limited gift's countdown and one row per item, cloned from a hidden template.
 * OnShow reads the seconds left from params[1] and the items from params[2]. UpdateLeftTime and
 * UpdateView are public, so other code can refresh the panel while it is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The time-limited gift the hall advertises: its items with their prices (a bought one marked)
/// and the time left. Params: the gift id, the seconds left, the items.
/// </summary>
public class PanelLimitGift : BasePanel
{
    Text m_txtTime;
    GameObject m_goTemplate;
    List<GameObject> m_items = new List<GameObject>();

    public PanelLimitGift()
    {
        SetPanelPrefabPath("UI/Hall/PanelLimitGift");
        AddPreLoadRes("UI/Hall/PanelLimitGift", EResType.UI);
    }

    public override void Init()
    {
        m_txtTime = m_tran.Find("time").GetComponent<Text>();
        m_goTemplate = m_tran.Find("list/item").gameObject;
        // The template is hidden so that it never appears as a row itself.
        m_goTemplate.TrySetActive(false);
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("close")).onPointerClick += (target, data) => HidePanel();
    }

    public override void OnShow()
    {
        // With fewer than three params, neither the time nor the rows are refreshed.
        if (m_params == null || m_params.Length < 3)
            return;
        UpdateLeftTime((int)m_params[1]);
        UpdateView(m_params[2] as p_timelimit_item[]);
    }

    public void UpdateLeftTime(int seconds)
    {
        // Negative seconds are clamped to 0 before formatting.
        m_txtTime.text = TimeUtil.FormatTime(Mathf.Max(seconds, 0));
    }

    public void UpdateView(p_timelimit_item[] items)
    {
        if (items == null)
            items = new p_timelimit_item[0];
        // Clones are only ever added, never destroyed. With five clones and three items, rows 0 to
        // 2 are filled and rows 3 and 4 are hidden.
        while (m_items.Count < items.Length)
            m_items.Add(UIHelper.Instantiate(m_goTemplate));
        for (int i = 0; i < m_items.Count; i++)
        {
            m_items[i].TrySetActive(i < items.Length);
            if (i >= items.Length)
                continue;
            Transform item = m_items[i].transform;
            item.Find("price").GetComponent<Text>().text = items[i].price.ToString();
            // A buy count above zero shows the bought mark.
            item.Find("bought").gameObject.TrySetActive(items[i].buy > 0);
        }
    }
}
