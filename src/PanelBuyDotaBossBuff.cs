/// <summary>
/// Dota mode's boss shop (PanelBattle's buff button opens and hides it): the lord's buff tiers (game
/// shop type 5; the tiers up to the camp's boss_buff_level are marked) and his revive (type 4), each
/// with its price and bonus. Picking one buys it with tos_fight_game_shop; DotaBehavior tells the result.
/// </summary>
class PanelBuyDotaBossBuff : BasePanel
{
    static readonly int[] SHOP_TYPES = { 5, 4 };
    static readonly string[] ROW_NAMES = { "buff", "revive" };

    DataGrid[] m_grids = new DataGrid[SHOP_TYPES.Length];

    public PanelBuyDotaBossBuff()
    {
        SetPanelPrefabPath("UI/Battle/PanelBuyDotaBossBuff");
        AddPreLoadRes("UI/Battle/PanelBuyDotaBossBuff", EResType.UI);
        AddPreLoadRes("Atlas/Survival", EResType.Atlas);
    }

    public override void Init()
    {
        for (int i = 0; i < SHOP_TYPES.Length; i++)
        {
            m_grids[i] = PanelBuyDotaPlayerBuff.AddTierGrid(m_tran, ROW_NAMES[i]);
        }
    }

    public override void OnShow()
    {
        DotaBehavior behavior = DotaBehavior.singleton;
        p_dota_camp_info camp = behavior != null ? behavior.GetCampInfo() : null;
        m_grids[0].Data = PanelBuyDotaPlayerBuff.TierInfos(SHOP_TYPES[0], camp != null ? camp.boss_buff_level - 1 : -1);
        m_grids[1].Data = PanelBuyDotaPlayerBuff.TierInfos(SHOP_TYPES[1], -1);
    }
}
