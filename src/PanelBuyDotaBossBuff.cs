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
            string path = ROW_NAMES[i] + "/list/content";
            m_grids[i] = m_tran.Find(path).gameObject.AddComponent<DataGrid>();
            m_grids[i].SetItemRender(m_tran.Find(path + "/item").gameObject, typeof(ItemBuyBuffRender));
            m_grids[i].autoSelectFirst = false;
            m_grids[i].onItemSelected = OnBuffSelected;
        }
    }

    public override void OnShow()
    {
        DotaBehavior behavior = DotaBehavior.singleton;
        p_dota_camp_info camp = behavior != null ? behavior.GetCampInfo() : null;
        m_grids[0].Data = PanelBuyDotaPlayerBuff.TierInfos(SHOP_TYPES[0], camp != null ? camp.boss_buff_level - 1 : -1);
        m_grids[1].Data = PanelBuyDotaPlayerBuff.TierInfos(SHOP_TYPES[1], -1);
    }

    void OnBuffSelected(object renderData)
    {
        ItemBuyInfo info = renderData as ItemBuyInfo;
        if (info == null || info.addRule == (int)GameConst.EnumItemTime.BaseTime)
            return;
        NetLayer.Send(new tos_fight_game_shop() { shop_id = info.item_id });
    }
}
