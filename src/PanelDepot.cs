/*
 * Shows the player's item depot: a filtered, sorted item grid on the right, a detail pane that
 * slides in for the selected item, and on the left a bag bar plus equip, weapon and decoration
 * slot grids for the chosen bag. Init looks up the UI nodes and builds the grids and slot
 * descriptors, and InitEvent wires the clicks onto them. OnShow requests equip data, and the
 * server replies lead into UpdateView, which rebuilds the bag bar and reloads the list from
 * ItemDataManager using m_selectedType and m_selectedSubType. Selecting an item fills the detail
 * pane and drives the shared ModelDisplay and WeaponDisplay preview. In select mode the list comes
 * from the show parameters instead of the tab filter.
 */
using UnityEngine;
using Norvivan.Vt_;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;

/// <summary>
/// Init must run before InitEvent, because InitEvent dereferences the buttons, grids and transforms
/// that Init looks up and stores in these fields.
/// </summary>
public class PanelDepot : BasePanel
{
    /// <summary>
    /// Main item list on the right. Its selection is handled by OnItemSelected, which fills the
    /// detail pane and the model preview.
    /// </summary>
    private DataGrid m_dataGrid;

    private Text m_txtName;
    private Text m_txtDesc;
    private Image m_imgEquip;
    private RawImage m_weaponModel;
    private GameObject m_weaponDrag;
    private Image m_goDurability;
    private Image m_imgDurability;
    private Text m_txtDurability;
    private Image m_imgBroken;
    /// <summary>
    /// Toggle from the previous tab click. A second click on a tab that is already on opens that
    /// tab's drop list. OnShow sets this to null, so the first click after showing never opens a
    /// drop list.
    /// </summary>
    private Toggle m_lastToggle;

    private GameObject m_goTabbar;
    private Transform m_tabWeaponTran;
    private Toggle m_tabDecoration;
    private Toggle m_tabOther;

    private Text m_weaponTxt;
    private Text m_partTxt;
    private Text m_fragmentTxt;
    private Text m_roleTxt;
    private Text m_otherTxt;
    private Text m_decorationTxt;
    private Text m_armorTxt;

    private DataGrid m_dataGridProp;

    private Transform m_part_group;

    private Transform m_tranStar;
    private Transform m_tranAwaken;

    /// <summary>
    /// Drop-list entries for the weapon tab. Each entry's type must be a key of textGroup. The
    /// first entry, with subtype ALL, is read in Init as the starting filter. When sublabel is set,
    /// OnDropListItemSelected writes it to the tab caption instead of label.
    /// </summary>
    private ItemDropInfo[] m_weaponClassifyArr ={ new ItemDropInfo () { type = "WEAPON", subtype = "ALL", label = "Полн." }, 
                                           new ItemDropInfo () { type="WEAPON", subtype="MACHINEGUN", label="Пулемет"},
                                           new ItemDropInfo () { type="WEAPON", subtype="PISTOL", label="Пистолет"},
                                           new ItemDropInfo () { type="WEAPON", subtype="RIFLE", label="Винтовка"},
                                           new ItemDropInfo () { type="WEAPON", subtype="SHOTGUN", label="Дробовик"},
                                           new ItemDropInfo () { type="WEAPON", subtype="SNIPER", label="Снайперская винтовка"},
                                           new ItemDropInfo () { type="WEAPON", subtype="SUBMACHINE", label="Автомат"},
                                           new ItemDropInfo () { type="WEAPON", subtype="GRENADE", label="Ближ.бой/Граната", sublabel="Рукопашная/взрывчатка"} };

    /// <summary>
    /// Armor sub-filters. These are shown only after a second click on the armor tab, and the first
    /// entry restores the unfiltered ALL list.
    /// </summary>
    private ItemDropInfo[] m_armorClassifyArr = {new ItemDropInfo () { type = "ARMOR", subtype = "ALL", label = "Полн." },
                                                 new ItemDropInfo () { type="ARMOR", subtype="FLAKHELMET", label="Шлем-каска"},
                                                 new ItemDropInfo () { type="ARMOR", subtype="FLAKJACKET", label="Бронежилет"},
                                                 new ItemDropInfo () { type="ARMOR", subtype="FLAKBOOT", label="Бронесапоги"} };

    /// <summary>
    /// Accessory sub-filters. The subtypes here are numbered strings rather than names, and they
    /// are passed unchanged to GetDepotItemsByMallType.
    /// </summary>
    private ItemDropInfo[] m_partClassifyArr ={new ItemDropInfo () { type = "ACCESSORY", subtype = "ALL", label = "Полн." }, 
                                               new ItemDropInfo () { type="ACCESSORY", subtype="1", label="Ствол", sublabel="Ствол"},
                                               new ItemDropInfo () { type="ACCESSORY", subtype="2", label="Рукоятка1"},
                                               new ItemDropInfo () { type="ACCESSORY", subtype="3", label="Обойма"},
                                               new ItemDropInfo () { type="ACCESSORY", subtype="4", label="Прицел"} };

    /// <summary>
    /// Fragment sub-filters. They use the same subtype set as the weapon list but carry the
    /// FRAGMENT type, so the chosen caption goes to the fragment tab.
    /// </summary>
    private ItemDropInfo[] m_fragmentClassifyArr ={new ItemDropInfo () { type = "FRAGMENT", subtype = "ALL", label = "Полн." }, 
                                               new ItemDropInfo () { type="FRAGMENT", subtype="MACHINEGUN", label="Пулемет"},
                                               new ItemDropInfo () { type="FRAGMENT", subtype="PISTOL", label="Пистолет"},
                                               new ItemDropInfo () { type="FRAGMENT", subtype="RIFLE", label="Винтовка"},
                                               new ItemDropInfo () { type="FRAGMENT", subtype="SHOTGUN", label="Дробовик"},
                                               new ItemDropInfo () { type="FRAGMENT", subtype="SNIPER", label="Снайперская винтовка"},
                                               new ItemDropInfo () { type="FRAGMENT", subtype="SUBMACHINE", label="Автомат"},
                                               new ItemDropInfo () { type="FRAGMENT", subtype="GRENADE", label="Ближ.бой/Граната", sublabel="Рукопашная/взрывчатка"} };

    private ItemDropInfo[] m_otherClassifyArr ={ new ItemDropInfo () { type = "OTHER", subtype = "ALL", label = "Полн." }, 
                                              new ItemDropInfo () { type="OTHER", subtype="ARMOR", label="Броня"},
                                              new ItemDropInfo () { type="OTHER", subtype="GIFT", label="Подарок"},
                                              new ItemDropInfo () { type="OTHER", subtype="CLIP", label="Обойма"},
                                              new ItemDropInfo () { type="OTHER", subtype="BULLET", label="Пули"},
                                              new ItemDropInfo () { type="OTHER", subtype="", label="Другое"} };

    /// <summary>
    /// Role sub-filters. The BIO entry has a sublabel, so that text replaces the role tab caption
    /// when the entry is chosen.
    /// </summary>
    private ItemDropInfo[] m_roleClassifyArr ={new ItemDropInfo () { type = "ROLE", subtype = "ALL", label = "Полн." }, 
                                              new ItemDropInfo () { type = "ROLE", subtype = "WATCHER", label = "Защитник" },
                                              new ItemDropInfo () { type = "ROLE", subtype = "PATRIOT", label = "Патриот" },
                                              new ItemDropInfo () { type = "ROLE", subtype = "BIO", label = "Биопризрак", sublabel = "Биохимия" } };

    /// <summary>
    /// Decoration sub-filters. Unlike the other arrays there is no ALL entry, so once a part is
    /// picked, the full list comes back only by switching tabs, since a plain tab click loads ALL.
    /// </summary>
    private ItemDropInfo[] m_decorationClassifyArr = {  new ItemDropInfo () { type = "DECORATION", subtype = "1", label = "Голова" }, 
                                                        new ItemDropInfo () { type="DECORATION", subtype="2", label="Лицо"},
                                                        new ItemDropInfo () { type="DECORATION", subtype="3", label="Плечи"},
                                                        new ItemDropInfo () { type="DECORATION", subtype="4", label="Грудь"},
                                                        new ItemDropInfo () { type="DECORATION", subtype="5", label="Кольца"}}; 

    /// <summary>
    /// Current list filter. UpdateView and the tab click handler read it. OnTabbarClick,
    /// OnDropListItemSelected and OnShow set it.
    /// </summary>
    private string m_selectedType = null;
    private string m_selectedSubType = null;

    /// <summary>
    /// Item id from the latest toc_item_update. In select mode, UpdateView lists items of that
    /// item's configured type and subtype.
    /// </summary>
    private int m_itemid = 0;
    /// <summary>
    /// True when the panel was shown with parameters. In that case m_params[0] is the item array to
    /// list and m_params[1] is the group that EquipBtnDeal equips into.
    /// </summary>
    private bool m_selectMode = false;
    private Image m_bagid;
    private Button m_btnClose;
    private Button m_btnDel;
    private Button m_btnFix;
    private Button m_btnSell;
    private Button m_btnStrengthen;
    private Button m_btnRoleDesc;
    private Button m_btnCompare;

    private GameObject m_specialAttr;
    private Text m_specialAttrName;
    private DataGrid m_starList;
    private Image m_imgNextBagPage;
    private DataGrid m_bagDataGrid;
    /// <summary>
    /// Eight fixed bag buttons. UpdateBagBar sets their lock and buy flags from the number of bags
    /// the player owns.
    /// </summary>
    private BagRenderInfo[] m_bagInfos;


    private DataGrid m_equipDataGrid;
    /// <summary>
    /// Five equipment slots. OnBagItemSelected fills their uids from the bag's equip_list in the
    /// order helmet, armor, boots, grenade, flashbomb, so this order must match the descriptors
    /// built in Init.
    /// </summary>
    private SlotRenderInfo[] m_equipInfos;
    private DataGrid m_weaponDataGrid;
    /// <summary>
    /// Three weapon slots, filled from WEAPON1, WEAPON2 and DAGGER. Entries 0 and 1 also supply the
    /// preview weapon, with the primary first and the secondary as fallback.
    /// </summary>
    private SlotRenderInfo[] m_weaponInfos;
    private RectTransform m_tranRight;
    private RectTransform m_tranrightDetail;

    private int m_heroDefaultFightRoles;
    private int m_heroSex;

    private Text m_phasedTxt;
    private GameObject m_phasedBtn;

