/// <summary>
/// The equip bags (PanelDepot comes back to it after equipping in select mode): one tab a bag the
/// player holds, and the slots of the picked bag with what each holds. A slot opens PanelDepot in
/// select mode with [the depot items of the slot's kind, the bag's group]; equipping there comes back
/// here. The bags come from tos_player_item_equip_data's answer and toc_player_equip_bag.
/// </summary>
public class PanelPackage : BasePanel
{
    /// <summary>
    /// This order must match the uids array built in OnBagSelected. Each index also picks a slot
    /// background, from "shadow01" to "shadow08".
    /// </summary>
    private static readonly string[] SLOTS = { "WEAPON1", "WEAPON2", "DAGGER", "GRENADE", "FLASHBOMB", "HELMET", "ARMOR", "BOOTS" };

    private DataGrid m_bagGrid;
    private DataGrid m_slotGrid;
    /// <summary>
    /// Remembers the picked bag across redraws and shows so the same tab is picked again; it starts
    /// at 0.
    /// </summary>
    private int m_groupId;

    public PanelPackage()
    {
        SetPanelPrefabPath("UI/Package/PanelPackage");
        AddPreLoadRes("UI/Package/PanelPackage", EResType.UI);
        AddPreLoadRes("Atlas/Package", EResType.Atlas);
    }

    public override void Init()
    {
        m_bagGrid = m_tran.Find("bagBar/content").gameObject.AddComponent<DataGrid>();
        m_bagGrid.SetItemRender(m_tran.Find("bagBar/content/bag").gameObject, typeof(ItemBagRender));
        m_bagGrid.onItemSelected = OnBagSelected;
        m_slotGrid = m_tran.Find("slots/content").gameObject.AddComponent<DataGrid>();
        m_slotGrid.SetItemRender(m_tran.Find("slots/content/item").gameObject, typeof(ItemEquipSlotRender));
        m_slotGrid.autoSelectFirst = false;
        m_slotGrid.onItemSelected = OnSlotSelected;
    }

    public override void OnShow()
    {
        // The request is sent, and the bags are drawn at once from cached data; the reply handlers
        // draw them again once the answer arrives.
        NetLayer.Send(new tos_player_item_equip_data());
        UpdateBags();
    }

    private void UpdateBags()
    {
        BagRenderInfo[] bags = new BagRenderInfo[ItemDataManager.m_bags.Length];
        // The first bag is picked whenever the remembered group is not among the bags.
        int selected = 0;
        for (int i = 0; i < bags.Length; i++)
        {
            // Tab labels are 1-based positions, not group ids.
            bags[i] = new BagRenderInfo() { bagId = ItemDataManager.m_bags[i].group_id, label = (i + 1).ToString() };
            if (bags[i].bagId == m_groupId)
            {
                selected = i;
            }
        }
        m_bagGrid.Data = bags;
        if (bags.Length > 0)
        {
            m_bagGrid.Select(selected);
        }
    }

    private void OnBagSelected(object renderData)
    {
        BagRenderInfo info = renderData as BagRenderInfo;
        p_bag bag = null;
        // The loop stops early when the data is not a BagRenderInfo; if several bags share a group
        // id, the last one wins.
        for (int i = 0; info != null && i < ItemDataManager.m_bags.Length; i++)
        {
            if (ItemDataManager.m_bags[i].group_id == info.bagId)
            {
                bag = ItemDataManager.m_bags[i];
            }
        }
        if (bag == null)
        {
            return;
        }
        m_groupId = bag.group_id;
        // The uid for each slot is taken in the same order as SLOTS.
        int[] uids = { bag.equip_list.WEAPON1, bag.equip_list.WEAPON2, bag.equip_list.DAGGER, bag.equip_list.GRENADE,
            bag.equip_list.FLASHBOMB, bag.equip_list.HELMET, bag.equip_list.ARMOR, bag.equip_list.BOOTS };
        SlotRenderInfo[] slots = new SlotRenderInfo[SLOTS.Length];
        for (int i = 0; i < slots.Length; i++)
        {
            // The background is numbered from 1, so slot 0 uses "shadow01".
            slots[i] = new SlotRenderInfo() { uid = uids[i], subType = SLOTS[i], type = GameConst.ITEM_TYPE_EQUIP, bgSpriteName = "shadow0" + (i + 1) };
        }
        m_slotGrid.Data = slots;
    }

    private void OnSlotSelected(object renderData)
    {
        SlotRenderInfo slot = renderData as SlotRenderInfo;
        if (slot == null)
        {
            return;
        }
        // PanelDepot gets the depot items of the slot's type and subtype, plus the current bag
        // group to equip into.
        UIManager.ShowPanel<PanelDepot>(new object[] { ItemDataManager.GetDepotItemsByType(slot.type, slot.subType), m_groupId });
    }

    private void Toc_player_item_equip_data(toc_player_item_equip_data data)
    {
        UpdateBags();
    }

    private void Toc_player_equip_bag(toc_player_equip_bag data)
    {
        // A changed bag redraws the tabs, which keep the remembered group selected.
        UpdateBags();
    }

    public override void OnBack()
    {
        UIManager.ShowPanel<PanelHallBattle>();
    }
}
