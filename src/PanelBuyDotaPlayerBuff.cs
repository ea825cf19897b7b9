using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dota mode's player buff shop: three rows of tiers (game shop types 6 attack on monsters, 3
/// attack on players, 5 cure), each tier with its bonus; the tiers up to the one the player holds
/// are marked. Picking a tier buys it.
/// </summary>
class PanelBuyDotaPlayerBuff : BasePanel
{
    static readonly int[] SHOP_TYPES = { 6, 3, 5 };
    static readonly string[] ROW_NAMES = { "pve", "pvp", "cure" };

    DataGrid[] m_grids = new DataGrid[SHOP_TYPES.Length];

    public PanelBuyDotaPlayerBuff()
    {
        SetPanelPrefabPath("UI/Battle/PanelBuyDotaPlayerBuff");
        AddPreLoadRes("UI/Battle/PanelBuyDotaPlayerBuff", EResType.UI);
        AddPreLoadRes("Atlas/Survival", EResType.Atlas);
    }

    public override void Init()
    {
        for (int i = 0; i < SHOP_TYPES.Length; i++)
        {
            m_grids[i] = AddTierGrid(m_tran, ROW_NAMES[i]);
        }
    }

    /// <summary>The grid of a row of tiers; picking a tier buys it.</summary>
    public static DataGrid AddTierGrid(Transform tran, string rowName)
    {
        string path = rowName + "/list/content";
        DataGrid grid = tran.Find(path).gameObject.AddComponent<DataGrid>();
        grid.SetItemRender(tran.Find(path + "/item").gameObject, typeof(ItemBuyBuffRender));
        grid.autoSelectFirst = false;
        grid.onItemSelected = OnBuffSelected;
        return grid;
    }

    public override void OnShow()
    {
        Refresh();
    }

    /// <summary>
    /// Re-reads the tiers and which of them the player holds (after a purchase).
    /// </summary>
    public void Refresh()
    {
        if (m_grids[0] == null)
            return;
        DotaBehavior behavior = DotaBehavior.singleton;
        for (int row = 0; row < SHOP_TYPES.Length; row++)
        {
            m_grids[row].Data = TierInfos(SHOP_TYPES[row], behavior != null ? HeldTier(behavior, row) : -1);
        }
    }

    /// <summary>
    /// The tiers of a game shop type of the current rule, with their bonus; those up to boughtTier
    /// are marked as held.
    /// </summary>
    public static ItemBuyInfo[] TierInfos(int shopType, int boughtTier)
    {
        ConfigBuff buffConfig = ConfigManager.GetConfig<ConfigBuff>();
        List<ConfigGameShopLine> lines = ConfigManager.GetConfig<ConfigGameShop>().GetGameShopList(WorldManager.singleton.gameRule, shopType, 0);
        List<ItemBuyInfo> infos = new List<ItemBuyInfo>();
        for (int i = 0; i < lines.Count; i++)
        {
            TDBuffInfo buff = buffConfig.GetLine(lines[i].Param);
            infos.Add(new ItemBuyInfo()
            {
                index = i,
                item_id = lines[i].ShopId,
                price = lines[i].Costs,
                number = buff != null ? Mathf.RoundToInt(buff.DamageRate * 100) : 0,
                addRule = i <= boughtTier ? (int)GameConst.EnumItemTime.BaseTime : 0,
            });
        }
        return infos.ToArray();
    }

    /// <summary>
    /// The tier index the player holds in a row, -1 for none.
    /// </summary>
    static int HeldTier(DotaBehavior behavior, int row)
    {
        switch (row)
        {
            case 0:
                return behavior.pveId > 0 ? behavior.pveBuffShopIdSrv - behavior.pveBuffShopIdStart : -1;
            case 1:
                return behavior.pvpId > 0 ? behavior.pvpBuffShopIdSrv - behavior.pvpBuffShopIdStart : -1;
            default:
                return behavior.cureBuffId > 0 ? behavior.cureBuffShopIdSrv - behavior.cureBuffShopIdStart : -1;
        }
    }

    static void OnBuffSelected(object renderData)
    {
        ItemBuyInfo info = renderData as ItemBuyInfo;
        if (info == null || info.addRule == (int)GameConst.EnumItemTime.BaseTime)
            return;
        NetLayer.Send(new tos_fight_game_shop() { shop_id = info.item_id });
    }
}