    /// <summary>
    /// Item shown in the detail pane, set by OnItemSelected. The phased-purchase handlers and
    /// OnBuyPhased compare against its uid, so it stays null until something is selected.
    /// </summary>
    private CDItemData m_itemselect;
    private DataGrid m_decorationGrid;
    /// <summary>
    /// Five decoration slots. The index is the decoration part number minus one, and
    /// OnBagItemSelected fills them from the bag's decoration list.
    /// </summary>
    private SlotRenderInfo[] m_decorationInfos;
    /// <summary>
    /// Which left-top grid is in the front position. When this is true, the decoration grid sits at
    /// x -468 and the equip grid at x -568. OnSlotSwitch flips it, and the decoration tab forces it
    /// to true.
    /// </summary>
    private bool isDecoration = false;
    /// <summary>
    /// Rank by WeaponType used by sortWeapon, with lower values listed first. Reading the
    /// dictionary throws KeyNotFoundException for any WeaponType not listed. BOW and OTHER share
    /// rank 10, so between them the order falls through to rarity.
    /// </summary>
    private Dictionary<string, int> weaponSort = new Dictionary<string, int> {
			{"RIFLE", 0},
            {"SUBMACHINE", 1},
			{"MACHINEGUN", 2},
			{"SHOTGUN", 3},
			{"SNIPER", 4},
			{"PISTOL", 5},
			{"DAGGER", 6},
			{"GRENADE", 7},
			{"FLASHBOMB", 8},
			{"RIFLEGRENADE", 9},
			{"BOW", 10},
			{"OTHER", 10},
            };
    

    /// <summary>
    /// Sets the prefab path and registers the prefab, renderer, drop-list, atlas and material
    /// resources for preloading. Init later builds grid renderers from ItemPropRender through
    /// ResourceManager.LoadUIRef.
    /// </summary>
    public PanelDepot()
    {
        SetPanelPrefabPath("UI/Package/PanelDepot2");

        AddPreLoadRes("UI/Package/PanelDepot2", EResType.UI);
        AddPreLoadRes("UI/Package/ItemPropRender", EResType.UI);
        AddPreLoadRes("UI/Common/DropList/DropList", EResType.UI);
        AddPreLoadRes("UI/Common/DropList/ItemDropListRender", EResType.UI);
        AddPreLoadRes("Atlas/Icon", EResType.Atlas);
        AddPreLoadRes("Atlas/Package", EResType.Atlas);
        AddPreLoadRes("Materials/mat_tujian_weapon", EResType.Material);
        AddPreLoadRes("Materials/mat_tujian_weapon_crystal", EResType.Material);
    }

    /// <summary>
    /// Starts with the equip grid in front, normal mode, and bag index 0 in the shared
    /// ItemDataManager.bagselect.
    /// </summary>
    public override void Init()
    {
        isDecoration = false;
        m_selectMode = false;
        ItemDataManager.bagselect = 0;
        m_tranRight = m_tran.Find("right").GetComponent<RectTransform>();
        m_tranrightDetail = m_tran.Find("rightDetail").GetComponent<RectTransform>();
        m_txtName = m_tran.Find("rightDetail/txtEquipName").GetComponent<Text>();
        m_txtDesc = m_tran.Find("rightDetail/txtEquipDesc").GetComponent<Text>();
        m_imgEquip = m_tran.Find("rightDetail/imgEquip").GetComponent<Image>();
        m_weaponModel = m_tran.Find("rightDetail/weaponModel").GetComponent<RawImage>();
        m_weaponModel.enabled = true;
        // The CanvasGroup stops the model image from taking pointer hits. Rotation drags are read
        // from m_weaponDrag instead, in OnDrag.
        m_weaponModel.gameObject.AddComponent<CanvasGroup>().blocksRaycasts = false;
        m_weaponDrag = m_tran.Find("rightDetail/weaponDrag").gameObject;
        m_imgBroken = m_tran.Find("rightDetail/imgDurability/imgBroken").GetComponent<Image>();
        m_goDurability = m_tran.Find("rightDetail/imgDurability").GetComponent<Image>();
        m_imgDurability = m_tran.Find("rightDetail/imgDurability/value").GetComponent<Image>();
        m_txtDurability = m_tran.Find("rightDetail/imgDurability/Text").GetComponent<Text>();
        m_tranStar = m_tran.Find("rightDetail/starGroup/star");
        m_tranAwaken = m_tran.Find("rightDetail/awakenGroup/avatar");
        m_bagid = m_tran.Find("rightDetail/bagid").GetComponent<Image>();
        m_btnClose = m_tran.Find("rightDetail/btnClose").GetComponent<Button>();
        m_part_group = m_tran.Find("rightDetail/part_group");
        // Each part-slot child gets a renderer. OnItemSelected later fills these by child index
        // from the weapon's part data.
        for (int i = 0; i < m_part_group.childCount; i++)
        {
            UIPartItemRender partRender = m_part_group.GetChild(i).gameObject.AddComponent<UIPartItemRender>();
            partRender.SetStyle("Package", "part_frame_");
        }


        // The property list is display only, so click events and automatic first selection are
        // turned off.
        m_dataGridProp = m_tran.Find("rightDetail/list").gameObject.AddComponent<DataGrid>();
        m_dataGridProp.useClickEvent = false;
        m_dataGridProp.autoSelectFirst = false;
        m_dataGridProp.SetItemRender(ResourceManager.LoadUIRef("UI/Package/ItemPropRender"), typeof(ItemPropRender));

        m_btnFix = m_tran.Find("rightDetail/btnlist/btnFix").GetComponent<Button>();
        m_btnStrengthen = m_tran.Find("rightDetail/btnlist/btnStrengthen").GetComponent<Button>();
        m_btnSell = m_tran.Find("rightDetail/btnlist/btnSell").GetComponent<Button>();
        m_btnDel = m_tran.Find("rightDetail/btnlist/btnDel").GetComponent<Button>();
        m_btnRoleDesc = m_tran.Find("rightDetail/btnlist/btnRoleDesc").GetComponent<Button>();
        m_btnCompare = m_tran.Find("rightDetail/btnlist/btnCompare").GetComponent<Button>();
        m_specialAttr = m_tran.Find("rightDetail/specialAttr").gameObject;
        m_specialAttrName = m_tran.Find("rightDetail/specialAttr/name").GetComponent<Text>();
        // The special-attribute node is itself the grid, and its starItem child is the template.
        // m_starList.Data gets one icon name per star.
        m_starList = m_tran.Find("rightDetail/specialAttr").gameObject.AddComponent<DataGrid>();
        m_starList.SetItemRender(m_tran.Find("rightDetail/specialAttr/starItem").gameObject, typeof(ItemStarRender));

        m_goTabbar = m_tran.Find("right/tabbar").gameObject;
        m_tabWeaponTran = m_tran.Find("right/tabbar/tabWeapon");
        // Looping items let the main list reuse row objects. With autoSelectFirst off, nothing is
        // selected after a reload until the user clicks, so the detail pane stays as it was.
        m_dataGrid = m_tran.Find("right/ScrollDataGrid/content").gameObject.AddComponent<DataGrid>();
        m_dataGrid.SetItemRender(m_tran.Find("right/ScrollDataGrid/content/ItemDepotRender").gameObject, typeof(ItemDepotRender));
        m_dataGrid.SetItemClickSound("selectMallItem");
        m_dataGrid.useLoopItems = true;
        m_dataGrid.autoSelectFirst = false;

        m_imgNextBagPage = m_tran.Find("leftBottom/btnNextPage").GetComponent<Image>();
        m_bagDataGrid = m_tran.Find("leftBottom/bagBar/content").gameObject.AddComponent<DataGrid>();
        m_bagDataGrid.SetItemRender(m_tran.Find("leftBottom/bagBar/content/bag").gameObject, typeof(ItemBagRender));
        m_bagDataGrid.onItemSelected += OnBagItemSelected;

        // Bag ids are 1-based and used as the equip group, while array indexes and
        // ItemDataManager.bagselect are 0-based. For example, button index 2 carries bagId 3 and
        // label "3".
        m_bagInfos = new BagRenderInfo[8];
        for (int i = 0; i < m_bagInfos.Length; i++)
        {
            BagRenderInfo info = new BagRenderInfo();
            info.bagId = i + 1;
            info.label = (i + 1).ToString();
            m_bagInfos[i] = info;
        }


        m_equipDataGrid = m_tran.Find("leftTop/equipSlot").gameObject.AddComponent<DataGrid>();
        m_equipDataGrid.SetItemRender(m_tran.Find("leftTop/equipSlot/item").gameObject, typeof(ItemEquipSlotRender));
        m_equipDataGrid.onItemSelected += OnEquipSlotSelected;
        m_equipDataGrid.autoSelectFirst = false;

        m_equipInfos = new SlotRenderInfo[5];
        // The first three slots open the OTHER/ARMOR list and the last two open the WEAPON/GRENADE
        // list when clicked through OnEquipSlotSelected. togglePath names the tab that gets
        // switched on.
        m_equipInfos[0] = new SlotRenderInfo() { bgSpriteName = "shadow03", togglePath = "right/tabbar/tabOther", type = "OTHER", subType = "ARMOR" };
        m_equipInfos[1] = new SlotRenderInfo() { bgSpriteName = "shadow01", togglePath = "right/tabbar/tabOther", type = "OTHER", subType = "ARMOR" };
        m_equipInfos[2] = new SlotRenderInfo() { bgSpriteName = "shadow08", togglePath = "right/tabbar/tabOther", type = "OTHER", subType = "ARMOR" };
        m_equipInfos[3] = new SlotRenderInfo() { bgSpriteName = "shadow05", togglePath = "right/tabbar/tabWeapon", type = "WEAPON", subType = "GRENADE" };
        m_equipInfos[4] = new SlotRenderInfo() { bgSpriteName = "shadow06", togglePath = "right/tabbar/tabWeapon", type = "WEAPON", subType = "GRENADE" };


        m_weaponDataGrid = m_tran.Find("leftBottom/weaponSlot").gameObject.AddComponent<DataGrid>();
        m_weaponDataGrid.SetItemRender(m_tran.Find("leftBottom/weaponSlot/item").gameObject, typeof(ItemEquipSlotRender));
        m_weaponDataGrid.onItemSelected += OnWeaponSlotSelected;
        m_weaponDataGrid.autoSelectFirst = false;

        m_weaponInfos = new SlotRenderInfo[3];
        // Primary, secondary and close-combat slots. The primary slot lists all weapons, and the
        // other two list their own subtype when empty.
        m_weaponInfos[0] = new SlotRenderInfo() { bgSpriteName = "shadow09", togglePath = "right/tabbar/tabWeapon", type = "WEAPON", subType = "ALL" };
        m_weaponInfos[1] = new SlotRenderInfo() { bgSpriteName = "shadow07", togglePath = "right/tabbar/tabWeapon", type = "WEAPON", subType = "PISTOL" };
        m_weaponInfos[2] = new SlotRenderInfo() { bgSpriteName = "shadow02", togglePath = "right/tabbar/tabWeapon", type = "WEAPON", subType = "GRENADE" };

        m_phasedBtn = m_tran.Find("rightDetail/phasedbtn").gameObject;
        m_phasedTxt = m_tran.Find("rightDetail/phasedText").GetComponent<Text>();


        // Shares OnEquipSlotSelected with the equip grid. That handler tells decoration slots
        // apart by their togglePath.
        m_decorationGrid = m_tran.Find("leftTop/decorationSlot").gameObject.AddComponent<DataGrid>();
        m_decorationGrid.SetItemRender(m_tran.Find("leftTop/decorationSlot/item").gameObject, typeof(ItemEquipSlotRender));
        m_decorationGrid.autoSelectFirst = false;
        m_decorationGrid.onItemSelected += OnEquipSlotSelected;
        m_decorationInfos = new SlotRenderInfo[5];
        // For these slots OnEquipSlotSelected ignores type and subType and lists DECORATION/ALL.
        // Their uids are reset and refilled on every bag selection.
        m_decorationInfos[0] = new SlotRenderInfo() { bgSpriteName = "head", togglePath = "right/tabbar/tabDecoration", type = "OTHER", subType = "HEAD" };
        m_decorationInfos[1] = new SlotRenderInfo() { bgSpriteName = "face", togglePath = "right/tabbar/tabDecoration", type = "OTHER", subType = "FACE" };
        m_decorationInfos[2] = new SlotRenderInfo() { bgSpriteName = "shoudler", togglePath = "right/tabbar/tabDecoration", type = "OTHER", subType = "SHOULDER" };
        m_decorationInfos[3] = new SlotRenderInfo() { bgSpriteName = "yaodai", togglePath = "right/tabbar/tabDecoration", type = "OTHER", subType = "WAIST" };
        m_decorationInfos[4] = new SlotRenderInfo() { bgSpriteName = "rings", togglePath = "right/tabbar/tabDecoration", type = "OTHER", subType = "FINGER" };

        m_tabDecoration = m_tran.Find("right/tabbar/tabDecoration").GetComponent<Toggle>();
        m_tabOther= m_tran.Find("right/tabbar/tabOther").GetComponent<Toggle>(); 
        m_weaponTxt= m_tran.Find("right/tabbar/tabWeapon/Background/Text").GetComponent<Text>();
        m_partTxt = m_tran.Find("right/tabbar/tabPart/Background/Text").GetComponent<Text>();
        m_fragmentTxt = m_tran.Find("right/tabbar/tabFragment/Background/Text").GetComponent<Text>();
        m_roleTxt = m_tran.Find("right/tabbar/tabRole/Background/Text").GetComponent<Text>();
        m_otherTxt = m_tran.Find("right/tabbar/tabOther/Background/Text").GetComponent<Text>();
        m_decorationTxt = m_tran.Find("right/tabbar/tabDecoration/Background/Text").GetComponent<Text>();
        m_armorTxt = m_tran.Find("right/tabbar/tabArmor/Background/Text").GetComponent<Text>();



        // Default filter is the first weapon entry, WEAPON/ALL.
        m_selectedType = m_weaponClassifyArr[0].type;
        m_selectedSubType = m_weaponClassifyArr[0].subtype;


        // Keys must match the type strings in the classify arrays, because OnDropListItemSelected
        // indexes this map by ItemDropInfo.type and throws on an unknown key.
        textGroup = new Dictionary<string, Text>() {
               { "WEAPON", m_weaponTxt},
               { "ACCESSORY", m_partTxt},
               { "FRAGMENT", m_fragmentTxt},
               { "ROLE", m_roleTxt},
               { "OTHER", m_otherTxt},
               { "DECORATION", m_decorationTxt},
               { "ARMOR", m_armorTxt},

           };

    }


    





