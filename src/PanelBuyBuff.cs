using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Survival mode's damage buff shop: the rule's buff tiers (game shop type 3) in order, each with
/// its damage bonus; tiers up to the one bought are marked. Picking a tier buys it.
/// </summary>
class PanelBuyBuff : BasePanel
{
    const int SHOP_TYPE_BUFF = 3;

    DataGrid m_grid;
    List<ConfigGameShopLine> m_lines = new List<ConfigGameShopLine>();

    public PanelBuyBuff()
    {
        SetPanelPrefabPath("UI/Battle/PanelBuyBuff");
        AddPreLoadRes("UI/Battle/PanelBuyBuff", EResType.UI);
        AddPreLoadRes("Atlas/Survival", EResType.Atlas);
    }

    public override void Init()
    {
        m_grid = m_tran.Find("list/content").gameObject.AddComponent<DataGrid>();
        m_grid.SetItemRender(m_tran.Find("list/content/item").gameObject, typeof(ItemBuyBuffRender));
        m_grid.autoSelectFirst = false;
        m_grid.onItemSelected = OnBuffSelected;
    }

    public override void OnShow()
    {
        Refresh();
    }

    /// <summary>
    /// Re-reads the tiers and which of them the player has bought (after a purchase).
    /// </summary>
    public void Refresh()
    {
        if (m_grid == null)
            return;
        m_lines = ConfigManager.GetConfig<ConfigGameShop>().GetGameShopList(WorldManager.singleton.gameRule, SHOP_TYPE_BUFF, 0);
        int boughtTier = -1;
        SurvivalBehavior behavior = SurvivalBehavior.singleton;
        if (behavior != null && behavior.buffId > 0)
            boughtTier = behavior.buffShopId - behavior.startBuffShopId;
        ConfigBuff buffConfig = ConfigManager.GetConfig<ConfigBuff>();
        List<ItemBuyInfo> infos = new List<ItemBuyInfo>();
        for (int i = 0; i < m_lines.Count; i++)
        {
            TDBuffInfo buff = buffConfig.GetLine(m_lines[i].Param);
            infos.Add(new ItemBuyInfo()
            {
                index = i,
                item_id = m_lines[i].ShopId,
                price = m_lines[i].Costs,
                number = buff != null ? Mathf.RoundToInt(buff.DamageRate * 100) : 0,
                addRule = i <= boughtTier ? (int)GameConst.EnumItemTime.BaseTime : 0,
            });
        }
        m_grid.Data = infos.ToArray();
    }

    void OnBuffSelected(object renderData)
    {
        ItemBuyInfo info = renderData as ItemBuyInfo;
        if (info == null)
            return;
        if (info.addRule == (int)GameConst.EnumItemTime.BaseTime)
            return;
        NetLayer.Send(new tos_fight_game_shop() { shop_id = info.item_id });
    }
}
