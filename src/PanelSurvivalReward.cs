/*
 * Shows survival rewards in two linked lists. The left list holds the rule keys of
 * SurvivalRewardData.Ins.ruleRewardDic, and the right list holds the reward groups for whichever
 * rule is selected. Init builds both DataGrids from template items in the prefab. Choosing a rule
 * replaces the right grid's data through RuleSelected.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PanelSurvivalReward : BasePanel
{
    /// <summary>
    /// Right-hand grid of reward groups; its Data is replaced on every rule selection.
    /// </summary>
    DataGrid m_modeDataGrid;
    DataGrid m_ruleGroupDataGrid;
    public PanelSurvivalReward()
    {
        SetPanelPrefabPath("UI/Room/PanelSurvivalReward");     
        //预加载资源
        AddPreLoadRes("UI/Room/PanelSurvivalReward", EResType.UI);
        AddPreLoadRes("Atlas/Room", EResType.Atlas);
        AddPreLoadRes("Atlas/FlopCard", EResType.Atlas);
    }

    public override void Init()
    {
        Transform level = m_tran.Find("vertical/item");
        m_modeDataGrid = m_tran.Find("vertical/content").gameObject.AddComponent<DataGrid>();
        m_modeDataGrid.SetItemRender(level.gameObject, typeof(RewardGroupRender));
        // Looping item reuse is turned off, so the grid keeps one render per reward group.
        m_modeDataGrid.useLoopItems = false;

        Transform rule = m_tran.Find("left/mode0");
        m_ruleGroupDataGrid = m_tran.Find("left/content").gameObject.AddComponent<DataGrid>();
        m_ruleGroupDataGrid.SetItemRender(rule.gameObject, typeof(RewardRuleRender));
        m_ruleGroupDataGrid.onItemSelected += RuleSelected;
        // The flag is set before Data is assigned, so it is already in place when the rule keys
        // load.
        m_ruleGroupDataGrid.autoSelectFirst = true;
        m_ruleGroupDataGrid.Data = SurvivalRewardData.Ins.ruleRewardDic.Keys.ToList().ToArray();

    }

    private void RuleSelected(object renderData)
    {
        // renderData is one of the rule keys given to the left grid, so the cast yields that key
        // and its dictionary Values become the reward group rows.
        string rule = renderData as string;
        m_modeDataGrid.Data = SurvivalRewardData.Ins.ruleRewardDic[rule].Values.ToList().ToArray();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("btnClose")).onPointerClick += delegate (GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
        {
            HidePanel();
        };
    }

    public override void OnShow()
    {

    }

    public override void OnHide()
    {

    }

    public override void OnBack()
    {

    }

    public override void OnDestroy()
    {

    }

    public override void Update()
    {

    }
}