    /// <summary>
    /// Restores every tab caption to its default text, which undoes any sub-filter label set by
    /// OnDropListItemSelected. It is called whenever a different tab is clicked.
    /// </summary>
    private void resetTabTxt()
    {

        m_weaponTxt.text = "Оружие";
        m_partTxt.text = "Деталь";
        m_fragmentTxt.text = "Деталь";
        m_roleTxt.text = "Перс.";
        m_otherTxt.text = "Другое";
        m_decorationTxt.text = "Украше.";
        m_armorTxt.text = "Броня";
    }


    /// <summary>
    /// Loads the list for a clicked equip or decoration slot and switches that slot's tab on.
    /// </summary>
    private void OnEquipSlotSelected(object renderData)
    {
        SlotRenderInfo info = renderData as SlotRenderInfo;
        if (info != null)
        {
            // A decoration slot lists all decorations, any other slot its own category, and the
            // slot's tab is switched on.
            p_item[] items = info.togglePath == "right/tabbar/tabDecoration" ? ItemDataManager.GetDepotItemsByMallType("DECORATION", "ALL") : ItemDataManager.GetDepotItemsByMallType(info.type, info.subType);
            // The list is sorted before it is assigned, so the grid shows the same order as a tab
            // click would.
            this.sortWeapon(items);
            m_dataGrid.Data = items;
            // Only the toggle's on state is set here. m_selectedType and m_selectedSubType are not
            // touched.
            m_tran.Find(info.togglePath).GetComponent<Toggle>().isOn = true;
        }
    }
    private void OnDecorationSlotSelected(object renderData)
    {
        SlotRenderInfo info = renderData as SlotRenderInfo;
        if (info != null)
        {
            p_item[] items = ItemDataManager.GetDepotItemsByMallType(info.type, info.subType);
        }
    }


    /// <summary>
    /// If the slot holds an item that is still in the depot, that item is selected in the list.
    /// Otherwise the slot's category is listed, its tab is switched on, and the view slides back to
    /// the list.
    /// </summary>
    private void OnWeaponSlotSelected(object renderData)
    {
        SlotRenderInfo info = renderData as SlotRenderInfo;
        if (info == null)
        {
            return;
        }
        p_item item = ItemDataManager.GetDepotItemByUid(info.uid);
        if (item != null)
        {
            m_dataGrid.Select(item);
        }
        else
        {
            p_item[] items = ItemDataManager.GetDepotItemsByMallType(info.type, info.subType);
            this.sortWeapon(items);
            m_dataGrid.Data = items;
            m_tran.Find(info.togglePath).GetComponent<Toggle>().isOn = true;
            ShowMallView();
        }
    }


    /// <summary>
    /// A locked bag button may offer a purchase. An unlocked one becomes the current bag, its slot
    /// grids are filled, and the model preview is rebuilt from its loadout.
    /// </summary>
    private void OnBagItemSelected(object renderData)
    {
        BagRenderInfo info = renderData as BagRenderInfo;
        if (info == null)
        {
            return;
        }
        // Only the first locked button, flagged by UpdateBagBar as buyable, gets a purchase
        // prompt. Later locked buttons do nothing.
        if (info.isLock)
        {
            if (!info.isCanBuy)
            {
                return;
            }
            // The price row is keyed by the owned bag count plus one. For example, with three bags
            // owned, row 4 is read. A null row means no further bag is configured.
            ConfigEquipBagLine config = ConfigManager.GetConfig<ConfigEquipBag>().GetLine(ItemDataManager.m_bags.Length + 1);

            if(config == null)
            {
                UIManager.ShowTipPanel("Достигнут лимит рюкзаков");
                return;

            }

            string tip = "Потратить?<color=#00DEFF>"+config.Price + ItemDataManager.GetMoneyName(config.MoneyType) + "</color>Купить новый рюкзак?";

			// Confirming sends the purchase. Toc_player_buy_equip_bag then refreshes the bag bar.
			UIManager.ShowTipPanel(tip, () => { NetLayer.Send(new tos_player_buy_equip_bag()); }, null, true, false, "Купить");
        }
        else
        {
            // Stored 0-based. Other code that sends the group adds one back.
            ItemDataManager.bagselect = info.bagId - 1;

            p_bag result = ItemDataManager.m_bags[info.bagId - 1];
            m_equipInfos[0].uid = result.equip_list.HELMET;
            m_equipInfos[1].uid = result.equip_list.ARMOR;
            m_equipInfos[2].uid = result.equip_list.BOOTS;
            m_equipInfos[3].uid = result.equip_list.GRENADE;
            m_equipInfos[4].uid = result.equip_list.FLASHBOMB;

            m_equipDataGrid.Data = m_equipInfos;

            m_weaponInfos[0].uid = result.equip_list.WEAPON1;
            m_weaponInfos[1].uid = result.equip_list.WEAPON2;
            m_weaponInfos[2].uid = result.equip_list.DAGGER;

            m_weaponDataGrid.Data = m_weaponInfos ;

            // All five decoration uids are cleared first because a bag may hold fewer than five
            // decorations. Without this, parts from the previously shown bag would remain.
            m_decorationInfos[0].uid = 0;
            m_decorationInfos[1].uid = 0;
            m_decorationInfos[2].uid = 0;
            m_decorationInfos[3].uid = 0;
            m_decorationInfos[4].uid = 0;
            for (int i = 0; i < result.decorations.Length; i++)
            {
                // Part numbers map to index part - 1. For example, part 3 lands in index 2, the
                // shoulder slot. A part outside 1 to 5 throws IndexOutOfRangeException.
                m_decorationInfos[result.decorations[i].part - 1].uid = result.decorations[i].decoration;
            }

            m_decorationGrid.Data = m_decorationInfos;

          
            // The preview weapon prefers the primary and falls back to the secondary. If both are
            // empty, ModelDisplay.ConfigWeapon is left as it was.
            if (result.equip_list.WEAPON1 != 0)
            {
                ModelDisplay.ConfigWeapon = ItemDataManager.GetItemWeapon(ItemDataManager.GetDepotItemByUid(result.equip_list.WEAPON1).item_id);
            }
            else if (result.equip_list.WEAPON2!=0)
            {
                ModelDisplay.ConfigWeapon = ItemDataManager.GetItemWeapon(ItemDataManager.GetDepotItemByUid(result.equip_list.WEAPON2).item_id);
            }

            // Each decoration uid is resolved to its config with an "as" cast, so any lookup
            // result that is not a decoration line becomes null for that part.
            ConfigItemDecorationLine[] ItemDecoration = new ConfigItemDecorationLine[5];
            for (int j = 0; j < m_decorationInfos.Length; j++)
            {
                ItemDecoration[j] = ItemDataManager.GetItemByUid(m_decorationInfos[j].uid) as ConfigItemDecorationLine;
            }
            ModelDisplay.ConfigDecoration = ItemDecoration;

            ModelDisplay.UpdateModel();
            // While the decoration list is showing, its rows are redrawn without re-querying the
            // items.
            if (m_selectedType == "DECORATION")
            {
                m_dataGrid.UpdateView();
            }
        }
    }

