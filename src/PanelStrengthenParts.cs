/*
 * Shows one weapon's four accessory slots next to a filterable grid of accessory items from the
 * depot, and sends equip, unequip, sell and appraise requests through StrengthenModel. OnShow
 * takes the weapon config, item, strengthen info and a 1-based slot number from m_params.
 * UpdateEquiped fills the slot renders, UpdatePartsList fills the grid, and the chosen slot is
 * then opened. Slot clicks set m_selequip and grid clicks set m_selpart, and the remove and equip
 * buttons act on these fields. The sell and appraise buttons share opmode: the first press enters
 * a multi-select mode and the second press sums and confirms the selected items, while the Toc_
 * methods rebuild the views and leave the mode.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;


public class PanelStrengthenParts : BasePanel
{
    /// <summary>
    /// Weapon config row; its ID is used to look up the owned weapon item and its DispName titles
    /// the slot group.
    /// </summary>
    ConfigItemWeaponLine _data;
    /// <summary>
    /// Weapon item record, looked up again from the depot on every UpdateEquiped; when null, equip
    /// and remove show a tip instead of sending a request.
    /// </summary>
    p_item _sdata;
    /// <summary>
    /// Strengthen info whose state is passed to GenWeaponPartCDData when the slot data is built.
    /// </summary>
    p_weapon_strength_info_toc _strengthen_data;
    toc_player_stop_weapon_train _gain_data;

    // 右侧
    Button m_equip;
    Button m_remove;
    Button m_sellout;//出售
    Button m_showinfo;//鉴定

    GameObject m_noneEquiped;
    GameObject m_noneChosen;
    GameObject m_Equiped;
    GameObject m_Chosen;

    Image m_equipIcon;
    Image m_equipBg;
    Text m_equipName;
    Text m_equipProp;
    Text m_suitName;
    Text m_suitProp;

    Image m_chosenIcon;
    Image m_chosenBg;
    Text m_chosenName;
    Text m_chosenProp;
    Text m_chosensuitName;
    Text m_chosensuitProp;

    // 上方左侧配件
    DataGrid _part_dg;
    /// <summary>
    /// Filter options for the part drop list; an empty type lists every part, and any other type is
    /// compared with the accessory line's Part as a string.
    /// </summary>
    ItemDropInfo[] _part_type_data;

    /// <summary>
    /// Slot renders; index i sits on the child "part_item_i" and stands for slot position i + 1.
    /// </summary>
    PartSetItemRender[] _set_part_list;

    // 右边选中的绑定数据
    CDItemData m_selpart;
    /// <summary>
    /// Slot data that the remove button acts on; set on every slot click, even when the slot is
    /// locked.
    /// </summary>
    CDItemData m_selequip;

    /// <summary>
    /// 1-based slot position; the slot render used is always _set_part_list[selid - 1], so the
    /// value must stay between 1 and 4.
    /// </summary>
    int selid;
    /// <summary>
    /// 0 is normal browsing; while the value is 1 or 2 the mask is shown and grid clicks toggle
    /// selection instead of showing details.
    /// </summary>
    int opmode;//1出售模式2鉴定模式
    /// <summary>
    /// Current part filter; null or empty lets every accessory into the grid.
    /// </summary>
    string type;
    Text m_type;
    GameObject m_btnjian;
    GameObject m_btnsell;
    Text m_weaponname;
    GameObject m_mask;
    Text m_btntxt;

    /// <summary>
    /// Registers the prefab path and preloads the panel prefab and the icon atlas before the panel
    /// is built.
    /// </summary>
    public PanelStrengthenParts()
    {
        SetPanelPrefabPath("UI/Strengthen/PanelStrengthenParts");

        AddPreLoadRes("UI/Strengthen/PanelStrengthenParts", EResType.UI);
        AddPreLoadRes("Atlas/Icon", EResType.Atlas);
    }

    /// <summary>
    /// Finds all widgets by child path, so these paths must match the prefab; both selections start
    /// empty.
    /// </summary>
    public override void Init()
    {
        m_selequip = null;
        m_selpart = null;

        m_remove = m_tran.Find("Equiped/chaichu").GetComponent<Button>();
        m_equip = m_tran.Find("Chosen/xiangqian").GetComponent<Button>();
        m_sellout = m_tran.Find("sell").GetComponent<Button>();
        m_showinfo = m_tran.Find("jianding").GetComponent<Button>();
        m_noneEquiped = m_tran.Find("noneEquiped").gameObject;
        m_noneChosen = m_tran.Find("noneChosen").gameObject;
        m_Equiped = m_tran.Find("Equiped").gameObject;
        m_Chosen = m_tran.Find("Chosen").gameObject;
        m_equipIcon = m_tran.Find("Equiped/ItemPart/Image").GetComponent<Image>();
        m_equipBg = m_tran.Find("Equiped/ItemPart").GetComponent<Image>();
        m_equipName = m_tran.Find("Equiped/Name").GetComponent<Text>();
        m_equipProp = m_tran.Find("Equiped/prop").GetComponent<Text>();
        m_suitProp = m_tran.Find("Equiped/suitprop").GetComponent<Text>();

        m_chosenIcon = m_tran.Find("Chosen/ItemPart/Image").GetComponent<Image>();
        m_chosenBg = m_tran.Find("Chosen/ItemPart").GetComponent<Image>();
        m_chosenName = m_tran.Find("Chosen/Name").GetComponent<Text>();
        m_chosenProp = m_tran.Find("Chosen/prop").GetComponent<Text>();
        m_chosensuitProp = m_tran.Find("Chosen/suitprop").GetComponent<Text>();

        opmode = 0;
        // Filter entries for the drop list opened by OnPartTabClick; the type values are matched
        // against line.Part.ToString().
        _part_type_data = new ItemDropInfo[] {
         new ItemDropInfo() { type = "", label = "Полн." },
         new ItemDropInfo() { type = "1", label = "Ствол" },
         new ItemDropInfo() { type = "2", label = "Рукоятка1" },
         new ItemDropInfo() { type = "3", label = "Обойма" },
         new ItemDropInfo() { type = "4", label = "Прицел" }
        };
        // The array length of 4 decides how many "part_item_N" children are searched for; each one
        // gets a PartSetItemRender added.
        _set_part_list = new PartSetItemRender[4];
        m_tran.Find("part_group").gameObject.AddComponent<SortingOrderRenderer>();
        for (int i = 0; i < _set_part_list.Length; ++i)
        {
            _set_part_list[i] = m_tran.Find("part_group/part_item_" + i).gameObject.AddComponent<PartSetItemRender>();
        }

        // autoSelectFirst is off, so callers pick the first item with an explicit Select(0) after
        // each refresh.
        _part_dg = m_tran.Find("partGrid/content").gameObject.AddComponent<DataGrid>();
        _part_dg.autoSelectFirst = false;
        _part_dg.SetItemRender(m_tran.Find("partGrid/content/Itempart").gameObject, typeof(UIItemRender));
        // Grid selection goes to OnPartListItemClick, which either toggles multi-select or fills
        // the Chosen side, depending on opmode.
        _part_dg.onItemSelected += OnPartListItemClick;
        selid = 0;


        m_type = m_tran.Find("partbtn/Text").GetComponent<Text>();

        m_btnjian = m_tran.Find("jianding").gameObject;
        m_btnsell = m_tran.Find("sell").gameObject;

        m_weaponname = m_tran.Find("part_group/Text").GetComponent<Text>();
        m_mask = m_tran.Find("mask").gameObject;
        m_btntxt = m_tran.Find("Chosen/xiangqian/Text").GetComponent<Text>();
    }

    /// <summary>
    /// Parameters must come in the order weapon config, weapon item, strengthen info, training
    /// result, slot number; without params the previous values are reused.
    /// </summary>
    public override void OnShow()
    {
        if (HasParams())
        {
            _data = m_params[0] as ConfigItemWeaponLine;
            _sdata = m_params[1] as p_item;
            _strengthen_data = m_params[2] as p_weapon_strength_info_toc;
            _gain_data = m_params[3] as toc_player_stop_weapon_train;
            // Parsing through ToString accepts the slot number boxed as either an int or a string,
            // for example 2 or "2".
            selid = int.Parse(m_params[4].ToString());
        }

        m_weaponname.text = _data.DispName;
        // Slots must be filled before the slot click below, because that click reads the render
        // data set here.
        UpdateEquiped();
        UpdatePartsList();
        _part_dg.Select(0);
        // Opens the requested slot as if it had been clicked: with selid 2 this is part_item_1.
        OnSetPartListItemClick(_set_part_list[selid - 1].gameObject, null);
        opmode = 0;
        m_btnjian.SetActive(true);
        m_btnsell.SetActive(true);
        m_mask.TrySetActive(false);
    }

    /// <summary>
    /// Rebuilds the slot renders from the owned weapon and lights each slot's suit effect with the
    /// number of equipped parts in the same suit.
    /// </summary>
    void UpdateEquiped()
    {
        _sdata = ItemDataManager.GetDepotItem(_data.ID);

        CDItemData[] parts = Singleton<StrengthenModel>.Instance.GenWeaponPartCDData(_sdata, _strengthen_data.state);

        // Counts equipped parts per suit id, skipping suit 0: slots with suits 5, 5, 0, 7 give {5:
        // 2, 7: 1}.
        Dictionary<int, int> test = new Dictionary<int, int>();
        if (parts != null && parts.Length > 0)
        {
            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i].info is ConfigItemAccessoriesLine && (parts[i].info as ConfigItemAccessoriesLine).Suit > 0)
                {
                    int v = 0;
                    test.TryGetValue((parts[i].info as ConfigItemAccessoriesLine).Suit, out v);
                    v += 1;
                    test[(parts[i].info as ConfigItemAccessoriesLine).Suit] = v;
                }
            }
        }

        // Slots past the end of parts, or every slot when parts is null, get null data and a suit
        // count of 0.
        for (int i = 0; i < _set_part_list.Length; ++i)
        {
            CDItemData cdData = parts != null && i < parts.Length ? parts[i] : null;
            _set_part_list[i].SetData(cdData);

            int suitCount = 0;
            if (cdData != null && cdData.info is ConfigItemAccessoriesLine)
                test.TryGetValue((cdData.info as ConfigItemAccessoriesLine).Suit, out suitCount);
            _set_part_list[i].PlaySuitEffect(suitCount);
        }
    }

    /// <summary>
    /// Lists material-type accessories first and equip-type accessories second, both filtered by
    /// type, so materials always come before equipment in the grid.
    /// </summary>
    public void UpdatePartsList()
    {
        p_item[] items = ItemDataManager.GetDepotItemsByType(GameConst.ITEM_TYPE_MATERIAL, GameConst.WEAPON_SUBTYPE_ACCESSORY);
        List<CDItemData> list_data = new List<CDItemData>();
        for (int i = 0; i < items.Length; ++i)
        {
            ConfigItemAccessoriesLine line = ItemDataManager.GetItem(items[i].item_id) as ConfigItemAccessoriesLine;
            // Depot items whose config is not an accessories line are left out.
            if (line != null)
            {
                if (string.IsNullOrEmpty(type) || type == line.Part.ToString())
                    list_data.Add(new CDItemData(items[i]));
            }
        }

        items = ItemDataManager.GetDepotItemsByType(GameConst.ITEM_TYPE_EQUIP, GameConst.WEAPON_SUBTYPE_ACCESSORY);
        for (int i = 0; i < items.Length; i++)
        {
            ConfigItemAccessoriesLine line = ItemDataManager.GetItem(items[i].item_id) as ConfigItemAccessoriesLine;
            if (line != null)
            {
                if (string.IsNullOrEmpty(type) || type == line.Part.ToString())
                {
                    CDItemData cdItem = new CDItemData(items[i]);
                    list_data.Add(cdItem);
                }
            }
        }
        _part_dg.Data = list_data.ToArray();
    }

    /// <summary>
    /// The equip and remove lambdas read m_selpart and m_selequip when clicked, so they always act
    /// on the latest selection.
    /// </summary>
    public override void InitEvent()
    {
        for (int i = 0; i < _set_part_list.Length; ++i)
        {
            UGUIClickHandler.Get(_set_part_list[i].gameObject).onPointerClick += OnSetPartListItemClick;
        }

        UGUIClickHandler.Get(m_tran.Find("close")).onPointerClick += delegate (GameObject target, PointerEventData eventData)
        {
            HidePanel();
        };

        UGUIClickHandler.Get(m_sellout.gameObject).onPointerClick += sellPart;
        UGUIClickHandler.Get(m_showinfo.gameObject).onPointerClick += JiangdingPart;
        UGUIClickHandler.Get(m_equip.gameObject).onPointerClick += delegate (GameObject target, PointerEventData eventData)
        {
            OnPartItemFunHandler(m_selpart);
        };
        UGUIClickHandler.Get(m_remove.gameObject).onPointerClick += delegate (GameObject target, PointerEventData eventData)
        {
            OnPartItemFunHandlerRemove(m_selequip);
        };

        UGUIClickHandler.Get(m_tran.Find("partbtn")).onPointerClick += OnPartTabClick;

        // Shows a tip whose go button opens the PVE panel and hides this one.
        UGUIClickHandler.Get(m_tran.Find("howToget")).onPointerClick += delegate (GameObject target, PointerEventData eventData)
        {
            UIManager.ShowTipPanel("Доступна в [Вызов - Выживание]", () =>
            {
                UIManager.ShowPanel<PanelPVE>();
                HidePanel();
            }, null, true, true, "Иди", null);
        };
    }

    /// <summary>
    /// Works in two presses: the first enters sell mode (opmode 1) and hides the appraise button;
    /// the second sums the buyback price of the selected grid items and asks for confirmation.
    /// </summary>
    void sellPart(GameObject target, PointerEventData eventData)
    {
        if (opmode != 1)
        {
            opmode = 1;
            m_btnjian.SetActive(false);
            m_btnsell.SetActive(true);
            m_mask.TrySetActive(true);

            // Returns so this first press only switches mode and sells nothing.
            return;
        }

        List<int> source_data = new List<int>();
        int price = 0;
        
        if (_part_dg.Data != null)
        {
            int luckyRate = ConfigMisc.GetInt("accessory_meterial_test_cost");

            for (int i = 0; i < _part_dg.Data.Length; ++i)
            {
                CDItemData data = _part_dg.Data[i] as CDItemData;
                if (data != null && data.selected)
                {
                    // Uids are collected for every selected item, but only items with an
                    // accessories config add to the price.
                    source_data.Add(data.sdata.uid);
                    
                    ConfigItemAccessoriesLine line = ItemDataManager.GetItem(data.sdata.item_id) as ConfigItemAccessoriesLine;
                    if(line != null)
                    {
                        ConfigAccessoryCostLine costLine = ConfigManager.GetConfig<ConfigAccessoryCost>().GetLine(Mathf.Max(data.GetQuality(), 1));
                        price += costLine != null ? costLine.BuybackCoin : 0;
                    }
                    
                }
            }
        }
        if (source_data.Count > 0)
        {
            string tipText = string.Format("Продать все за {0} монет?", price);
            UIManager.ShowTipPanel(tipText, () => {
                Singleton<StrengthenModel>.Instance.TosSellWeaponPart(source_data.ToArray());
                // On confirm only opmode is reset here; the buttons and mask are restored by
                // Toc_player_buyback_weapon_accessory.
                opmode = 0;
            });
            // Returns without leaving sell mode, so if the player cancels the tip the selection
            // stays and can be changed.
            return;
        }
        else
        {
            // With nothing selected the tip is shown and the code below leaves sell mode.
            UIManager.ShowTipPanel("Деталь не выбрана");
        }
        m_mask.TrySetActive(false);

        m_btnjian.SetActive(true);
        m_btnsell.SetActive(true);
        opmode = 0;

    }

    /// <summary>
    /// Same two-press flow as selling, with opmode 2 and only the appraise button visible; the
    /// price is the configured test cost times the number of selected accessory items.
    /// </summary>
    private void JiangdingPart(GameObject target, PointerEventData eventData)
    {
        if (opmode != 2)
        {
            opmode = 2;
            m_btnjian.SetActive(true);
            m_btnsell.SetActive(false);
            m_mask.TrySetActive(true);

            return;
        }

        List<int> source_data = new List<int>();
        int price = 0;

        if (_part_dg.Data != null)
        {
            int luckyRate = ConfigMisc.GetInt("accessory_meterial_test_cost");

            for (int i = 0; i < _part_dg.Data.Length; ++i)
            {
                CDItemData data = _part_dg.Data[i] as CDItemData;
                if (data != null && data.selected)
                {
                    source_data.Add(data.sdata.uid);

                    ConfigItemAccessoriesLine line = ItemDataManager.GetItem(data.sdata.item_id) as ConfigItemAccessoriesLine;
                    if (line != null)
                    {
                        // Each selected item adds the same flat cost: with a cost of 100 and three
                        // items selected the tip asks for 300.
                        price += luckyRate;
                    }

                }
            }
        }
        if (source_data.Count > 0)
        {
            string tipText = string.Format("Потратить {0} монет на распознание?", price);
            // On confirm opmode stays 2 until Toc_player_test_accessory_meterial resets it.
            UIManager.ShowTipPanel(tipText, () => {
                Singleton<StrengthenModel>.Instance.TosTestPartMeterial(source_data.ToArray());
            });
            return;
        }
        else
        {
            UIManager.ShowTipPanel("Деталь не выбрана");
        }
        m_mask.TrySetActive(false);

        m_btnjian.SetActive(true);
        m_btnsell.SetActive(true);
        opmode = 0;

    }

    /// <summary>
    /// Opens a slot: the index comes from the object name, so "part_item_2" gives selid 3, and the
    /// slot's Toggle is switched on.
    /// </summary>
    void OnSetPartListItemClick(GameObject target, PointerEventData eventData)
    {
        selid = int.Parse(target.name.Replace("part_item_", "")) + 1;
        target.GetComponent<Toggle>().isOn = true;

        PartSetItemRender render = target.GetComponent<PartSetItemRender>();
        CDItemData data = render != null ? render.m_renderData as CDItemData : null;

        // Set before the checks below, so the remove button targets this slot even when the right
        // side is not updated.
        m_selequip = data;

        int subId = int.Parse(target.name.Replace("part_item_", ""));
        // While strengthening is closed only slot 0 can show details; clicks on other slots stop
        // here after the selection is stored.
        if (subId > 0 && !PanelStrengthenMain.IsStrengthenOpen)
        {
            return;
        }
        // A slot with no data or item_id -1 shows a tip and leaves the right side as it was.
        if (data == null ||  data.sdata.item_id == -1)
        {
            TipsManager.Instance.showTips("Модернизация открывает ячейки деталей", Vector2.zero);
            return;
        }
        // item_id 0 is an empty slot and shows the empty view; any other id shows the equipped
        // part's details.
        m_noneEquiped.TrySetActive(data.sdata.item_id == 0);
        m_Equiped.TrySetActive(data.sdata.item_id != 0);

        if (data.sdata.item_id != 0)
        {
            UpdateEquipInfo(data);
            m_noneEquiped.TrySetActive(false);
            m_Equiped.TrySetActive(true);
        }
        else
        {
            m_noneEquiped.TrySetActive(true);
            m_Equiped.TrySetActive(false);
        }
    }

    /// <summary>
    /// Fills the Equiped side: name, quality frame, icon, rolled values and suit bonuses of one
    /// slot's part.
    /// </summary>
    void UpdateEquipInfo(CDItemData item)
    {
        if (item == null)
        {
            return;
        }
        // An item_id of 0 or less shows the empty view, though the rest of the method still runs
        // for that item.
        if(item.sdata.item_id <= 0)
        {
            m_noneEquiped.TrySetActive(true);
            m_Equiped.TrySetActive(false);
        }
        else
        {
            m_noneEquiped.TrySetActive(false);
            m_Equiped.TrySetActive(true);
        }
        ConfigItemAccessoriesLine lineAll = ConfigManager.GetConfig<ConfigItemAccessories>().GetLine(item.sdata.item_id);
        //名字
        m_equipName.text = lineAll.DispName;
        ConfigPropDef propdef = ConfigManager.GetConfig<ConfigPropDef>();
        ConfigItemAccessoriesLine line = item.info as ConfigItemAccessoriesLine;
        int quality = item.GetQuality();
        // The frame sprite name carries the quality, so quality 3 loads "item_frame_3" from the
        // Strengthen atlas.
        m_equipBg.SetSprite(ResourceManager.LoadSprite("Strengthen", "item_frame_" + quality.ToString()));
        string propStr = "";

        //属性数值
        propdef = ConfigManager.GetConfig<ConfigPropDef>();
        propStr = "";
        m_equipIcon.SetSprite(ResourceManager.LoadIcon(item.info.Icon), item.info.SubType);
        // Each quality line i pairs with the rolled value accessory_values[i]; the sign of the
        // value is dropped.
        ConfigAccessoryQualityLine[] lines = line.GetAddProp();
        for (int i = 0; lines != null && i < lines.Length; ++i)
        {
            if (item.sdata.accessory_values != null && i < item.sdata.accessory_values.Length)
            {
                if (lines[i] != null)
                {
                    int prop = Mathf.Abs(item.sdata.accessory_values[i]);
                    // AddType 1 values are in tenths of a percent: 125 shows as "+12.5%"; other
                    // types show the whole number.
                    propStr += string.Format("{0}: +{1}", propdef.GetDispPropName(line.DispProps[i]), lines[i].AddType == 1 ? prop / 10f + "%" : prop.ToString());
                }
                else
                {
                    propStr += line.AddProps[i] + ": unknow";
                }
            }
            else
            {
                // When no rolled value exists at index i a fixed placeholder line is written
                // instead.
                propStr += "Общий прогресс: 0/0";
            }
            // Two values per row: a space follows even indices and a line break follows odd ones,
            // so i = 0 and 1 share a row.
            propStr += i % 2 == 1 ? "\n" : " ";
        }
        m_equipProp.text = propStr;

        propStr = "";
        //套装
        ConfigAccessorySuit suitConfig = ConfigManager.GetConfig<ConfigAccessorySuit>();
        int usedSuitCount = 0;
        // The weapon id comes from the extend pair's key when extend is a KeyValue<int, int>, else
        // 0; matching parts already on that weapon are counted for the suit tiers.
        int weaponId = (item.extend is KeyValue<int, int>) ? (item.extend as KeyValue<int, int>).key : 0;
        //装备上武器的套装个数
        accessory[] accessoryEquiped = Singleton<StrengthenModel>.Instance.GetAccessoryListByWeaponId(weaponId);
        if (accessoryEquiped != null && accessoryEquiped.Length > 0)
        {
            foreach (accessory _acc in accessoryEquiped)
            {
                ConfigItemLine suitline = ItemDataManager.GetItem(_acc.item_id);
                if (suitline is ConfigItemAccessoriesLine)
                    usedSuitCount += (suitline as ConfigItemAccessoriesLine).Suit == line.Suit ? 1 : 0;
            }
        }

        // Suit 0 has no bonus section, and the text is cleared.
        ConfigAccessorySuitLine[] suitGroup = line.Suit > 0 ? suitConfig.GetSuitGroupAddPropData(line.Suit) : null;
        if (suitGroup != null && suitGroup.Length > 0)
        {
            // The header is the first tier's Desc, or a fixed fallback name when that Desc is
            // empty.
            propStr += string.Format("{0}\n", !string.IsNullOrEmpty(suitGroup[0].Desc) ? suitGroup[0].Desc : "Безымянный комплект");
            List<string> listStr = new List<string>();
            Dictionary<string, int> suitProPropadd = new Dictionary<string, int>();
            foreach (ConfigAccessorySuitLine linesuit in suitGroup)
            {
                listStr.Clear();
                for (int i = 0; linesuit.AddProps != null && i < linesuit.AddProps.Length; i++)
                {
                    // Each entry needs at least four '#'-separated fields: field 1 is the type
                    // flag, field 2 the total value and field 3 the prop key; field 0 is not read.
                    string[] splits = linesuit.AddProps[i].Split('#');
                    int _add = 0;

                    // Totals rise tier by tier, so the last total for the same key is subtracted
                    // to show only the gain: totals 50 and 120 with flag 1 show "+5%" and then
                    // "+7%".
                    if (suitProPropadd.TryGetValue(splits[3], out _add))
                    {
                        _add = int.Parse(splits[2]) - _add;
                    }
                    else
                    {
                        _add = int.Parse(splits[2]);
                    }
                    listStr.Add(string.Format("{0}+{1}", propdef.GetDispPropName(splits[3]), splits[1] == "1" ? _add / 10f + "%" : _add.ToString()));
                    suitProPropadd[splits[3]] = int.Parse(splits[2]);
                }
                // A tier is drawn in #FDD79B once the weapon carries at least Parts matching
                // parts, otherwise in grey #999999.
                propStr += string.Format("<color='{2}'>{0} шт.: {1}</color>\n", linesuit.Parts, listStr.ToStr(" "), (usedSuitCount >= linesuit.Parts ? "#FDD79B" : "#999999"));
            }
            m_suitProp.text = propStr;
        }
        else
        {
            propStr = "";
            m_suitProp.text = propStr;
        }
    }

    /// <summary>
    /// Fills the Chosen side for a grid item in the same layout as UpdateEquipInfo, and also stores
    /// the item as m_selpart for the equip button.
    /// </summary>
    void UpdateChosenInfo(CDItemData item)
    {
        if (item == null)
        {
            return;
        }
        m_selpart = item;
        // Material items change the equip button's label, because OnPartItemFunHandler appraises
        // materials instead of equipping them.
        if (item.info.Type == GameConst.ITEM_TYPE_MATERIAL)
        {
            m_btntxt.text = "Расп.";
        }
        else
        {
            m_btntxt.text = "Встав.";
        }


        ConfigItemAccessoriesLine lineAll = ConfigManager.GetConfig<ConfigItemAccessories>().GetLine(item.sdata.item_id);
        //名字
        m_chosenName.text = lineAll.DispName;
        ConfigPropDef propdef = ConfigManager.GetConfig<ConfigPropDef>();
        ConfigItemAccessoriesLine line = item.info as ConfigItemAccessoriesLine;
        int quality = item.GetQuality();
        // Quality 0 or less uses the plain "kuang" frame from the Common atlas instead of a
        // quality frame.
        if (quality > 0)
        {
            m_chosenBg.SetSprite(ResourceManager.LoadSprite("Strengthen", "item_frame_" + quality.ToString()));
        }
        else
        {
           
            m_chosenBg.SetSprite(ResourceManager.LoadSprite("Common", "kuang"));
        }

        string propStr = "";

        //属性数值
        propdef = ConfigManager.GetConfig<ConfigPropDef>();
        propStr = "";
        m_chosenIcon.SetSprite(ResourceManager.LoadIcon(item.info.Icon), item.info.SubType);
        ConfigAccessoryQualityLine[] lines = line.GetAddProp();
        for (int i = 0; lines != null && i < lines.Length; ++i)
        {
            if (item.sdata.accessory_values != null && i < item.sdata.accessory_values.Length)
            {
                if (lines[i] != null)
                {
                    int prop = Mathf.Abs(item.sdata.accessory_values[i]);
                    propStr += string.Format("{0}: +{1}", propdef.GetDispPropName(line.DispProps[i]), lines[i].AddType == 1 ? prop / 10f + "%" : prop.ToString());
                }
                else
                {
                    propStr += line.AddProps[i] + ": unknow";
                }
            }
            else
            {
                propStr += "Общий прогресс: 0/0";
            }
            propStr += i % 2 == 1 ? "\n" : " ";
        }

        if (lines.Length == 0)
            propStr = propStr ?? "";
        m_chosenProp.text = propStr;

        propStr = "";
        //套装
        ConfigAccessorySuit suitConfig = ConfigManager.GetConfig<ConfigAccessorySuit>();
        int usedSuitCount = 0;
        int weaponId = (item.extend is KeyValue<int, int>) ? (item.extend as KeyValue<int, int>).key : 0;
        accessory[] accessoryEquiped = Singleton<StrengthenModel>.Instance.GetAccessoryListByWeaponId(weaponId);
        if (accessoryEquiped != null && accessoryEquiped.Length > 0)
        {
            foreach (accessory _acc in accessoryEquiped)
            {
                ConfigItemLine suitline = ItemDataManager.GetItem(_acc.item_id);
                if (suitline is ConfigItemAccessoriesLine)
                    usedSuitCount += (suitline as ConfigItemAccessoriesLine).Suit == line.Suit ? 1 : 0;
            }
        }

        ConfigAccessorySuitLine[] suitGroup = line.Suit > 0 ? suitConfig.GetSuitGroupAddPropData(line.Suit) : null;
        if (suitGroup != null && suitGroup.Length > 0)
        {
            propStr += string.Format("{0}\n", !string.IsNullOrEmpty(suitGroup[0].Desc) ? suitGroup[0].Desc : "Безымянный комплект");
            List<string> listStr = new List<string>();
            Dictionary<string, int> suitProPropadd = new Dictionary<string, int>();
            foreach (ConfigAccessorySuitLine linesuit in suitGroup)
            {
                listStr.Clear();
                for (int i = 0; linesuit.AddProps != null && i < linesuit.AddProps.Length; i++)
                {
                    // Same '#' format and tier-by-tier subtraction as in UpdateEquipInfo: each
                    // entry needs at least four fields.
                    string[] splits = linesuit.AddProps[i].Split('#');
                    int _add = 0;

                    if (suitProPropadd.TryGetValue(splits[3], out _add))
                    {
                        _add = int.Parse(splits[2]) - _add;
                    }
                    else
                    {
                        _add = int.Parse(splits[2]);
                    }
                    listStr.Add(string.Format("{0}+{1}", propdef.GetDispPropName(splits[3]), splits[1] == "1" ? _add / 10f + "%" : _add.ToString()));
                    suitProPropadd[splits[3]] = int.Parse(splits[2]);
                }

                // Tier colors follow the same rule: #FDD79B once usedSuitCount reaches Parts, grey
                // otherwise.
                propStr += string.Format("<color='{2}'>{0} шт.: {1}</color>\n", linesuit.Parts, listStr.ToStr(" "), (usedSuitCount >= linesuit.Parts ? "#FDD79B" : "#999999"));
            }
            m_chosensuitProp.text = propStr;
        }
            
        else
        {
            propStr = "";
            m_chosensuitProp.text = propStr;
        }
    }

    /// <summary>
    /// Back, destroy, hide and per-frame update add nothing to the base panel.
    /// </summary>
    public override void OnBack()
    {

    }

    public override void OnDestroy()
    {

    }

    public override void OnHide()
    {

    }

    public override void Update()
    {

    }

    /// <summary>
    /// In sell mode any click toggles that grid item's selection and returns; in appraise mode only
    /// material items toggle, and other items fall through to the normal detail view.
    /// </summary>
    void OnPartListItemClick(object renderData)
    {
        CDItemData data = renderData as CDItemData;
        // Stored before the mode checks, so the equip button targets the last clicked item even
        // during multi-select.
        m_selpart = data;
        if (opmode == 1)
        {
            foreach (UIItemRender render in _part_dg.ItemRenders)
            {
                if (render != null && render.m_renderData == data)
                {
                    render.selected = !data.selected;
                    return;
                }
            }
        }
        else if (opmode == 2)
        {
            if (data.info != null && data.info.Type == GameConst.ITEM_TYPE_MATERIAL)
            {
                foreach (UIItemRender render in _part_dg.ItemRenders)
                {
                    if (render != null && render.m_renderData == data)
                    {
                        render.selected = !data.selected;
                        return;
                    }
                }
            }
        }
        // A null selection shows the empty Chosen view.
        if (data == null)
        {
            m_noneChosen.TrySetActive(true);
            m_Chosen.TrySetActive(false);
        }
        else
        {
            m_noneChosen.TrySetActive(false);
            m_Chosen.TrySetActive(true);
            UpdateChosenInfo(data);
        }
    }

    /// <summary>
    /// After a sale, rebuilds the grid, selects the first item and leaves sell mode.
    /// </summary>
    void Toc_player_buyback_weapon_accessory(toc_player_buyback_weapon_accessory data)
    {
        UpdatePartsList();
        _part_dg.Select(0);
        opmode = 0;
        m_btnjian.SetActive(true);
        m_btnsell.SetActive(true);
        m_mask.TrySetActive(false);
    }

    /// <summary>
    /// After appraising, rebuilds the grid and, when exactly one accessory came back, selects the
    /// grid entry with its item_id; the loop keeps going, so the last match is the one left
    /// selected.
    /// </summary>
    void Toc_player_test_accessory_meterial(toc_player_test_accessory_meterial data)
    {
        UpdatePartsList();
        _part_dg.Select(0);
        if (data.accessory_list.Length == 1)
        {
            for (int i = 0; i < _part_dg.Data.Length; ++i)
            {
                CDItemData renderData = _part_dg.Data[i] as CDItemData;
                if (renderData.sdata.item_id == data.accessory_list[0].item_id)
                {
                    _part_dg.Select(i);
                }
            }
        }
        opmode = 0;
        m_btnjian.SetActive(true);
        m_btnsell.SetActive(true);
        m_mask.TrySetActive(false);
    }

    /// <summary>
    /// After equipping, refreshes the slots and the grid, then reopens the current slot so the
    /// Equiped side shows the new part.
    /// </summary>
    void Toc_player_equip_weapon_accessory(toc_player_equip_weapon_accessory data)
    {
        UpdateEquiped();
        UpdatePartsList();
        _part_dg.Select(0);
        OnSetPartListItemClick(_set_part_list[selid - 1].gameObject, null);
    }

    //装备上
    void OnPartItemFunHandler(CDItemData data)
    {
        ConfigItemAccessoriesLine line = data != null && data.info != null ? data.info as ConfigItemAccessoriesLine : null;
        if (line == null) return;

        if (line.Type == GameConst.ITEM_TYPE_MATERIAL)
        {
            string tip = string.Format("Потратить {0} монет на распознание?", ConfigMisc.GetInt("accessory_meterial_test_cost"));
            UIManager.ShowTipPanel(tip, () => {
                Singleton<StrengthenModel>.Instance.TosTestPartMeterial(new int[] { data.sdata.uid });
            });
        }
        else
        {
            if (_sdata != null)
            {
                if (data.sdata.uid > 0)
                {
                    bool isEquiped = false;
                    accessory[] accessoryEquiped = Singleton<StrengthenModel>.Instance.GetAccessoryListByWeaponId(_sdata.item_id);
                    if (accessoryEquiped != null && accessoryEquiped.Length > 0)
                    {
                        foreach (accessory _acc in accessoryEquiped)
                        {
                            // A part already at position selid makes the request go through a
                            // confirmation first, because the current part will be replaced.
                            if (_acc.pos == selid)
                            {
                                isEquiped = true;
                                break;
                            }
                        }
                    }
                    if (!isEquiped)
                    {
                        Singleton<StrengthenModel>.Instance.TosEquipWeaponPart(_sdata.item_id, data.sdata.uid, selid);
                    }
                    else
                    {
                        UIManager.ShowTipPanel("Креплённые детали пропадут, продолжить?", () => {
                            Singleton<StrengthenModel>.Instance.TosEquipWeaponPart(_sdata.item_id, data.sdata.uid, selid);
                        });
                    }

                }
            }
            else
            {
                TipsManager.Instance.showTips("У вас нет этого оружия", Vector2.zero);
            }
        }
    }

    //拆卸
    void OnPartItemFunHandlerRemove(CDItemData data)
    {
        ConfigItemAccessoriesLine line = data != null && data.info != null ? data.info as ConfigItemAccessoriesLine : null;
        if (line == null) return;

        if (line.Type == GameConst.ITEM_TYPE_MATERIAL)
        {
            string tip = string.Format("Потратить {0} монет на распознание?", ConfigMisc.GetInt("accessory_meterial_test_cost"));

            UIManager.ShowTipPanel(tip, () => {
                Singleton<StrengthenModel>.Instance.TosTestPartMeterial(new int[] { data.sdata.uid });
            });
        }
        else
        {
            if (_sdata != null)
            {
                if (data.extend is KeyValue<int, int>)
                {
                    // The cost line is looked up by raw quality; when no line exists the tip shows
                    // "???" instead of a price.
                    ConfigAccessoryCostLine cost = ConfigManager.GetConfig<ConfigAccessoryCost>().GetLine(data.GetQuality());
                    string tipText = string.Format("Потратить {0} монет на демонтаж?", cost != null ? cost.UnequipCoin.ToString() : "???");
                    UIManager.ShowTipPanel(tipText, () => {
                        Singleton<StrengthenModel>.Instance.TosUnEquipWeaponPart(_sdata.item_id, (data.extend as KeyValue<int, int>).value);
                    });

                }
            }
            else
            {
                TipsManager.Instance.showTips("У вас нет этого оружия", Vector2.zero);
            }
        }
    }

    /// <summary>
    /// After unequipping, the slots are refreshed and the current slot reopened before the grid is
    /// rebuilt.
    /// </summary>
    void Toc_player_unequip_weapon_accessory(toc_player_unequip_weapon_accessory data)
    {
        UpdateEquiped();
        OnSetPartListItemClick(_set_part_list[selid - 1].gameObject, null);
        UpdatePartsList();
        _part_dg.Select(0);
    }

    void OnPartTabClick(GameObject target, PointerEventData eventData)
    {
        // Opens the part filter list under the tab button with items 120 by 35; the choice goes to
        // OnUpdatePartListData.
        UIManager.ShowDropList(_part_type_data, OnUpdatePartListData, m_tran, target, 120f, 35f, UIManager.DropListPattern.Normal);
    }

    /// <summary>
    /// Stores the chosen filter and label, then rebuilds the grid and selects the first item; data
    /// must be non-null even though it defaults to null.
    /// </summary>
    private void OnUpdatePartListData(ItemDropInfo data = null)
    {
        type = data.type;
        m_type.text = data.label;
        UpdatePartsList();
        _part_dg.Select(0);
    }
}
