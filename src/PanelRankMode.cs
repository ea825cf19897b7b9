/*
 * Lists the ConfigSpecialRuleList lines whose RuleType is 1 in a grid, which is rebuilt each time
 * the panel shows. Each row is marked when its MatchRule equals PanelTeam.rule at the moment the
 * row is filled. Choosing a row writes that rule to PanelTeam.rule, sends tos_room_rule with an
 * empty rule_list and hides the panel. The close button only hides it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The modes of the fun ranked match (ConfigSpecialRuleList, RuleType 1); a pick sets
/// PanelTeam.rule and asks the server for that rule, as PanelTeam's own mode choice does, and
/// closes.
/// </summary>
public class PanelRankMode : BasePanel
{
    DataGrid m_modeGrid;

    /// <summary>One mode: its name, marked when it is the team's rule.</summary>
    public class ItemRankMode : ItemRender
    {
        Text m_name;
        GameObject m_current;

        public override void Awake()
        {
            m_name = transform.Find("name").GetComponent<Text>();
            m_current = transform.Find("current").gameObject;
        }

        protected override void OnSetData(object data)
        {
            ConfigSpecialRuleListLine line = data as ConfigSpecialRuleListLine;
            m_name.text = line.RuleName;
            // The mark is set only when a row's data is assigned, so it shows PanelTeam.rule as it
            // was at OnShow and does not follow later changes.
            m_current.TrySetActive(line.MatchRule == PanelTeam.rule);
        }
    }

    public PanelRankMode()
    {
        SetPanelPrefabPath("UI/Team/PanelRankMode");
        AddPreLoadRes("UI/Team/PanelRankMode", EResType.UI);
    }

    public override void Init()
    {
        m_modeGrid = m_tran.Find("modelist/content").gameObject.AddComponent<DataGrid>();
        m_modeGrid.SetItemRender(m_tran.Find("ItemMode").gameObject, typeof(ItemRankMode));
        // No row starts selected, so the first selection comes from the player.
        m_modeGrid.autoSelectFirst = false;
    }

    public override void InitEvent()
    {
        m_modeGrid.onItemSelected += OnSelectMode;
        UGUIClickHandler.Get(m_tran.Find("btnClose")).onPointerClick += OnClickClose;
    }

    public override void OnShow()
    {
        List<ConfigSpecialRuleListLine> modes = new List<ConfigSpecialRuleListLine>();
        foreach (ConfigSpecialRuleListLine line in ConfigManager.GetConfig<ConfigSpecialRuleList>().m_dataArr)
        {
            // Config order is kept, and lines of any other RuleType are left out.
            if (line.RuleType == 1)
                modes.Add(line);
        }
        m_modeGrid.Data = modes.ToArray();
    }

    void OnSelectMode(object renderData)
    {
        ConfigSpecialRuleListLine line = renderData as ConfigSpecialRuleListLine;
        // The local rule is set before the request is sent, without waiting for the server's
        // reply.
        PanelTeam.rule = line.MatchRule;
        NetLayer.Send(new tos_room_rule { rule = line.MatchRule, rule_list = new string[0] });
        HidePanel();
    }

    void OnClickClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }
}