    private void OnPartItemClick(GameObject target, PointerEventData eventData)
    {
        p_item item = m_dataGrid.SelectedData<p_item>();

        if (item == null || item.uid == 0) return;

        CDItemData itemdata = target.GetComponent<UIItemRender>().data;

        string key1 = itemdata != null && itemdata.extend is KeyValue<int, int> ? (itemdata.extend as KeyValue<int, int>).value.ToString() : "";

        UIManager.ShowPanel<PanelStrengthenMain>(new object[] {"detail#" + item.item_id + "#" + key1 });
    }

    /// <summary>
    /// Tabs, buttons, drags and events are hooked here. All seven tabs share OnTabbarClick, which
    /// branches on the GameObject name, so these node names must match its case labels.
    /// </summary>
    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_btnFix.gameObject).onPointerClick += OnClickFixBtn;
        UGUIClickHandler.Get(m_btnStrengthen.gameObject).onPointerClick += OnClickStrengthenBtn;
        UGUIClickHandler.Get(m_btnSell.gameObject).onPointerClick += OnClickSellBtn;
        UGUIClickHandler.Get(m_btnDel.gameObject).onPointerClick += OnDelClick;
        UGUIClickHandler.Get(m_btnRoleDesc.gameObject).onPointerClick += OnRoleDescClick;
        UGUIClickHandler.Get(m_btnCompare.gameObject).onPointerClick += OnCompareClick;
        UGUIClickHandler.Get(m_tran.Find("right/tabbar/tabWeapon")).onPointerClick += OnTabbarClick;
        UGUIClickHandler.Get(m_tran.Find("right/tabbar/tabArmor")).onPointerClick += OnTabbarClick;
        UGUIClickHandler.Get(m_tran.Find("right/tabbar/tabPart")).onPointerClick += OnTabbarClick;
        UGUIClickHandler.Get(m_tran.Find("right/tabbar/tabFragment")).onPointerClick += OnTabbarClick;
        UGUIClickHandler.Get(m_tran.Find("right/tabbar/tabRole")).onPointerClick += OnTabbarClick;
        UGUIClickHandler.Get(m_tran.Find("right/tabbar/tabOther")).onPointerClick += OnTabbarClick;
        UGUIClickHandler.Get(m_tran.Find("right/tabbar/tabDecoration")).onPointerClick += OnTabbarClick;

        UGUIClickHandler.Get(m_imgNextBagPage.gameObject).onPointerClick +=OnBagPageClick;

        // Horizontal drag on the drag area rotates the weapon preview.
        UGUIDragHandler.Get(m_weaponDrag).onDrag += OnDrag;
        // Closing the detail pane puts the preview back to the bag's loadout: the role is cleared,
        // the primary weapon is used or else the secondary, and the current decorations are
        // applied. Then the list slides back in.
        UGUIClickHandler.Get(m_btnClose.gameObject).onPointerClick += delegate(GameObject param0, PointerEventData param1)
        {
            ModelDisplay.ConfigRole = null;
            if (m_weaponInfos[0].uid != 0)
            {
                ModelDisplay.ConfigWeapon = ItemDataManager.GetItemByUid(m_weaponInfos[0].uid) as ConfigItemWeaponLine;
            }
            else
            {
                ModelDisplay.ConfigWeapon = ItemDataManager.GetItemByUid(m_weaponInfos[1].uid) as ConfigItemWeaponLine;
            }
            ConfigItemDecorationLine[] ItemDecoration = new ConfigItemDecorationLine[5];
            for (int j = 0; j < m_decorationInfos.Length; j++)
            {
                ItemDecoration[j] =  ItemDataManager.GetItemByUid(m_decorationInfos[j].uid) as ConfigItemDecorationLine ;
            }
            ModelDisplay.ConfigDecoration = ItemDecoration;

            ModelDisplay.UpdateModel();
            ShowMallView();
        };
        m_dataGrid.onItemSelected += OnItemSelected;

        // Double-clicking a depot weapon goes through the same action logic as EquipBtnDeal.
        this.AddEventListener<p_item>("ui_double_click_depotweapon", EquipBtnDeal);
        this.AddEventListener("proxy_player_default_role_updated", ModelDisplay.UpdateModel);

        UGUIClickHandler.Get(m_phasedBtn).onPointerClick += OnBuyPhased;

        UGUIClickHandler.Get(m_tran.Find("leftTop/switch")).onPointerClick += OnSlotSwitch;
    }



    /// <summary>
    /// Swaps the two left-top grids between x -568 and x -468 at y 311, so the grid at -468 is the
    /// one in front.
    /// </summary>
    void OnSlotSwitch(GameObject target, PointerEventData eventData)
    {
        
        isDecoration = !isDecoration;
        if (isDecoration)
        {
          
            m_equipDataGrid.gameObject.transform.localPosition  = new Vector3(-568, 311f, 0);
            m_decorationGrid.gameObject.transform.localPosition  = new Vector3(-468, 311f, 0);

        }
        else
        {
            m_equipDataGrid.gameObject.transform.localPosition = new Vector3(-468, 311f, 0);
            m_decorationGrid.gameObject.transform.localPosition = new Vector3(-568, 311f, 0);
        }

    }


    /// <summary>
    /// The phased button is active only when OnItemSelected found phased info for m_itemselect, so
    /// the lookup here matches the item currently shown.
    /// </summary>
    void OnBuyPhased(GameObject target, PointerEventData eventData)
    {
        p_phased_purchase_item item = ItemDataManager.GetPhasedInfoByUid(m_itemselect.sdata.uid);
        ConfigMallLine config = ConfigManager.GetConfig<ConfigMall>().GetLine(item.mall_id);

        UIManager.PopPanel<PanelBuyInstallment>(new object[] { config }, true);

    }

    /// <summary>
    /// Updates the period count only when the message concerns the item in the detail pane. The
    /// grid is redrawn so the list rows show the change too.
    /// </summary>
    void Toc_player_phased_item_update(toc_player_phased_item_update tdata)
    {
        if (m_itemselect != null && m_itemselect.sdata.uid == tdata.item.item_uid)
        {
            m_phasedTxt.text = tdata.item.phased_number + "Период";
            m_dataGrid.UpdateView();
        }
    }

    /// <summary>
    /// Once the phased purchase is removed for the shown item, the phased text and button are
    /// hidden.
    /// </summary>
    void Toc_player_phased_item_del(toc_player_phased_item_del tdata)
    {
        if (m_itemselect != null && m_itemselect.sdata.uid == tdata.item_uid)
        {
            ExtendFuncHelper.TrySetActive(m_phasedTxt.gameObject, false);
            ExtendFuncHelper.TrySetActive(m_phasedBtn, false);
            m_dataGrid.UpdateView();

        }

    }


    /// <summary>
    /// Over 0.2 s the list slides to x 100 and the detail pane to x -480. ShowMallView swaps the
    /// same two targets, and OnShow sets the list-visible layout directly without tweening.
    /// </summary>
    private void ShowDetailView()
    {
        TweenAnchoredPosition twer =  TweenAnchoredPosition.Begin(m_tranRight.gameObject, 0.2f, new Vector3(100, 0));
        twer.method = UITweener.Method.EaseIn;
        TweenAnchoredPosition twer2 =  TweenAnchoredPosition.Begin(m_tranrightDetail.gameObject, 0.2f, new Vector3(-480, 0));
        twer2.method = UITweener.Method.EaseIn;
    }

    private void ShowMallView()
    {
        TweenAnchoredPosition twer = TweenAnchoredPosition.Begin(m_tranrightDetail.gameObject, 0.2f, new Vector3(100, 0));
         twer.method = UITweener.Method.EaseIn;
        TweenAnchoredPosition twer2 = TweenAnchoredPosition.Begin(m_tranRight.gameObject, 0.2f, new Vector3(-480, 0));
         twer2.method = UITweener.Method.EaseIn;
    }

    private void OnDrag(GameObject target, PointerEventData eventData)
    {
        WeaponDisplay.Rotation(eventData.delta.x);
    }

    /// <summary>
    /// Flips between the first bag page and scroll index 5. A horizonPos within 0.1 of zero counts
    /// as being at the start, and the arrow image is mirrored with an x scale of -1 while the
    /// second page is shown.
    /// </summary>
    private void OnBagPageClick(GameObject target, PointerEventData eventData)
    {
        if (Mathf.Abs(m_bagDataGrid.horizonPos) < 0.1f)
        {
            m_imgNextBagPage.rectTransform.localScale = new Vector3(-1, 1, 1);
            m_bagDataGrid.ResetScrollPosition(5);
        }
        else
        {
            m_imgNextBagPage.rectTransform.localScale = Vector3.one;
            m_bagDataGrid.ResetScrollPosition(0);
        }
    }

    /// <summary>
    /// The compare button is shown only for weapon configs, so the selected item here is a weapon.
    /// </summary>
    private void OnCompareClick(GameObject target, PointerEventData eventData)
    {
        p_item item = m_dataGrid.SelectedData<p_item>();

        UIManager.PopPanel<PanelCompare>(new object[] { item.item_id, "depot" }, false, this);
    }


    /// <summary>
    /// Shows a role's introduction with its &lt;br/&gt; tags turned into newlines. Items that are
    /// not roles are ignored.
    /// </summary>
    private void OnRoleDescClick(GameObject target, PointerEventData eventData)
    {
        p_item item = m_dataGrid.SelectedData<p_item>();
        if (item == null)
        {
            return;
        }
        CDItemData itemvo = new CDItemData(item);
        if (itemvo.info is ConfigItemRoleLine)
        {

            string msg = itemvo.info.Introduction;
            if (!string.IsNullOrEmpty(msg))
            {
                msg = msg.Replace("<br/>", "\n");
            }
           UIManager.ShowTipMulTextPanel(msg, "Описание персонажа",610, 440);
        }
    }

    /// <summary>
    /// Deletes only expired items. An item is expired when time_limit is nonzero and earlier than
    /// now, so for example a time_limit of 1000 at time 2000 is expired, and 0 means no limit.
    /// </summary>
    private void OnDelClick(GameObject target, PointerEventData eventData)
    {
        p_item item = m_dataGrid.SelectedData<p_item>();

        if (item == null)
        {
            return;
        }

        CDItemData item_vo = new CDItemData(m_dataGrid.SelectedData<p_item>());
        bool isguoqi = item_vo.sdata.time_limit != 0 && (long)item_vo.sdata.time_limit < TimeUtil.GetNowTimeStamp() ? true : false;


        if (!isguoqi) return;

        // The strengthen state decides which part slots exist. If any slot holds a configured
        // part, deletion asks for confirmation first; otherwise the delete request is sent at
        // once.
        p_weapon_strength_info_toc state = Singleton<StrengthenModel>.Instance.getSStrengthenDataByCode(item_vo.sdata.item_id);

        CDItemData[] weapons = Singleton<StrengthenModel>.Instance.GenWeaponPartCDData(item_vo.sdata, state.state);

        bool unslot = false;

        // The loop stops at the first slot whose info is set.
        for (int i = 0; i < weapons.Length; i++ )
        {
            if (weapons[i].info != null)
            {
                unslot = true;
                break;
            }
        }

        if (!unslot)
        {
            ItemDataManager.SendDelItem((item_vo).sdata.uid);
        }
        else
        {
            string content = "Если вы удалите оружие, то пропадут все закреплённые детали. Продолжить?";
            UIManager.ShowTipPanel(content,
                delegate() { ItemDataManager.SendDelItem((item_vo).sdata.uid); }, null);
        }


    }


    private void onClickMergeBtn(GameObject target, PointerEventData eventData)
    {
        p_item item = m_dataGrid.SelectedData<p_item>();

        int rst = ItemDataManager.isItemPartsCanMerge(item);
        switch (rst)
        {
            case 0:
                NetLayer.Send(new tos_player_use_item { item_uid = item.uid });
                break;
            case -1:
                TipsManager.Instance.showTips("Недостаточно");
                break;
            case -2:
                TipsManager.Instance.showTips("Сборка невозможна, уже есть имен. оружие");
                break;
        }

    }

    /// <summary>
    /// The buyback price comes from the accessory cost row for the item's quality, with a minimum
    /// of 1, so quality 0 reads row 1. If the row is missing, 0 coins is shown.
    /// </summary>
    private void OnClickSellBtn(GameObject target, PointerEventData eventData)
    {
        p_item item = m_dataGrid.SelectedData<p_item>();

        if (item == null)
        {
            return;
        }

        ConfigAccessoryCostLine ac = ConfigManager.GetConfig<ConfigAccessoryCost>().GetLine(Mathf.Max(new CDItemData(item).GetQuality(),1));
        int price = ac != null ? ac.BuybackCoin : 0;

        // Confirming sends a sell request for this single uid.
        UIManager.ShowTipPanel(string.Format("Подать за {0} мон.?", price), () => Singleton<StrengthenModel>.Instance.TosSellWeaponPart(new int[] { item.uid }));
    }

    /// <summary>
    /// Binds the weapon render texture, sets two camera positions for the model, and hides any open
    /// drop list.
    /// </summary>
    public override void OnShow()
    {


        m_weaponModel.texture = WeaponDisplay.RenderTexture;
        WeaponDisplay.Visible = true;
        ModelDisplay.SetCameraPosArr(new UnityEngine.Vector3[]{new UnityEngine.Vector3(999.2f,1.6f,3.83f),new UnityEngine.Vector3(998.68f,1.47f,6.0f)});
        m_lastToggle = null;
        UIManager.HideDropList();

        // Having parameters puts the panel in select mode.
        m_selectMode = HasParams();

        // The reply to this request reaches Toc_player_item_equip_data, which calls UpdateView and
        // selects the first bag.
        NetLayer.Send(new tos_player_item_equip_data());

        if (m_selectMode)
        {
            ExtendFuncHelper.TrySetActive(m_goTabbar, false);
           // In select mode the tab bar is hidden, so the list stays limited to the items passed
           // in m_params[0].
           p_item[] items = m_params[0] as p_item[];
            this.sortWeapon(items);
            m_dataGrid.Data = items;
        }
        else
        {
            // Normal mode resets the filter to WEAPON/ALL and switches the weapon tab on.
            m_selectedSubType = "ALL";
            m_selectedType = "WEAPON";
            ExtendFuncHelper.TrySetActive(m_goTabbar, true);
            m_tabWeaponTran.GetComponent<Toggle>().isOn = true;

            NetLayer.Send(new tos_player_item_equip_data());
        }

        // If the hall panel exists, its depot button is marked as chosen.
        PanelHall phall = UIManager.GetPanel<PanelHall>();

        if (phall != null)
        {
            phall.CheckChosen(phall.m_btgDepot);
        }

        // Resets to the list view: the list at x -480 and the detail pane out at x 100. The bag
        // arrow faces forward.
        m_imgNextBagPage.rectTransform.localScale = Vector3.one;
        m_tranRight.anchoredPosition = new Vector2(-480, 0);
        m_tranrightDetail.anchoredPosition = new Vector2(100, 0);
    }

    /// <summary>
    /// Sorts in place and does nothing for a null array. Entries are ordered by four keys in turn.
    /// First, entries for which GetRemainTimeType returns -1 go after all others. Second, weapons
    /// are ordered by weaponSort rank. Third, higher RareType comes first. Fourth, item_id ascends.
    /// For example, two rifles in the same time group with rarity 3 and 5 list the rarity-5 rifle
    /// first. Any pair where either side is not a weapon skips the rank and rarity keys.
    /// </summary>
    void sortWeapon(p_item[] arr)
    {
        if (arr == null)
            return;
        Array.Sort<p_item>(arr, delegate(p_item a, p_item b)
        {
            int ret = 0;
            int ai = (a == null || TimeUtil.GetRemainTimeType(a.time_limit) == -1) ? 0 : 1;
            int bi = (b == null || TimeUtil.GetRemainTimeType(b.time_limit) == -1) ? 0 : 1;
            ConfigItemWeaponLine ca = ItemDataManager.GetItemWeapon(a.item_id);
            ConfigItemWeaponLine cb = ItemDataManager.GetItemWeapon(b.item_id);

            // Ranks are 1 or 0, so b minus a places rank-1 entries before rank-0 ones.
            ret = bi - ai;

            if (ret == 0 && ca != null && cb != null)
            {

                // Throws for a WeaponType that is not in weaponSort.
                int cai = weaponSort[ca.WeaponType];
                int cbi = weaponSort[cb.WeaponType];

                ret = cai - cbi;

            }

            if (ret == 0 && ca != null && cb != null)
            {
                ret = cb.RareType - ca.RareType;
            }
            if (ret == 0)
                ret = a.item_id - b.item_id;
            return ret;
        });
    }

    /// <summary>
    /// Clears the role, weapon and decorations from the shared ModelDisplay, rebuilds the model,
    /// and hides WeaponDisplay.
    /// </summary>
    public override void OnHide()
    {
        m_selectMode = false;
        ModelDisplay.ConfigRole = null;
        ModelDisplay.ConfigWeapon = null;
        ModelDisplay.ConfigDecoration = null;
        ModelDisplay.UpdateModel();
        WeaponDisplay.Visible = false;

    }

    /// <summary>
    /// Back navigation always opens PanelHallBattle.
    /// </summary>
    public override void OnBack()
    {
        UIManager.ShowPanel<PanelHallBattle>();
    }

    public override void OnDestroy()
    {
        m_dataGrid = null;
    }

    public override void Update()
    {
    }

    /// <summary>
    /// A durability of 200 is treated as full, the same scale as the durability bar in
    /// OnItemSelected. At 200 only a tip is shown; below it the repair popup opens for this uid.
    /// </summary>
    private void OnClickFixBtn(GameObject target, PointerEventData eventData)
    {
        p_item item = m_dataGrid.SelectedData<p_item>();

        if (item == null)
        {
            return;
        }

        if (item.durability == 200)
        {
            TipsManager.Instance.showTips("Правка не требуется");
            return;
        }
        UIManager.PopPanel<PanelFix>(new object[] { item.uid }, true, this);
    }

    private void OnClickEquipBtn(GameObject target, PointerEventData eventData)
    {
        p_item item = m_dataGrid.SelectedData<p_item>();

        EquipBtnDeal(item);
    }


    /// <summary>
    /// Decides what acting on an item does, based on its config Type and SubType. Null items and
    /// items flagged is_arsenal are refused before any config lookup.
    /// </summary>
    private  void EquipBtnDeal(p_item data)
    {
        if (data == null)
        {
            return;
        }
        if (data.is_arsenal)
        {
            TipsManager.Instance.showTips("Данное оружие занято");
            return;
        }

        ConfigItemLine itemLine = data != null ? ItemDataManager.GetItem(data.item_id) : null;

        // An accessory that is still material is identified for a coin cost after confirmation.
        // Toc_player_test_accessory_meterial shows the result.
        if (itemLine.Type == GameConst.ITEM_TYPE_MATERIAL && itemLine.SubType == GameConst.WEAPON_SUBTYPE_ACCESSORY)
        {
            string content = "Потратить " + ConfigMisc.GetInt("accessory_meterial_test_cost") + " монет на распознание?";
            UIManager.ShowTipPanel(content, () => { Singleton<StrengthenModel>.Instance.TosTestPartMeterial(new int[] { data.uid }); });
            return;
        }

        if (itemLine.Type == GameConst.ITEM_TYPE_EQUIP)
        {
            // Equip-type accessories open the strengthening panel instead of being equipped.
            if (itemLine.SubType == GameConst.WEAPON_SUBTYPE_ACCESSORY)
            {
                UIManager.ShowPanel<PanelStrengthenMain>();
                return;
            }
            // Select mode equips into the group passed as the second show parameter, then shows
            // PanelPackage.
            if (m_selectMode)
            {
                NetLayer.Send(new tos_player_equip_item { group = (int)m_params[1], uid = data.uid });
                UIManager.ShowPanel<PanelPackage>();
            }
            else
            {
                // Expired equipment is renewed rather than equipped. An installment purchase is
                // offered if one exists, otherwise the mall renewal if the line is on sale, and
                // otherwise an "unavailable" tip.
                bool isguoqi = data.time_limit != 0 && (long)data.time_limit < TimeUtil.GetNowTimeStamp() ? true : false;

                if (isguoqi)
                {
                    if (ItemDataManager.GetPhasedInfoByUid(data.uid) != null)
                    {
                        ConfigMallLine config = ConfigManager.GetConfig<ConfigMall>().GetLine(ItemDataManager.GetPhasedInfoByUid(data.uid).mall_id);
                        UIManager.PopPanel<PanelBuyInstallment>(new object[] { config }, true);
                        return;
                    }


                    ConfigMallLine mallline = ConfigManager.GetConfig<ConfigMall>().GetMallLine(data.item_id, 0);
                    if (mallline != null && ItemDataManager.IsSale(mallline))
                    {
                        UIManager.PopPanel<PanelBuy>(new object[] { mallline, "continue" });
                    }
                    else
                    {
                        TipsManager.Instance.showTips("Недоступен");
                    }
                }
                else
                {
                    // Anything except decorations is equipped into the bag selected in the bag
                    // grid, using its 1-based bagId.
                    if (ItemDataManager.GetItemByUid(data.uid).SubType != "DECORATION")
                    {
                        NetLayer.Send(new tos_player_equip_item { group = m_bagDataGrid.SelectedData<BagRenderInfo>().bagId, uid = data.uid });
                    }
                    else
                    {
                        // A decoration that is already on the current bag is unequipped by its
                        // part. One that is not yet equipped is equipped, so the same action
                        // toggles it.
                        for (int i = 0; i < ItemDataManager.m_bags[ItemDataManager.bagselect].decorations.Length; i++)
                        {
                            p_item itemre = ItemDataManager.GetDepotItemByUid(ItemDataManager.m_bags[ItemDataManager.bagselect].decorations[i].decoration);
                            if (itemre != null)
                            {
                                if (itemre.uid == data.uid)
                                {
                                    ConfigItemDecorationLine line = ItemDataManager.GetItemByUid(data.uid) as ConfigItemDecorationLine;
                                    // The group is bagselect + 1 to match the 1-based bag ids. The
                                    // part is parsed from the config string, and int.Parse throws
                                    // FormatException on a non-numeric value.
                                    NetLayer.Send(new tos_player_unequip_decoration { group = ItemDataManager.bagselect + 1, part = int.Parse(line.Part) });
                                    return;
                                }

                            }
                        }
                        NetLayer.Send(new tos_player_equip_item { group = m_bagDataGrid.SelectedData<BagRenderInfo>().bagId, uid = data.uid });

                    }
                }
            }
        }
        else if (itemLine.Type == GameConst.ITEM_TYPE_ITEMS && itemLine.SubType == GameConst.ITEMS_SUBTYPE_MERGE)
        {
            // A result of 0 sends the use request, and -1 and -2 show their tips. Any other result
            // does nothing.
            int rst = ItemDataManager.isItemPartsCanMerge(data);
            switch (rst)
            {
                case 0:
                    NetLayer.Send(new tos_player_use_item { item_uid = data.uid });
                    break;
                case -1:
                    TipsManager.Instance.showTips("Недостаточно");
                    break;
                case -2:
                    TipsManager.Instance.showTips("Сборка невозможна, уже есть имен. оружие");
                    break;
            }
        }
        else if (itemLine.Type == GameConst.ITEM_TYPE_ITEMS && !string.IsNullOrEmpty(itemLine.UseType))
        {
            // Rename cards are told apart by UseType: role renames open PanelRename, and team
            // renames are limited to a leader of a joined team.
            if (itemLine.SubType == GameConst.ITEMS_SUBTYPE_RENAMECARD && itemLine.UseType == "rename_role")
            {
                UIManager.PopPanel<PanelRename>(new object[] { data }, true, this);
            }

            else if (itemLine.SubType == GameConst.ITEMS_SUBTYPE_RENAMECARD && itemLine.UseType == "rename_corps")
            {
                if (!CorpsDataManager.IsJoinCorps() || !CorpsDataManager.IsLeader())
                {
                    TipsManager.Instance.showTips("Только капитан может изменить описание отряда");
                    return;
                }
                UIManager.PopPanel<PanelCorpsMotify>();
            }
            else
            {
                string content = "";
                // Only buff cards ask for confirmation before use; all other usable items are used
                // at once.
                if (itemLine.SubType == GameConst.ITEMS_SUBTYPE_BUFFCARD)
                {
                    content = "Вот-вот откроются 24-часовые трофеи, вы готовы?";
                }

                if (!string.IsNullOrEmpty(content))
                {

                    UIManager.ShowTipPanel(content, () =>
                    {

                        // The matching temp-added record is reset before the use request is sent,
                        // both in the confirmed path and in the direct path below.
                        if (itemLine.UseType == "animal_weapons")
                        {
                            ItemDataManager.ResetTempAddedRecord(ItemDataManager.UPDATE_REASON_EQUIP_BOX);
                        }
                        else if (itemLine.UseType == "random")
                        {
                            ItemDataManager.ResetTempAddedRecord(ItemDataManager.UPDATE_REASON_RANDOM_BOX);
                        }
                        NetLayer.Send(new tos_player_use_item { item_uid = data.uid });

                    });
                }
                else
                {
                    if (itemLine.UseType == "animal_weapons")
                    {
                        ItemDataManager.ResetTempAddedRecord(ItemDataManager.UPDATE_REASON_EQUIP_BOX);
                    }
                    else if (itemLine.UseType == "random")
                    {
                        ItemDataManager.ResetTempAddedRecord(ItemDataManager.UPDATE_REASON_RANDOM_BOX);
                    }

                    if (itemLine.SubType == GameConst.ITEMS_SUBTYPE_MERGE)
                    {
                        return;
                    }

                    ConfigItemOtherLine configItemOthliner = itemLine as ConfigItemOtherLine;

                    // The reward popup's skip flag is set when the config's EffectType has exactly
                    // two entries.
                    PanelRewardItemTipsWithEffect.isSkip = configItemOthliner.EffectType.Length == 2;

                    NetLayer.Send(new tos_player_use_item { item_uid = data.uid });
                }

            }
        }
        else if (itemLine.Type == GameConst.ITEM_TYPE_ROLE)
        {
            // A non-expired role becomes the default role. Its camp is converted to CAMP_DEFINE by
            // parsing its string form, and hero-subtype roles instead flip the hero sex between 0
            // and 1. Expired roles go to the mall renewal.
            ConfigItemRoleLine role = itemLine as ConfigItemRoleLine;
            if (role != null)
            {
                var isguoqi = data.time_limit != 0 && (long)data.time_limit < TimeUtil.GetNowTimeStamp() ? true : false;
                if (!isguoqi)
                {
                    if (role.SubType != GameConst.ITEMS_SUBTYPE_HERO)
                    {
                        ModelDisplay.ModelDefaultCamp = (WorldManager.CAMP_DEFINE)Enum.Parse(typeof(WorldManager.CAMP_DEFINE), role.RoleCamp.ToString());
                        PlayerSystem.TosSetDefaultRole(data.uid, role.RoleCamp);
                    }
                    else
                    {
                        PlayerSystem.TosSetHeroSex(PlayerSystem.heroSex == 0 ? 1 : 0);
                    }
                    
                }
                else
                {
                    ConfigMallLine mallline = ConfigManager.GetConfig<ConfigMall>().GetMallLine(data.item_id, 0);

                    if (mallline != null && ItemDataManager.IsSale(mallline))
                    {
                        UIManager.PopPanel<PanelBuy>(new object[] { mallline, "continue" });
                    }
                    else
                    {
                        TipsManager.Instance.showTips("Недоступен");
                    }

                }
            }

        }

    }


    private void OnClickContinueBtn(GameObject target, PointerEventData eventData)
    {
        p_item item = m_dataGrid.SelectedData<p_item>();
        ConfigMallLine mallline = ConfigManager.GetConfig<ConfigMall>().GetMallLine(item.item_id, 0);

        if (mallline != null && ItemDataManager.IsSale(mallline))
        {
                    UIManager.PopPanel<PanelBuy>(new object[] { mallline, "continue" });
        }
        else
        {
            TipsManager.Instance.showTips("Недоступен");
        }
    }

    /// <summary>
    /// Opens the strengthening panel on its detail view for the selected item's id, as "detail#"
    /// followed by the item_id.
    /// </summary>
    private void OnClickStrengthenBtn(GameObject target, PointerEventData eventData)
    {
        p_item item = m_dataGrid.SelectedData<p_item>();
        UIManager.ShowPanel<PanelStrengthenMain>(new object[] {"detail#" + item.item_id });
    }

    /// <summary>
    /// Updates the model preview for an item. Only WEAPON1 and WEAPON2 weapons replace the preview
    /// weapon. A role is shown with the bag's weapon and decorations. A decoration is put into its
    /// part on top of the current loadout.
    /// </summary>
    private void UpdateModel(object renderData)
    {
        p_item item = renderData as p_item;
        if (item == null)
        {
            return;
        }
        CDItemData itemvo = new CDItemData(renderData as p_item);
        if (itemvo.info is ConfigItemWeaponLine)
        {
            if (itemvo.info.SubType == GameConst.WEAPON_SUBTYPE_WEAPON1 || itemvo.info.SubType == GameConst.WEAPON_SUBTYPE_WEAPON2)
            {
                ConfigItemWeaponLine config = itemvo.info as ConfigItemWeaponLine;

                ModelDisplay.ConfigRole = null;
                ConfigItemDecorationLine[] ItemDecoration = new ConfigItemDecorationLine[5];
                for (int j = 0; j < m_decorationInfos.Length; j++)
                {
                    ItemDecoration[j] = ItemDataManager.GetItemByUid(m_decorationInfos[j].uid) as ConfigItemDecorationLine;
                }
                ModelDisplay.ConfigDecoration = ItemDecoration;
                ModelDisplay.ConfigWeapon = config;
                ModelDisplay.UpdateModel();
            }
        }
        else if (itemvo.info is ConfigItemRoleLine)
        {
            ModelDisplay.ConfigRole = itemvo.info as ConfigItemRoleLine;
            ModelDisplay.ConfigWeapon = null;
            ConfigItemDecorationLine[] ItemDecoration = new ConfigItemDecorationLine[5];
            for (int j = 0; j < m_decorationInfos.Length; j++)
            {
                ItemDecoration[j] = ItemDataManager.GetItemByUid(m_decorationInfos[j].uid) as ConfigItemDecorationLine;
            }
            ModelDisplay.ConfigDecoration = ItemDecoration;
            if (m_weaponInfos[0].uid != 0)
            {
                ModelDisplay.ConfigWeapon = ItemDataManager.GetItemByUid(m_weaponInfos[0].uid) as ConfigItemWeaponLine;
            }
            else
            {
                ModelDisplay.ConfigWeapon = ItemDataManager.GetItemByUid(m_weaponInfos[1].uid) as ConfigItemWeaponLine;
            }

            ModelDisplay.UpdateModel();
        }
        else if (itemvo.info is ConfigItemDecorationLine)
        {
            // This writes into the array ModelDisplay already holds, so the tried-on part stays
            // until a bag selection, weapon or role selection, or the close button rebuilds the
            // array.
            ConfigItemDecorationLine[] ItemDecoration = ModelDisplay.ConfigDecoration;
            ConfigItemDecorationLine configItem = itemvo.info as ConfigItemDecorationLine;
            // Part is a 1-based string, so for example "2" goes to index 1.
            ItemDecoration[int.Parse(configItem.Part) - 1] = configItem;
            ModelDisplay.ConfigRole = null;
            if (m_weaponInfos[0].uid != 0)
            {
                ModelDisplay.ConfigWeapon = ItemDataManager.GetItemByUid(m_weaponInfos[0].uid) as ConfigItemWeaponLine;
            }
            else
            {
                ModelDisplay.ConfigWeapon = ItemDataManager.GetItemByUid(m_weaponInfos[1].uid) as ConfigItemWeaponLine;
            }
            ModelDisplay.ConfigDecoration = ItemDecoration;

            ModelDisplay.UpdateModel();
        }
    }

    /// <summary>
    /// A null selection clears and hides the detail widgets. A real item slides the detail pane in,
    /// updates the preview, and fills every detail field, so this runs after each list reload that
    /// selects an item.
    /// </summary>
    private void OnItemSelected(object renderData)
    {
        UIManager.HideDropList();

        // The star group follows whether strengthening is open. For weapons this is overridden
        // below and for the null and non-weapon cases it is hidden.
        ExtendFuncHelper.TrySetActive(m_tranStar.parent.gameObject, PanelStrengthenMain.IsStrengthenOpen);

        if (renderData == null)
        {
            m_txtName.text = "";
            m_imgEquip.enabled = false;
            ExtendFuncHelper.TrySetActive(m_btnStrengthen.gameObject, false);
            ExtendFuncHelper.TrySetActive(m_btnSell.gameObject, false);
            m_dataGridProp.Data = new object[0];
            ExtendFuncHelper.TrySetActive(m_tranStar.parent.gameObject, false);
            ExtendFuncHelper.TrySetActive(m_tranAwaken.parent.gameObject, false);
            ExtendFuncHelper.TrySetActive(m_part_group.gameObject, false);
            ExtendFuncHelper.TrySetActive(m_btnFix.gameObject, false);
            ExtendFuncHelper.TrySetActive(m_goDurability.gameObject, false);
        }
        else
        {
            ShowDetailView();
            UpdateModel(renderData);

            CDItemData itemvo = new CDItemData(renderData as p_item);
            m_itemselect = itemvo;

            m_txtName.text = itemvo.info.DispName;
            if (itemvo.info is ConfigItemWeaponLine)
            {
                // The five weapon slot subtypes show the rotatable 3D model. Other items show the
                // icon image.
                if (itemvo.info.SubType == GameConst.WEAPON_SUBTYPE_WEAPON1 || itemvo.info.SubType == GameConst.WEAPON_SUBTYPE_WEAPON2||itemvo.info.SubType == GameConst.WEAPON_SUBTYPE_DAGGER || itemvo.info.SubType == GameConst.WEAPON_SUBTYPE_GRENADE || itemvo.info.SubType == GameConst.WEAPON_SUBTYPE_FLASHBOMB)
                {
					ConfigItemWeaponLine weaponLine = itemvo.info as ConfigItemWeaponLine;
                    m_imgEquip.enabled = false;
                    m_weaponModel.enabled = true;
					WeaponDisplay.UpdateMode(weaponLine);
                }
                else
                {
                    m_weaponModel.enabled = false;
                    m_imgEquip.enabled = true;
                }
            }
            else
            {
                m_weaponModel.enabled = false;
                m_imgEquip.enabled = true;
            }

            ExtendFuncHelper.TrySetActive(m_btnCompare.gameObject, itemvo.info is ConfigItemWeaponLine);

            if (!string.IsNullOrEmpty(itemvo.info.Icon))
            {
                ExtendFuncHelper.SetSprite(m_imgEquip, ResourceManager.LoadIcon(itemvo.info.Icon), itemvo.info.SubType);
                m_imgEquip.SetNativeSize();
            }
            else
            {
                m_imgEquip.enabled = false;
            }

            // Primary, secondary and dagger items that sit in a bag get a badge sprite named "bag"
            // plus the group id. For example, group 2 loads "bag2".
            if ((itemvo.info.SubType == GameConst.WEAPON_SUBTYPE_WEAPON1 || itemvo.info.SubType == GameConst.WEAPON_SUBTYPE_WEAPON2 || itemvo.info.SubType == "dagger") && ItemDataManager.IsBagHas(itemvo.sdata.uid))
            {
                m_bagid.enabled = true;
                ExtendFuncHelper.SetSprite(m_bagid, ResourceManager.LoadSprite("Package", "bag" + ItemDataManager.GetBagGroupId(itemvo.sdata.uid)), "");

            }
            else {
                m_bagid.enabled = false;
            }

            ExtendFuncHelper.TrySetActive(m_btnFix.gameObject, itemvo.info.SubType == "WEAPON1" || itemvo.info.SubType == "WEAPON2");
            ExtendFuncHelper.TrySetActive(m_goDurability.gameObject, itemvo.info.SubType == "WEAPON1" || itemvo.info.SubType == "WEAPON2");
            // Fill is durability over 200, so 150 gives 0.75 and the text "150/200". The broken
            // marker shows only at 0.
            m_imgDurability.fillAmount = 1 * itemvo.sdata.durability * 1.0f / 200;
            m_txtDurability.text = "Стойкость: " + itemvo.sdata.durability + "/" + 200;
            ExtendFuncHelper.TrySetActive(m_imgBroken.gameObject, itemvo.sdata.durability == 0);

            bool isWeapon = itemvo.info.SubType == "WEAPON1" || itemvo.info.SubType == "WEAPON2";
            if (isWeapon)
            {
                p_weapon_strength_info_toc state = Singleton<StrengthenModel>.Instance.getSStrengthenDataByCode(itemvo.sdata.item_id);
                ExtendFuncHelper.TrySetActive(m_tranAwaken.parent.gameObject, state.awaken_data != null && state.awaken_data.level > 0);
                // Shows ceil(level / 2) awaken images. Each image is full when level is at least 2
                // × (i + 1), and half otherwise. For example, level 3 shows two images, the first
                // full (3 ≥ 2) and the second half (3 < 4).
                float showAwakenCount = state.awaken_data != null ? Mathf.Ceil(state.awaken_data.level / 2f) : 0;
                for (int i = 0; m_tranAwaken.parent.gameObject.activeSelf && i < m_tranAwaken.childCount; i++)
                {
                    Image img = m_tranAwaken.GetChild(i).GetComponent<Image>();
                    ExtendFuncHelper.TrySetActive(img.gameObject, i < showAwakenCount );
                    if (img.gameObject.activeSelf)
                    {
                        img.fillAmount = (state.awaken_data.level < (i + 1) * 2 ? 0.5f : 1);
                    }
                }

                // Stars show only when strengthening is open and the weapon has no awaken level.
                // The number of visible stars equals state.state.
                ExtendFuncHelper.TrySetActive(m_tranStar.parent.gameObject, PanelStrengthenMain.IsStrengthenOpen && (state.awaken_data == null || state.awaken_data.level == 0));
                for (int i = 0; m_tranStar.parent.gameObject.activeSelf && i < m_tranStar.childCount; i++)
                {
                    ExtendFuncHelper.TrySetActive(m_tranStar.GetChild(i).gameObject, i < state.state);
                }

                ExtendFuncHelper.TrySetActive(m_part_group.gameObject, true);
                // Part renderers get data by index. Renderers beyond the returned array get null.
                CDItemData[] items = Singleton<StrengthenModel>.Instance.GenWeaponPartCDData(itemvo.sdata, state.state);
                for (int i = 0; i < m_part_group.childCount; i++)
                {
                    UIPartItemRender render = m_part_group.GetChild(i).GetComponent<UIPartItemRender>();
                    CDItemData partItem = items != null && i < items.Length ? items[i] : null;
                    render.SetData(partItem);
                }
            }
            else
            {
                ExtendFuncHelper.TrySetActive(m_tranAwaken.parent.gameObject, false);
                ExtendFuncHelper.TrySetActive(m_tranStar.parent.gameObject, false);
                ExtendFuncHelper.TrySetActive(m_part_group.gameObject, false);
            }

            m_txtDesc.text = itemvo.info.Desc;

            // The expired flag drives the buttons. Delete shows only for expired items with no
            // phased purchase, strengthen only for non-expired weapons, and sell only for
            // non-expired accessories.
            bool isguoqi = itemvo.sdata.time_limit != 0 && (long)itemvo.sdata.time_limit < TimeUtil.GetNowTimeStamp() ? true : false;
            ExtendFuncHelper.TrySetActive(m_btnDel.gameObject, isguoqi && ItemDataManager.GetPhasedInfoByUid(itemvo.sdata.uid) == null);
            ExtendFuncHelper.TrySetActive(m_btnRoleDesc.gameObject, itemvo.info is ConfigItemRoleLine );
            ExtendFuncHelper.TrySetActive(m_btnStrengthen.gameObject, !isguoqi && (itemvo.info.SubType == GameConst.WEAPON_SUBTYPE_WEAPON1 || itemvo.info.SubType == GameConst.WEAPON_SUBTYPE_WEAPON2));
            ExtendFuncHelper.TrySetActive(m_btnSell.gameObject, !isguoqi && (itemvo.info.SubType == GameConst.WEAPON_SUBTYPE_ACCESSORY));

            if (itemvo.info is ConfigItemWeaponLine)
            {
                // Weapons list their config properties, and accessories list the values rolled on
                // this instance.
                m_dataGridProp.Data = ItemDataManager.GetPropRenderInfos(itemvo.info as ConfigItemWeaponLine, true, true);
            }
            else if (itemvo.info is ConfigItemAccessoriesLine)
            {
                m_dataGridProp.Data = ItemDataManager.GetPropRenderInfos(itemvo.sdata);
            }
            else
            {
                m_dataGridProp.Data = new object[0];
            }

            ConfigItemWeaponLine weaponConfig = itemvo.info as ConfigItemWeaponLine;
            // SpecialAtt holds the attribute id at index 0 and an icon count at index 1. For
            // example, [a, 3] shows attribute a's name with three copies of its icon.
            if (weaponConfig != null && weaponConfig.SpecialAtt.Length >= 2)
            {
                ConfigWeaponSpecialAttrLine att = ConfigManager.GetConfig<ConfigWeaponSpecialAttr>().GetLine(weaponConfig.SpecialAtt[0]);
                m_specialAttrName.text = att.Name;

                string[] icons = new string[weaponConfig.SpecialAtt[1]];
                for (int i = 0; i < icons.Length; i++)
                {
                    icons[i] = att.Icon;
                }

                m_starList.Data = icons;
                ExtendFuncHelper.TrySetActive(m_specialAttr, true);
            }
            else
            {
                ExtendFuncHelper.TrySetActive(m_specialAttr, false);
            }
            // The phased widgets and their period count show only when this item has a phased
            // purchase.
            p_phased_purchase_item item = ItemDataManager.GetPhasedInfoByUid(itemvo.sdata.uid);
            if (item != null)
            {
                ExtendFuncHelper.TrySetActive(m_phasedTxt.gameObject, true);
                ExtendFuncHelper.TrySetActive(m_phasedBtn, true);
                m_phasedTxt.text = item.phased_number + "Период";

            }
            else {
                ExtendFuncHelper.TrySetActive(m_phasedTxt.gameObject, false);
                ExtendFuncHelper.TrySetActive(m_phasedBtn, false);
            }
        }
    }

    /// <summary>
    /// Reloads the list for the chosen sub-filter and stores it as the current filter. The tab
    /// caption becomes the sublabel when one is set, otherwise the label.
    /// </summary>
    private void OnDropListItemSelected(object renderData)
    {
        UIManager.HideDropList();

        ItemDropInfo info = renderData as ItemDropInfo;
        if (info == null)
        {
            return;
        }

        p_item[] items = ItemDataManager.GetDepotItemsByMallType(info.type, info.subtype);
        this.sortWeapon(items);
        m_dataGrid.Data = items;
        m_selectedType = info.type;
        m_selectedSubType = info.subtype;
        if (info.sublabel == null)
        {
            textGroup[info.type].text = info.label;
        }
        else
        {
            textGroup[info.type].text = info.sublabel;
        }
    }
    Dictionary<string, Text> textGroup;

    private static Action brn;


    /// <summary>
    /// Clicking a new tab loads its ALL list. Clicking the tab that is already on and was also the
    /// last click opens its drop list instead, leaving the list as it is.
    /// </summary>
    private void OnTabbarClick(GameObject target, PointerEventData data)
    {

        Toggle toggle = target.GetComponent<Toggle>();

        bool isdrop = toggle.isOn && toggle == m_lastToggle;

        ItemDropInfo[] dropInfoArr = null;
        switch (target.name)
        {
            case "tabWeapon":
                m_selectedType = "WEAPON";
                m_selectedSubType = "ALL";
               

                break;
            case "tabArmor":
                m_selectedType = "ARMOR";
                m_selectedSubType = "ALL";
                break;
            case "tabPart":
                m_selectedType = "ACCESSORY";
                m_selectedSubType = "ALL";
                break;
            case "tabOther":
                m_selectedType = "OTHER";
                m_selectedSubType = "ALL";
                break;
            case "tabFragment":
                m_selectedType = "FRAGMENT";
                m_selectedSubType = "ALL";
                break;
            case "tabRole":
                m_selectedType = "ROLE";
                m_selectedSubType = "ALL";
                break;
            case "tabDecoration":
                m_selectedType = "DECORATION";
                m_selectedSubType = "ALL";
                break;

        }

        // Changing tabs resets the captions and scrolls to the top. The decoration tab also brings
        // the decoration grid to the front if it is not there already.
        if (!isdrop)
        {
            resetTabTxt();
            m_dataGrid.ResetScrollPosition(0, false);
            if (m_selectedType == "DECORATION" && !isDecoration)
            {
                m_equipDataGrid.gameObject.transform.localPosition = new Vector3(-568, 311f, 0);
                m_decorationGrid.gameObject.transform.localPosition = new Vector3(-468, 311f, 0);
                isDecoration = true;
            }
        }

        if (isdrop && m_selectedType == "WEAPON")
        {
            dropInfoArr = m_weaponClassifyArr;
        }
        else if (isdrop && m_selectedType == "ARMOR")
        {
            dropInfoArr = m_armorClassifyArr;
        }
        else if (isdrop && m_selectedType == "ACCESSORY")
        {
            dropInfoArr = m_partClassifyArr;
        }
        else if (isdrop && m_selectedType == "FRAGMENT")
        {
            dropInfoArr = m_fragmentClassifyArr;
        }
        else if (isdrop && m_selectedType == "OTHER")
        {
            dropInfoArr = m_otherClassifyArr;
        }
        else if (isdrop && m_selectedType == "ROLE")
        {
            dropInfoArr = m_roleClassifyArr;
        }
        else if (isdrop && m_selectedType == "DECORATION")
        {
            dropInfoArr = m_decorationClassifyArr;
        }
        else
        {
            // Reached on a plain tab click and also on a second click for a type without an array,
            // so the list is reloaded for the new filter.
            p_item[] items = ItemDataManager.GetDepotItemsByMallType(m_selectedType, m_selectedSubType);
            this.sortWeapon(items);
            m_dataGrid.Data = items;
        }

        if (isdrop && dropInfoArr != null)
        {
            UIManager.ShowDropList(dropInfoArr, OnDropListItemSelected, m_tran, target, 90f, 50f, UIManager.DropListPattern.Normal);
        }
        else
        {
            UIManager.HideDropList();
        }

        // Stored last so the next click can detect a repeat click on the same tab.
        m_lastToggle = toggle;
    }

    /// <summary>
    /// With n bags owned, indexes below n are unlocked, index n is locked but buyable, and the rest
    /// are locked. For example, three bags mean buttons 1 to 3 are open, 4 can be bought, and 5 to
    /// 8 are locked.
    /// </summary>
    private void UpdateBagBar()
    {
        p_bag[] dataArray = ItemDataManager.m_bags;
        for (int i = 0; i < m_bagInfos.Length; i++)
        {
            BagRenderInfo info = m_bagInfos[i];
            info.isLock = i >= dataArray.Length;
            info.isCanBuy = i == dataArray.Length;
        }
        m_bagDataGrid.UpdateData = m_bagInfos;
    }

    /// <summary>
    /// Refreshes the bag bar and reloads the list. Normal mode uses the tab filter. Select mode
    /// lists items of the last updated item's config type when that item's config is found, then
    /// reselects the entry whose uid matches.
    /// </summary>
    public void UpdateView(int uid = 0)
    {
        UpdateBagBar();
        if (!m_selectMode)
        {
            p_item[] items = ItemDataManager.GetDepotItemsByMallType(m_selectedType, m_selectedSubType);
            sortWeapon(items);
            m_dataGrid.Data = items;
        }
        else
        {
            ConfigItemLine item = ItemDataManager.GetItem(m_itemid);

            p_item[] items = null;
            if (item == null)
            {
                items = ItemDataManager.GetDepotItemsByMallType(m_selectedType, m_selectedSubType);
            }
            else
            {
                items = ItemDataManager.GetDepotItemsByType(item.Type, item.SubType);
            }
			sortWeapon(items);
            m_dataGrid.Data = items;
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].uid == uid)
                {
                    m_dataGrid.Select(items[i]);
                    break;
                }
            }
        }
    }

    #region NET EVENT

    /// <summary>
    /// New items, deletions and equip changes all reload through UpdateView with no uid to
    /// reselect.
    /// </summary>
    private void Toc_item_new(toc_item_new data)
    {
        UpdateView();
    }

    private void Toc_item_update(toc_item_update data)
    {
        // The id is stored so select mode can list that item's type, and its uid is passed so the
        // updated entry is reselected.
        m_itemid = data.item.item_id;
        UpdateView(data.item.uid);
    }

    private void Toc_item_del(toc_item_del data)
    {
        UpdateView();
    }

    /// <summary>
    /// After the equip data arrives, the list is reloaded, the first bag is selected, and the bag
    /// bar is scrolled back to its start.
    /// </summary>
    private void Toc_player_item_equip_data(toc_player_item_equip_data data)
    {
        UpdateView();
        m_bagDataGrid.Select(0);
        m_bagDataGrid.ResetScrollPosition(0);
    }

    private void Toc_player_equip_item(toc_player_equip_item data)
    {
        UpdateView();
    }
    private void Toc_player_unequip_decoration(toc_player_unequip_decoration data)
    {
        UpdateView();
    }
    private void Toc_player_equip_bag(toc_player_equip_bag data)
    {
        UpdateView();
    }

    private void Toc_player_buy_equip_bag(toc_player_buy_equip_bag data)
    {
        UpdateBagBar();
    }

    /// <summary>
    /// Moves the identified accessory to the top of the list, plays an effect on the icon, and
    /// floats one line per rolled property. Values are taken as absolute. AddType 1 shows value /
    /// 10 as a percent, so 125 becomes "12.5%"; other types show the plain integer.
    /// </summary>
    private void Toc_player_test_accessory_meterial(toc_player_test_accessory_meterial data)
    {
        if (data.accessory_list != null && data.accessory_list.Length > 0)
        {
            p_item depot = ItemDataManager.GetDepotItemByUid(data.accessory_list[0].uid);
            m_dataGrid.ShowItemOnTop(depot);

            UIEffect.ShowEffect(m_imgEquip.transform, "UI_dianji", 0.5f, false, true);

            ConfigItemAccessoriesLine itemLine = ItemDataManager.GetItem(depot.item_id) as ConfigItemAccessoriesLine;
            ConfigAccessoryQualityLine[] props = itemLine != null ? itemLine.GetAddProp() : null;
            if (props != null && props.Length > 0)
            {
                ConfigPropDef propDef = ConfigManager.GetConfig<ConfigPropDef>();
                List<string> strs = new List<string>();
                for (int i = 0; props != null && i < props.Length; i++)
                {
                    if (depot.accessory_values != null && i < depot.accessory_values.Length && props[i] != null)
                    {
                        int value = Mathf.Abs(depot.accessory_values[i]);
                        strs.Add(string.Format("{0}+{1}", propDef.GetDispPropName(itemLine.DispProps[i]), props[i].AddType == 1 ? (value / 10f).ToString("0.##") + "%" : value.ToString()));
                    }
                }

                if (strs.Count > 0)
                {
                    FloatTextUIEffect.Instance.Play(strs.ToArray(), m_imgEquip.transform, 18, 0.5f, 0.25f, 16);
                }
            }
        }
    }

    /// <summary>
    /// Keeps the selected item selected across the reload by passing its uid, then shows a tip and
    /// plays the level-up sound.
    /// </summary>
    private void Toc_player_repair_weapons(toc_player_repair_weapons data)
    {
        p_item item = m_dataGrid.SelectedData<p_item>();
        int uid = item != null ? item.uid : 0;
        UpdateView(uid);
        TipsManager.Instance.showTips("Починено");
        AudioManager.PlayUISound("levelUp");
    }

    private void Toc_player_set_hero_sex(toc_player_set_hero_sex proto)
    {
    }

    /// <summary>
    /// Rows are redrawn so the list reflects the new default role.
    /// </summary>
    private void Toc_player_set_default_role(toc_player_set_default_role data)
    {
        m_dataGrid.UpdateView();
    }

    private void Toc_corps_change_name(toc_corps_change_name proto)
    {
        TipsManager.Instance.showTips("Имя отряда успешно изменено");
    }
    #endregion
}
