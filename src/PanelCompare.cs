/*
 * Compares the weapon whose id is m_params[0] with a chosen candidate: the left side shows both
 * weapons' icons, names and property lists. The right side lists candidates from the player's
 * items when m_params[1] is "depot", otherwise from on-sale mall entries. Candidates must share
 * the current weapon's category in m_classifyMappingDic and pass the rarity and type filters from
 * two dropdowns. The list is sorted by rarity, highest first. OnShow resets the filters and builds
 * the list, each dropdown pick rebuilds it, and selecting a row fills the second side.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class PanelCompare : BasePanel
{
    private Image m_imgEquip1;
    private Image m_imgEquip2;
    private Text m_txtEquipName1;
    private Text m_txtEquipName2;
    private DataGrid m_dataGridProp1;
    private DataGrid m_dataGridProp2;
    private DataGrid m_dataGrid;
    private Image m_imgWord;
    private Text m_txtTip;
    private Button m_btnRare;
    private Text m_txtRare;
    private Image m_imgRareTri;

    private Button m_btnType;
    private Text m_txtType;
    private Image m_imgTypeTri;

    private Button m_btnClose;

    /// <summary>
    /// Dropdown entries; the type field tells OnDropListItemSelected which filter changed.
    /// </summary>
    private ItemDropInfo[] m_weaponClassifyArr;
    private ItemDropInfo[] m_rareTypeArr;


    /// <summary>
    /// "ALL" turns the type filter off.
    /// </summary>
    private string m_selectedType;
    /// <summary>
    /// 0 turns the rarity filter off; otherwise it must equal a line's RareType.
    /// </summary>
    private int m_selectedRare;

    //对应的装备分类
    private Dictionary<string, int> m_classifyMappingDic;

    public PanelCompare()
    {
        // Registers the prefab and the resources to load before the panel opens.
        SetPanelPrefabPath("UI/Common/PanelCompare");

        AddPreLoadRes("UI/Common/PanelCompare", EResType.UI);
        AddPreLoadRes("Atlas/Package", EResType.Atlas);
    }

    public override void Init()
    {
        m_weaponClassifyArr = new ItemDropInfo[]
        {
            new ItemDropInfo{@type = "WEAPON", subtype = "ALL", label = @"Полн."},
            new ItemDropInfo{@type = "WEAPON", subtype = "MACHINEGUN", label = "Пулемет"},
            new ItemDropInfo{@type = "WEAPON", subtype = "PISTOL", label = "Пистолет"},
            new ItemDropInfo{@type = "WEAPON", subtype = "RIFLE",label = "Винтовка"},
            new ItemDropInfo{@type = "WEAPON", subtype = "SHOTGUN", label = "Дробовик"},
            new ItemDropInfo{@type = "WEAPON", subtype = "SNIPER", label = "Снайперская винтовка"},
            new ItemDropInfo{@type = "WEAPON", subtype = "SUBMACHINE",label = "Автомат"}
        };

        // Each subtype is parsed into m_selectedRare, so "0" is the "all" entry.
        m_rareTypeArr = new ItemDropInfo[]
        {
            new ItemDropInfo{@type = "RARETYPE",subtype = "0", label =@"Полн."},
            new ItemDropInfo{@type = "RARETYPE", subtype = "1",label = "Обычный"},
            new ItemDropInfo{@type = "RARETYPE", subtype = "2", label = "Отлич."},
            new ItemDropInfo{@type = "RARETYPE", subtype = "3", label = "Элитный"},
            new ItemDropInfo{@type = "RARETYPE", subtype = "4", label = "Легенд."},
            new ItemDropInfo{@type = "RARETYPE", subtype = "5", label = "Герой"},
        };

        // Maps a weapon SubType to a category number; a weapon whose SubType is missing here gets
        // an empty list. Categories 2 and 3 also disable the type dropdown in OnShow.
        m_classifyMappingDic = new Dictionary<string, int>
        {
            {"WEAPON1", 1},
            {"WEAPON2", 1},
            {"FLASHBOMB",2},
            {"GRENADE", 2},
            {"DAGGER", 3}
        };

        m_imgEquip1 = m_tran.Find("left/imgEquip1").GetComponent<Image>();
        m_imgEquip2 = m_tran.Find("left/imgEquip2").GetComponent<Image>();
        m_txtEquipName1 = m_tran.Find("left/txtEquipName1").GetComponent<Text>();
        m_txtEquipName2 = m_tran.Find("left/txtEquipName2").GetComponent<Text>();
        // The property grids are display-only: no click events and no automatic first selection.
        m_dataGridProp1 = m_tran.Find("left/proplist1/content").gameObject.AddComponent<DataGrid>();
        m_dataGridProp1.SetItemRender(m_tran.Find("left/proplist1/content/item").gameObject, typeof(ItemComparePropRender));
        m_dataGridProp1.useClickEvent = false;
        m_dataGridProp1.autoSelectFirst = false;

        m_dataGridProp2 = m_tran.Find("left/proplist2/content").gameObject.AddComponent<DataGrid>();
        m_dataGridProp2.SetItemRender(m_tran.Find("left/proplist1/content/item").gameObject, typeof(ItemComparePropRender));
        m_dataGridProp2.useClickEvent = false;
        m_dataGridProp2.autoSelectFirst = false;

        m_imgWord = m_tran.Find("left/imgWord").GetComponent<Image>();
        m_txtTip = m_tran.Find("left/txtTip").GetComponent<Text>();
        m_btnRare = m_tran.Find("right/btnRare").GetComponent<Button>();
        m_txtRare = m_tran.Find("right/btnRare/Text").GetComponent<Text>();
        m_imgRareTri = m_tran.Find("right/btnRare/Image").GetComponent<Image>();
        m_btnType = m_tran.Find("right/btnType").GetComponent<Button>();
        m_txtType = m_tran.Find("right/btnType/Text").GetComponent<Text>();
        m_imgTypeTri = m_tran.Find("right/btnType/Image").GetComponent<Image>();
        m_btnClose = m_tran.Find("right/btnClose").GetComponent<Button>();

        m_dataGrid = m_tran.Find("right/ScrollDataGrid/content").gameObject.AddComponent<DataGrid>();
        m_dataGrid.SetItemRender(m_tran.Find("right/ScrollDataGrid/content/ItemCompareRender").gameObject, typeof(ItemCompareRender));
        // The candidate list reuses rows while it scrolls.
        m_dataGrid.useLoopItems = true;
        m_dataGrid.autoSelectFirst = false;
    }

    public override void InitEvent()
    {
        m_dataGrid.onItemSelected += OnItemSelected;

        UGUIClickHandler.Get(m_btnRare.gameObject).onPointerClick += OnBtnRareClick;
        UGUIClickHandler.Get(m_btnType.gameObject).onPointerClick += OnBtnTypeClick;
        UGUIClickHandler.Get(m_btnClose.gameObject).onPointerClick += delegate
        {
            HidePanel();
        };
    }

    /// <summary>
    /// Clears the second side first, so an earlier selection never shows. Without params it returns
    /// there, and the filters and list stay as they were.
    /// </summary>
    public override void OnShow()
    {
        m_txtTip.enabled = true;
        m_imgWord.enabled = true;

        m_txtEquipName2.text = "";
        m_imgEquip2.enabled = false;
        m_dataGridProp1.Data = new object[0];
        m_dataGridProp2.Data = new object[0];

        if (!HasParams())
        {
            return;
        }
        m_selectedType = "ALL";
        m_selectedRare = 0;
        m_txtType.text = "Тип";
        m_txtRare.text = "Качество";

        // m_params[0] holds the weapon item id.
        ConfigItemWeaponLine weapon = ItemDataManager.GetItemWeapon((int)m_params[0]);

        m_txtEquipName1.text = weapon.DispName;
        m_imgEquip1.enabled = true;
        m_imgEquip1.SetSprite(ResourceManager.LoadIcon(weapon.Icon));
        m_imgEquip1.SetNativeSize();

        m_dataGrid.Data = CreateItems();
        m_dataGrid.ResetScrollPosition(0);

        m_dataGridProp1.Data = ItemDataManager.GetPropRenderInfos(weapon, false, false);

        // Categories 2 and 3 grey out the type button and return early. The code after it restores
        // the button for other weapons, since the panel instance is shown again.
        if (m_classifyMappingDic.ContainsKey(weapon.SubType))
        {
            if (m_classifyMappingDic[weapon.SubType] == 2 || m_classifyMappingDic[weapon.SubType] == 3)
            {
                m_btnType.interactable = false;
                m_txtType.color = new UnityEngine.Color32(100, 100, 100, 255);
                m_imgTypeTri.color = new UnityEngine.Color32(100, 100, 100, 255);
                return;
            }
        }
        m_btnType.interactable = true;
        m_txtType.color = new UnityEngine.Color32(158, 158, 158, 255);
        m_imgTypeTri.color = UnityEngine.Color.white;
    }

    /// <summary>
    /// The current weapon's properties are rebuilt on each selection, so the cross-filled values
    /// below start from fresh arrays.
    /// </summary>
    private void OnItemSelected(object renderData)
    {
        ConfigItemWeaponLine weapon = renderData as ConfigItemWeaponLine;
        m_txtTip.enabled = false;
        m_imgWord.enabled = false;

        m_txtEquipName2.text = weapon.DispName;
        m_imgEquip2.enabled = true;
        m_imgEquip2.SetSprite(ResourceManager.LoadIcon(weapon.Icon));
        m_imgEquip2.SetNativeSize();


        ConfigItemWeaponLine currWeapon = ItemDataManager.GetItemWeapon((int)m_params[0]);

        PropRenderInfo[] infos1 = ItemDataManager.GetPropRenderInfos(currWeapon, false, false);
        PropRenderInfo[] infos2 = ItemDataManager.GetPropRenderInfos(weapon, false, false);

        // Pairs properties by position and puts each one's value into the other array's valueAdd,
        // so every row holds both weapons' values.
        for (int i = 0; i < infos1.Length; i++)
        {
            infos1[i].valueAdd = infos2[i].value;
            infos2[i].valueAdd = infos1[i].value;
        }

        m_dataGridProp1.Data = infos1;
        m_dataGridProp2.Data = infos2;
    }

    //根据已选择类型，筛选出对应的装备
    private ConfigItemWeaponLine[] CreateItems()
    {
        //筛选出符合要求的数据
        List<ConfigItemWeaponLine> items = new List<ConfigItemWeaponLine>();
        ConfigItemWeaponLine weapon = ItemDataManager.GetItemWeapon((int)m_params[0]);
        if (!m_classifyMappingDic.ContainsKey(weapon.SubType))
        {
            return new ConfigItemWeaponLine[] { };
        }

        ConfigItemWeapon weaponConfig = ConfigManager.GetConfig<ConfigItemWeapon>();
        //背包
        if (m_params.Length > 1 && m_params[1].ToString() == "depot")
        {
            p_item[] p_Weapons = ItemDataManager.m_items;
            for (int i = 0; i < p_Weapons.Length; i++)
            {
                ConfigItemWeaponLine line = weaponConfig.GetLine(p_Weapons[i].item_id);
                if (line == null)
                    continue;
                if (!m_classifyMappingDic.ContainsKey(line.SubType))
                    continue;
                // Only weapons in the current weapon's category stay in the list.
                if (m_classifyMappingDic[weapon.SubType] != m_classifyMappingDic[line.SubType])
                    continue;
                if (m_selectedRare != 0 && m_selectedRare != line.RareType)
                    continue;
                // Owned items are filtered by the config line's WeaponType; the mall branch
                // compares the mall entry's SubType.
                if (m_selectedType != "ALL" && m_selectedType != line.WeaponType)
                    continue;
                items.Add(line);
            }
        }
        else
        {
            ConfigMallLine[] mallItems = ConfigManager.GetConfig<ConfigMall>().GetMallLineByLang();
            // Several mall lines can share an ItemId; the set keeps one row per id. The depot
            // branch adds one row per owned item entry.
            var set = new HashSet<int>();
            for (int i = 0; i < mallItems.Length; i++)
            {

                // Mall entries that are not on sale are left out.
                if (!ItemDataManager.IsSale(mallItems[i]))
                    continue;
                ConfigItemWeaponLine line = weaponConfig.GetLine(mallItems[i].ItemId);
                if (line == null)
                    continue;
                if (!m_classifyMappingDic.ContainsKey(line.SubType))
                    continue;
                if (m_classifyMappingDic[weapon.SubType] != m_classifyMappingDic[line.SubType])
                    continue;
                if (m_selectedRare != 0 && m_selectedRare != line.RareType)
                    continue;
                if (m_selectedType != "ALL" && m_selectedType != mallItems[i].SubType)
                    continue;
                if (set.Contains(mallItems[i].ItemId))
                    continue;
                set.Add(mallItems[i].ItemId);
                items.Add(line);
            }
        }

        // Rarity descending: RareType 5 comes before 1.
        items.Sort((x, y) =>
        {
            return y.RareType - x.RareType;
        });

        return items.ToArray();
    }

    private void OnBtnTypeClick(UnityEngine.GameObject target, PointerEventData eventdata)
    {
        // A disabled button opens no dropdown.
        if (!m_btnType.interactable)
        {
            return;
        }
        // Both dropdowns share one callback, which tells them apart by ItemDropInfo.type.
        UIManager.ShowDropList(m_weaponClassifyArr, OnDropListItemSelected, m_tran, target, 240, 50);
    }

    private void OnBtnRareClick(UnityEngine.GameObject target, PointerEventData eventdata)
    {
        if (!m_btnRare.interactable)
        {
            return;
        }
        UIManager.ShowDropList(m_rareTypeArr, OnDropListItemSelected, m_tran, target, 240, 50);
    }

    private void OnDropListItemSelected(ItemDropInfo data)
    {
        // Only the changed filter is updated; the other keeps its value. The list is rebuilt, and
        // the button caption goes back to its default when "all" is picked.
        m_dataGrid.ResetScrollPosition(0);
        if (data.type == "RARETYPE")
        {
            m_selectedRare = int.Parse(data.subtype);
            m_dataGrid.Data = CreateItems();
            m_txtRare.text = data.subtype == "0" ? "Качество" : data.label;
            return;
        }
        m_selectedType = data.subtype;
        m_dataGrid.Data = CreateItems();
        m_txtType.text = data.subtype == "ALL" ? "Тип" : data.label;
    }

    /// <summary>
    /// Hide, back, destroy and per-frame update need no work for this panel.
    /// </summary>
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
