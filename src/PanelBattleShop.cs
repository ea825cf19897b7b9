using System.Collections.Generic;

/// <summary>
/// The fight's gun shop (survival and dota; PanelBattle's buy button and E key open and hide it): the
/// game shop's purchase lines (type 2) of the current rule, one ItemBattleShopRender a line, whose buy
/// button sends tos_fight_game_shop; the modes' behaviours show the answer.
/// </summary>
public class PanelBattleShop : BasePanel
{
    private const int SHOP_TYPE_BUY = 2;

    private DataGrid m_shopGrid;

    public PanelBattleShop()
    {
        SetPanelPrefabPath("UI/Battle/PanelBattleShop");
        AddPreLoadRes("UI/Battle/PanelBattleShop", EResType.UI);
        AddPreLoadRes("Atlas/Survival", EResType.Atlas);
    }

    public override void Init()
    {
        m_shopGrid = m_tran.Find("list/content").gameObject.AddComponent<DataGrid>();
        m_shopGrid.SetItemRender(m_tran.Find("list/content/item").gameObject, typeof(ItemBattleShopRender));
        m_shopGrid.autoSelectFirst = false;
        m_shopGrid.useClickEvent = false;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("btnClose")).onPointerClick += delegate { HidePanel(); };
    }

    public override void OnShow()
    {
        List<ConfigGameShopLine> lines = ConfigManager.GetConfig<ConfigGameShop>().GetGameShopList(WorldManager.singleton.gameRule, SHOP_TYPE_BUY, 0);
        m_shopGrid.Data = lines.ToArray();
    }
}
