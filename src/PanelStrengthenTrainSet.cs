/*
 * Lets the player pick a weapon, a training duration and an efficiency option, previews the cost
 * and the resulting mastery level, and sends the start-training request. OnShow splits the config
 * rows into duration rows (Time > 0) and efficiency rows, resets both indices to zero and loads
 * the first tab. onTabBarChanged fills the DataGrid with unexpired weapons, one per item id, and
 * selects the first; selection runs onTrainItemSelected and then updateCostByTrainData. The step
 * buttons move an index, but the move is kept only after TimeCheck or Efficiency accepts the new
 * row. The start button passes the slot from m_params[0] plus the weapon uid and both row IDs, and
 * the response handler refreshes info and returns to PanelStrengthenTrain.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

internal class PanelStrengthenTrainSet : BasePanel
{
    /// <summary>
    /// Efficiency rows, those with Time of 0 or less, selected by _current_vlaue. The list is
    /// rebuilt in OnShow and set to null in OnHide.
    /// </summary>
    private List<ConfigWeaponStrengthenTrainLine> _value_cost;
    /// <summary>
    /// Duration rows, those with Time &gt; 0, selected by _current_time. The list is rebuilt in
    /// OnShow and set to null in OnHide.
    /// </summary>
    private List<ConfigWeaponStrengthenTrainLine> _time_cost;
    private p_item _selected_data;
    private int _current_time;
    private int _current_vlaue;
    private DataGrid _page_data;
    private Image _item_img;
    private Text _name_txt;
    private Text _desc_txt;
    private Image _pb_value;
    private Text _pb_lbl;
    private Text _time_txt;
    private Text _value_txt;
    private Text _gold_txt;
    private Text _honor_txt;
    private Text _diamond_txt;
    private GameObject m_medalGo;
    /// <summary>
    /// Set from params in OnShow. startTrainBtnClick reads m_params[0] directly instead.
    /// </summary>
    private int m_index;

    public PanelStrengthenTrainSet()
      : base()
    {
        this.SetPanelPrefabPath("UI/Strengthen/PanelStrengthenTrainSet");
        this.AddPreLoadRes("UI/Strengthen/PanelStrengthenTrainSet", EResType.UI);
        this.AddPreLoadRes("UI/Strengthen/TrainItemSelectRender", EResType.UI);
    }

    public override void Init()
    {
        // The grid is added at Init time. It reuses render items, selects its first entry
        // automatically and reports each selection to onTrainItemSelected.
        this._page_data = this.m_tran.Find("item_list/content").gameObject.AddComponent<DataGrid>();
        this._page_data.SetItemRender((UnityEngine.Object)ResourceManager.LoadUI("UI/Strengthen/TrainItemSelectRender"), typeof(TrainItemSelectRender));
        this._page_data.autoSelectFirst = true;
        this._page_data.useLoopItems = true;
        this._page_data.onItemSelected = new DataGrid.OnDataGridItemSelect(this.onTrainItemSelected);
        this._item_img = this.m_tran.Find("item_img").GetComponent<Image>();
        this._name_txt = this.m_tran.Find("name_txt").GetComponent<Text>();
        this._desc_txt = this.m_tran.Find("desc_txt").GetComponent<Text>();
        this._pb_value = this.m_tran.Find("exp_pb/pb_value").GetComponent<Image>();
        this._pb_lbl = this.m_tran.Find("exp_pb/pb_label").GetComponent<Text>();
        this._time_txt = this.m_tran.Find("train_cd_txt").GetComponent<Text>();
        this._value_txt = this.m_tran.Find("value_txt").GetComponent<Text>();
        this._gold_txt = this.m_tran.Find("gold_txt").GetComponent<Text>();
        this._honor_txt = this.m_tran.Find("medal/honor_txt").GetComponent<Text>();
        this._diamond_txt = this.m_tran.Find("diamond_txt").GetComponent<Text>();
        this.m_medalGo = this.m_tran.Find("medal").gameObject;
    }

    private void onTrainItemSelected(object renderData)
    {
        // Render data that is not a p_item keeps the previous selection, so the else branch below
        // runs only when nothing has been selected yet.
        this._selected_data = !(renderData is p_item) ? this._selected_data : renderData as p_item;
        if (this._selected_data != null)
        {
            // A new weapon always starts at the first duration row and the first efficiency row.
            this._current_time = 0;
            this._current_vlaue = 0;
            ConfigItemWeaponLine itemWeaponLine = ItemDataManager.GetItem((int)this._selected_data.item_id) as ConfigItemWeaponLine;
            ExtendFuncHelper.TrySetActive(this._item_img.gameObject, true);
            ExtendFuncHelper.SetSprite(this._item_img, ResourceManager.LoadIcon(itemWeaponLine.Icon), itemWeaponLine.SubType);
            this._item_img.SetNativeSize();
            this._name_txt.text = itemWeaponLine.DispName;
            this.updateCostByTrainData();
        }
        else
        {
            // Placeholder texts used when no weapon is selected.
            this._current_time = 0;
            this._current_vlaue = 0;
            ExtendFuncHelper.TrySetActive(this._item_img.gameObject, false);
            this._name_txt.text = "Нет доступного оружия";
            this._desc_txt.text = "ур мастерства: 0/0";
            this._time_txt.text = "00:00:00";
            this._value_txt.text = "0%";
            this._gold_txt.text = "0";
            this._honor_txt.text = "0";
            this._diamond_txt.text = "0";
        }
    }

    public override void InitEvent()
    {
        // Both tabs share one handler, which reads the last character of the clicked object's name
        // to pick the tab.
        UGUIClickHandler.Get(this.m_tran.Find("tab_bar/type_btn_0")).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.onTabBarChanged);
        UGUIClickHandler.Get(this.m_tran.Find("tab_bar/type_btn_1")).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.onTabBarChanged);
        // The add and subtract buttons share handlers that tell them apart by object name.
        UGUIClickHandler.Get(this.m_tran.Find("subcd_btn")).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.clickCDStepBtn);
        UGUIClickHandler.Get(this.m_tran.Find("addcd_btn")).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.clickCDStepBtn);
        UGUIClickHandler.Get(this.m_tran.Find("subvalue_btn")).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.clickValueStepBtn);
        UGUIClickHandler.Get(this.m_tran.Find("addvalue_btn")).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.clickValueStepBtn);
        UGUIClickHandler.Get(this.m_tran.Find("starttrain_btn")).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.startTrainBtnClick);
    }

    private void startTrainBtnClick(GameObject target, PointerEventData eventData)
    {
        bool flag = true;
        // Missing params stop the start without a tip. Only a missing weapon shows one.
        if (this._selected_data == null || !this.HasParams())
        {
            if (this._selected_data == null)
                TipsManager.Instance.showTips("Выберите оружие", new Vector4(), new Vector2(), 3);
            flag = false;
        }
        if (!flag)
            return;
        // Both indices are valid here because the step handlers clamp them and OnShow resets them
        // to 0.
        ConfigWeaponStrengthenTrainLine strengthenTrainLine1 = this._time_cost[this._current_time];
        ConfigWeaponStrengthenTrainLine strengthenTrainLine2 = this._value_cost[this._current_vlaue];
        // Each currency total adds the duration row and the efficiency row, and the checks run in
        // the order diamond, coin, medal, stopping at the first that fails. For example, diamond
        // costs of 10 and 5 are checked as 15.
        if (!PlayerSystem.CheckMoney(strengthenTrainLine1.Diamond + strengthenTrainLine2.Diamond, EnumMoneyType.DIAMOND, (string)null, (System.Action)null, (System.Action)null, true, false, (string)null, (string)null) || !PlayerSystem.CheckMoney(strengthenTrainLine1.Coin + strengthenTrainLine2.Coin, EnumMoneyType.COIN, (string)null, (System.Action)null, (System.Action)null, true, false, (string)null, (string)null) || !PlayerSystem.CheckMoney(strengthenTrainLine1.Medal + strengthenTrainLine2.Medal, EnumMoneyType.MEDAL, (string)null, (System.Action)null, (System.Action)null, true, false, (string)null, (string)null))
            return;
        int index = (int)this.m_params[0];
        Singleton<StrengthenModel>.Instance.Tos_player_start_weapon_train(index, this._selected_data.uid, strengthenTrainLine1.ID, strengthenTrainLine2.ID);
    }

    private void clickValueStepBtn(GameObject target, PointerEventData eventData)
    {
        if (this._selected_data == null)
            return;
        // A button named "addvalue_btn" steps +1 and any other steps −1, then the result is
        // clamped. With 3 rows at index 2, add gives 3, which clamps to 2, so the same row is
        // re-checked and redrawn.
        int num = this._current_vlaue + (((UnityEngine.Object)target).name == "addvalue_btn" ? 1 : -1);
        if (num >= this._value_cost.Count)
            num = this._value_cost.Count - 1;
        if (num < 0)
            num = 0;
        ConfigWeaponStrengthenTrainLine strengthenTrainLine = this._value_cost[num];
        // A null row or a rejected row leaves _current_vlaue unchanged.
        if (strengthenTrainLine == null || !this.Efficiency(strengthenTrainLine))
            return;
        this._current_vlaue = num;
        this.updateCostByTrainData();
    }

    private void clickCDStepBtn(GameObject target, PointerEventData eventData)
    {
        if (this._selected_data == null)
            return;
        // Same stepping and clamping as clickValueStepBtn, but on the duration rows, with
        // "addcd_btn" as the increment button.
        int num = this._current_time + (((UnityEngine.Object)target).name == "addcd_btn" ? 1 : -1);
        if (num >= this._time_cost.Count)
            num = this._time_cost.Count - 1;
        if (num < 0)
            num = 0;
        ConfigWeaponStrengthenTrainLine strengthenTrainLine = this._time_cost[num];
        if (strengthenTrainLine == null || !this.TimeCheck(strengthenTrainLine))
            return;
        this._current_time = num;
        this.updateCostByTrainData();
    }

    private bool TimeCheck(ConfigWeaponStrengthenTrainLine cost)
    {
        // A VIP level at or above ReqVip passes outright. Otherwise the row's NeedItem must be in
        // the depot, unexpired, with more remaining seconds than the row's Time.
        int time = cost.Time;
        bool flag;
        if (PlayerSystem.roleData.vip_level >= cost.ReqVip)
        {
            flag = true;
        }
        else
        {
            if (cost.NeedItem > 0)
            {
                p_item depotItem = ItemDataManager.GetDepotItem(cost.NeedItem);
                if (depotItem == null || (long)depotItem.time_limit < TimeUtil.GetNowTimeStamp())
                {
                    TipsManager.Instance.showTips(string.Format("{0}: купите для продления тренировки", ItemDataManager.GetItem(cost.NeedItem).DispName), new Vector4(), new Vector2(), 3);
                    flag = false;
                }
                else
                {
                    // Remaining seconds are time_limit minus now. For example, a 7200 s row with
                    // 3600 s left fails, and the tip asks for 2 (7200 / 3600).
                    int num = (int)depotItem.time_limit - TimeUtil.GetNowTimeStamp();
                    flag = num > time;
                    if (!flag)
                        TipsManager.Instance.showTips(string.Format("Требуется {0} карт тренировки, купите {1}", (time / 3600), ItemDataManager.GetItem(5047).DispName), new Vector4(), new Vector2(), 3);
                }
            }
            else
                flag = false;
        }
        // If the VIP level is too low and the row needs no item, the result is false and no tip is
        // shown.
        return flag;
    }

    private bool Efficiency(ConfigWeaponStrengthenTrainLine cost)
    {
        // Works like TimeCheck but has no remaining-time comparison. An unexpired NeedItem is
        // enough, and the expiry tip names a fixed item rather than NeedItem.
        bool flag = false;
        if (PlayerSystem.roleData.vip_level >= cost.ReqVip)
        {
            flag = true;
        }
        else
        {
            if (cost.NeedItem > 0)
            {
                p_item depotItem = ItemDataManager.GetDepotItem(cost.NeedItem);
                if (depotItem == null || (long)depotItem.time_limit < TimeUtil.GetNowTimeStamp())
                    TipsManager.Instance.showTips(string.Format("{0}: купите для повышения эфф-ти тренировки", ItemDataManager.GetItem(5048).DispName), new Vector4(), new Vector2(), 3);
                else
                    flag = true;
            }
        }
        return flag;
    }

    private void updateCostByTrainData()
    {
        // The cost texts are written before the selection check, so they update even with no
        // weapon selected.
        ConfigWeaponStrengthenTrainLine strengthenTrainLine1 = this._time_cost[this._current_time];
        ConfigWeaponStrengthenTrainLine strengthenTrainLine2 = this._value_cost[this._current_vlaue];
        this._time_txt.text = TimeUtil.FormatTime(strengthenTrainLine1.Time, 3U, false);
        // Ratio is shown as a truncated percentage: 1.5 shows as 150% and 0.255 as 25%.
        this._value_txt.text = string.Concat(new object[2]
        {
       (object) (int) (strengthenTrainLine2.Ratio * 100f),
       (object) "%"
        });
        this._gold_txt.text = (strengthenTrainLine1.Coin + strengthenTrainLine2.Coin).ToString();
        this._honor_txt.text = (strengthenTrainLine1.Medal + strengthenTrainLine2.Medal).ToString();
        this._diamond_txt.text = (strengthenTrainLine1.Diamond + strengthenTrainLine2.Diamond).ToString();
        if (this._selected_data == null)
            return;
        ConfigItemWeaponLine itemWeaponLine = ItemDataManager.GetItem((int)this._selected_data.item_id) as ConfigItemWeaponLine;
        p_weapon_strength_info_toc strengthenDataByCode = Singleton<StrengthenModel>.Instance.getSStrengthenDataByCode(this._selected_data.item_id);
        // With no strength record, the preview starts at level 1, state 0 and 0 exp.
        int num1 = strengthenDataByCode != null ? strengthenDataByCode.level : 1;
        int state = strengthenDataByCode != null ? strengthenDataByCode.state : 0;
        // Projected exp is the current exp plus duration-row Exp times efficiency-row Ratio,
        // rounded up. For example, 40 + 100 × 1.5 = 190.
        float num2 = Mathf.Ceil((float)((strengthenDataByCode != null ? strengthenDataByCode.cur_exp : 0) + strengthenTrainLine1.Exp * strengthenTrainLine2.Ratio));
        TDStrengthenLevel[] stateLevelInfo = ConfigManager.GetConfig<ConfigWeaponStrengthenLevel>().getStateLevelInfo(state, itemWeaponLine.StrengthenGroup);
        TDStrengthenLevel tdStrengthenLevel = (TDStrengthenLevel)null;
        if (stateLevelInfo != null)
        {
            // Each level above the current one becomes the next target. If exp covers its NeedExp,
            // that cost is spent and the level advances; otherwise the loop stops. For example,
            // from level 1 with 190 exp, level 2 (needs 100) leaves 90, then level 3 (needs 150)
            // stops the loop.
            for (int index = 0; index < stateLevelInfo.Length; ++index)
            {
                TDStrengthenLevel strengthenLevel = stateLevelInfo[index];
                if (strengthenLevel.Level > num1)
                {
                    tdStrengthenLevel = strengthenLevel;
                    if (!((double)num2 >= (double)strengthenLevel.NeedExp))
                        break;
                    num1 = strengthenLevel.Level;
                    num2 -= strengthenLevel.NeedExp;
                }
            }
        }
        // The level turns green when the projection passes the stored level, or passes 1 with no
        // record. The maximum shown is the last table entry's Level, or 0 when the table is empty.
        this._desc_txt.text = "ур мастерства" + string.Format("<color={1}>{0}</color>", num1, (strengthenDataByCode == null && num1 > 1 || strengthenDataByCode != null && num1 > strengthenDataByCode.level ? "#00ff00" : "#ffffff")) + "/" + (stateLevelInfo != null && stateLevelInfo.Length > 0 ? stateLevelInfo[stateLevelInfo.Length - 1].Level : 0);
        // If the loop never breaks, the last target equals the reached level, so the bar shows
        // Max. It also shows Max when no higher level exists.
        if (tdStrengthenLevel == null || num1 >= tdStrengthenLevel.Level)
        {
            this._pb_lbl.text = "Макс.";
            this._pb_value.rectTransform.sizeDelta = new Vector2(418f, 20.3f);
        }
        else
        {
            this._pb_lbl.text = num2 + "/" + tdStrengthenLevel.NeedExp;
            // The bar width scales 418 by the exp fraction. For example, 90/150 gives 250.8.
            this._pb_value.rectTransform.sizeDelta = new Vector2(418f * num2 / tdStrengthenLevel.NeedExp, 20.3f);
        }
    }

    private void onTabBarChanged(GameObject target, PointerEventData eventData)
    {
        // A null target, as passed by OnShow, or a last character that does not parse leaves
        // result at 0, the first tab. "type_btn_1" gives 1, which maps to WEAPON2.
        int result = 0;
        if ((UnityEngine.Object)target != (UnityEngine.Object)null)
            int.TryParse(((UnityEngine.Object)target).name[((UnityEngine.Object)target).name.Length - 1].ToString(), out result);
        string[] strArray = new string[2]
        {
      "WEAPON1",
      "WEAPON2"
        };
        p_item[] depotItemsByType = ItemDataManager.GetDepotItemsByType("EQUIP", result < strArray.Length ? strArray[result] : strArray[0]);
        List<p_item> p_itemList = new List<p_item>();
        List<int> intList = new List<int>();
        if (depotItemsByType != null && depotItemsByType.Length > 0)
        {
            for (int index = 0; index < depotItemsByType.Length; ++index)
            {
                p_item p_item = depotItemsByType[index];
                // A time_limit of 0 means the item never expires. Only the first depot entry of
                // each item_id is kept.
                if ((int)p_item.time_limit == 0 || (long)p_item.time_limit > TimeUtil.GetNowTimeStamp())
                {
                    if (!intList.Contains((int)p_item.item_id))
                    {
                        p_itemList.Add(p_item);
                        intList.Add((int)p_item.item_id);
                    }
                }
            }
        }
        // The scroll position is reset before the data is replaced, so the new list shows from its
        // start.
        this._page_data.ResetScrollPosition();
        this._page_data.Data = p_itemList.ToArray();
        // With an empty list no Select call is made, and _selected_data is not changed here.
        if (this._page_data.Data.Length <= 0 || p_itemList.Count <= 0)
            return;
        this._page_data.Select((object)p_itemList[0]);
    }

    public override void OnShow()
    {
        if (this.HasParams())
            this.m_index = (int)this.m_params[0];
        // Each config row goes to exactly one list, depending on its Time.
        ConfigWeaponStrengthenTrainLine[] dataArr = ConfigManager.GetConfig<ConfigWeaponStrengthenTrain>().m_dataArr;
        this._time_cost = new List<ConfigWeaponStrengthenTrainLine>();
        this._value_cost = new List<ConfigWeaponStrengthenTrainLine>();
        for (int index = 0; index < dataArr.Length; ++index)
        {
            ConfigWeaponStrengthenTrainLine strengthenTrainLine = dataArr[index];
            if (strengthenTrainLine.Time > 0)
                this._time_cost.Add(strengthenTrainLine);
            else
                this._value_cost.Add(strengthenTrainLine);
        }
        // Both indices reset to 0 each time the panel is shown.
        this._current_time = 0;
        this._current_vlaue = 0;
        // The first tab's toggle is switched on, then its weapons are loaded directly with a null
        // target.
        UGUIClickHandler.Get(this.m_tran.Find("tab_bar/type_btn_0")).GetComponent<Toggle>().isOn = true;
        this.onTabBarChanged((GameObject)null, (PointerEventData)null);
        // The medal cost row is hidden when SdkManager.IsOverSea is true.
        ExtendFuncHelper.TrySetActive(this.m_medalGo, !SdkManager.IsOverSea);
    }

    public override void OnHide()
    {
        this._selected_data = (p_item)null;
        this._time_cost = (List<ConfigWeaponStrengthenTrainLine>)null;
        this._value_cost = (List<ConfigWeaponStrengthenTrainLine>)null;
        // Clearing m_params means the next show needs fresh params, or the start button will
        // refuse to send.
        this.m_params = (object[])null;
    }

    public override void OnBack()
    {
        UIManager.ShowPanel<PanelStrengthenTrain>();
    }

    public override void OnDestroy()
    {
    }

    public override void Update()
    {
    }

    private void Toc_player_start_weapon_train(toc_player_start_weapon_train data)
    {
        // The training info is refreshed first, then control returns to the slot panel.
        Singleton<StrengthenModel>.Instance.Tos_player_weapon_train_info();
        UIManager.ShowPanel<PanelStrengthenTrain>();
    }
}
