/*
 * Lists the recharge offers on sale for the current platform and starts purchases from them.
 * OnUpdateListData rebuilds the grid from the recharge config on every show, on
 * "ACTIVITYFRAME_UPDATE_EVENT" and on each recharge info message. Selecting a grid entry goes to
 * OnRechargeConfirmHandler: a list of rows opens a confirm view where one option is picked, while
 * a single row is checked against card limits and paid. The VIP header refreshes on
 * "mainplayer_info_change", and an effect lives from OnShow to OnHide.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

internal class PanelRecharge : BasePanel
{
    //recharge list
    private DataGrid _good_list;

    //recharge confirm
    private Transform _recharge_confirm_view;

    //recharge name
    private Text _recharge_name_txt;

    //recharge cost
    private Text _recharge_cost_txt;

    //recharge mode
    private DataGrid _recharge_mode_list;

    private UIEffect _effect_player;
    private VipToolbar m_vipToolbar;

    public PanelRecharge()
    {
        SetPanelPrefabPath("UI/Member/PanelRecharge");

        AddPreLoadRes("Atlas/Icon", EResType.Atlas);
        AddPreLoadRes("Atlas/Member", EResType.Atlas);
        AddPreLoadRes("UI/Member/PanelRecharge", EResType.UI);
        AddPreLoadRes("UI/Package/ItemBuyRender", EResType.UI);
    }

    public override void Init()
    {
        _good_list = m_tran.Find("recharge_view/good_list/content").gameObject.AddComponent<DataGrid>();
        // Kept off because selection feeds OnRechargeConfirmHandler, which can start a payment.
        _good_list.autoSelectFirst = false;
        _good_list.SetItemRender(m_tran.Find("recharge_view/good_list/Render").gameObject, typeof(RechargeItemRender));
        _good_list.onItemSelected = OnRechargeConfirmHandler;

        _recharge_confirm_view = m_tran.Find("recharge_confirm_view");
        _recharge_confirm_view.gameObject.AddComponent<SortingOrderRenderer>();
        _recharge_name_txt = _recharge_confirm_view.Find("frame/txtName").GetComponent<Text>();
        _recharge_cost_txt = _recharge_confirm_view.Find("frame/txtMoney").GetComponent<Text>();
        _recharge_mode_list = _recharge_confirm_view.Find("frame/group").gameObject.AddComponent<DataGrid>();
        _recharge_mode_list.SetItemRender(ResourceManager.LoadUIRef("UI/Package/ItemBuyRender"), typeof(ItemBuyRender));
        _recharge_mode_list.onItemSelected = OnRechargeModeSelected;

        m_vipToolbar = new VipToolbar();
        m_vipToolbar.SetGo(m_tran.Find("recharge_view/Head").gameObject,this);
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(_recharge_confirm_view.Find("frame/btnClose")).onPointerClick += delegate(GameObject param0, UnityEngine.EventSystems.PointerEventData param1)
        {
            ExtendFuncHelper.TrySetActive(_recharge_confirm_view.gameObject, false);
        };

        UGUIClickHandler.Get(_recharge_confirm_view.Find("frame/btnBuy")).onPointerClick += OnRechargeModeConfirm;
        AddEventListener("mainplayer_info_change", m_vipToolbar.UpdateView);
        AddEventListener("ACTIVITYFRAME_UPDATE_EVENT", OnUpdateListData);
    }

    /// <summary>
    /// Keeps the name and cost labels on the option last selected in the confirm view; the option's
    /// index holds a recharge ID.
    /// </summary>
    private void OnRechargeModeSelected(System.Object renderData)
    {
        ItemBuyInfo buyInfo = renderData as ItemBuyInfo;
        TDRecharge recharge = ConfigManager.GetConfig<ConfigRecharge>().GetLine(buyInfo.index);
        if (recharge != null)
        {
            _recharge_name_txt.text = recharge.Name;
            _recharge_cost_txt.text = "$" + recharge.PlatformCost;
        }
    }

    private void OnRechargeModeConfirm(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // The view is hidden first, then the chosen row goes back through OnRechargeConfirmHandler
        // as a single row, so the card limits and the iOS account check still apply.
        ExtendFuncHelper.TrySetActive(_recharge_confirm_view.gameObject, false);
        ItemBuyInfo renderData = _recharge_mode_list.SelectedData<ItemBuyInfo>();
        TDRecharge recharge = ConfigManager.GetConfig<ConfigRecharge>().GetLine(renderData.index);
        if (recharge != null)
        {
            OnRechargeConfirmHandler(recharge);
        }
    }

    /// <summary>
    /// Entry point for both grids: renderData is either a List&lt;TDRecharge&gt;, which opens the
    /// confirm view, or a single TDRecharge; anything else is ignored.
    /// </summary>
    private void OnRechargeConfirmHandler(System.Object renderData)
    {
        if (renderData is List<TDRecharge>)
        {
            //show recharge confirm
            ShowRechargeConfirmView(renderData as List<TDRecharge>);
        }
        else
        {
            TDRecharge recharge = renderData as TDRecharge;
            if (recharge == null)
                return;

            // A week or month card cannot be bought while the player still has days of that card
            // left; a tip is shown instead of paying.
            if (recharge.Tag == "WeekCard" && (ItemDataManager.GetWeekCardDays() > 0))
            {
                TipsManager.Instance.showTips("Уже есть карту на нед.,пока нельзя повторно купить");
                return;
            }

            if (recharge.Tag == "MonthCard" && (ItemDataManager.GetMonthCardDays() > 0))
            {
                TipsManager.Instance.showTips("Уже есть карту на месяц,пока нельзя повторно купить");
                return;
            }

            // When SdkManager.IsIOSAccountLoginOther is set, the PanelRechargeiOS panel is opened
            // and no payment starts.
            if (SdkManager.IsIOSAccountLoginOther)
            {
                UIManager.PopPanel<PanelRechargeiOS>();
            }
            else
            {
                SdkManager.Pay(recharge.ID, 1);
            }
        }
    }

    private void ShowRechargeConfirmView(List<TDRecharge> data)
    {
        // A null or empty list only hides the view.
        if (data == null || data.Count == 0)
        {
            ExtendFuncHelper.TrySetActive(_recharge_confirm_view.gameObject, false);
        }
        else
        {
            ExtendFuncHelper.TrySetActive(_recharge_confirm_view.gameObject, true);
            SortingOrderRenderer.RebuildAll();
            // The labels start on the first row until an option is selected.
            _recharge_name_txt.text = data[0].Name;
            _recharge_cost_txt.text = "$" + data[0].PlatformCost;
            // Each row becomes one option: index carries the recharge ID that the handlers look up
            // again, number carries its Guarantee, and addRule is always 1.
            ItemBuyInfo[] temp = new ItemBuyInfo[data.Count];
            for (int i = 0; i < temp.Length; i++)
            {
                temp[i] = new ItemBuyInfo();
                temp[i].index = data[i].ID;
                temp[i].addRule = 1;
                temp[i].number = data[i].Guarantee;
            }

            _recharge_mode_list.Data = temp;
        }
    }

    public override void OnShow()
    {
        ExtendFuncHelper.TrySetActive(_recharge_confirm_view.gameObject, false);
        m_vipToolbar.UpdateView();
        OnUpdateListData();
        // Created once per show; OnHide destroys it and clears the field, so the next show creates
        // a fresh one.
        if (_effect_player == null)
        {
            _effect_player = UIEffect.ShowEffect(m_tran, "UI_chongzhi", new Vector2(-287f, -2f));
        }
    }

    public override void OnHide()
    {
        ExtendFuncHelper.TrySetActive(_recharge_confirm_view.gameObject, false);

        if (_effect_player != null)
        {
            _effect_player.Destroy();
            _effect_player = null;
        }
    }

    public override void OnBack()
    {
    }

    private void OnUpdateListData()
    {
        // Rebuilt from scratch on each call, so entries whose Sell or display flags changed are
        // added or dropped.
        List<System.Object> list = new List<System.Object>();
        ConfigRecharge recharNameConfig = ConfigManager.GetConfig<ConfigRecharge>();
        TDRecharge[] TDRECHARGEArr = recharNameConfig.m_dataArr;
        if (TDRECHARGEArr != null)
        {
            for (int i = 0; i < TDRECHARGEArr.Length; i++)
            {
                TDRecharge recharge = TDRECHARGEArr[i];
                // An entry must be on sale and then visible for the build: DisplayInIOS when
                // SdkManager.IsSDKIOS, otherwise Display; e.g. Sell true, Display true and
                // DisplayInIOS false is listed only when IsSDKIOS is false.
                if(!recharge.Sell){continue;}

                if(SdkManager.IsSDKIOS){
                    if(!recharge.DisplayInIOS){
                        continue;
                    }
                }else{
                    if(!recharge.Display){
                        continue;
                    }
                }

                list.Add(recharge);
            }
        }
        // A null config array yields an empty grid rather than keeping the old entries.
        _good_list.Data = list.ToArray();
    }

    public override void OnDestroy()
    {
    }

    public override void Update()
    {
    }

    /// <summary>
    /// Handles a recharge info message: the list is refreshed first, and on iOS a pending
    /// payCallback is passed to SdkPaySuccess.
    /// </summary>
    void Toc_player_recharge_info(toc_player_recharge_info data)
    {
        OnUpdateListData();

        SdkManager.appNSLog("SdkManager.payCallback:" + SdkManager.payCallback);
        if (Driver.m_platform == EnumPlatform.ios) {
            SdkManager.appNSLog("Toc_player_recharge_welfare_list:SdkManager.payCallback"+SdkManager.payCallback);
            if(SdkManager.payCallback != null){
                string tID = SdkManager.payCallback;
                SdkManager.SdkPaySuccess(tID);
            }
        }
    }
}
