/*
 * Shows the treasure list and an end countdown. OnShow fills a DataGrid with one placeholder entry
 * per configured treasure (id only), asks the server for treasure info and shows the player's
 * treasure count. The treasure info message then sets the day, hour and minute digit sprites and
 * replaces the grid data with the server's entries. Each ItemOneDollarTreasure row shows a name,
 * an icon and join counts. Its Join button sends a join request, and its Detail button opens the
 * join-list panel for that id. After a join message, the panel requests the info again and
 * refreshes the count.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

internal class PanelActivityFrameOneDollar : BasePanel
{
    private Image m_day0;
    private Image m_day1;
    private Image m_hour0;
    private Image m_hour1;
    private Image m_min0;
    private Image m_min1;
    private GameObject m_countingGo;
    private GameObject m_countingGoOverSea;
    private Button m_ruleBtn;
    private Button m_getCoinBtn;
    private Text m_coinCnt;
    private DataGrid m_treasureGrid;
    /// <summary>
    /// Seconds until the end time, plus 60. SetElapseTime decomposes it into digit sprites.
    /// </summary>
    private int m_elapseTime;

    public PanelActivityFrameOneDollar()
    {
        this.SetPanelPrefabPath("UI/ActivityFrame/PanelActivityOneDollarTreasure");
        this.AddPreLoadRes("UI/ActivityFrame/PanelActivityOneDollarTreasure", EResType.UI, 0);
        this.AddPreLoadRes("Atlas/Activity", EResType.UI, 0);
    }

    public override void Init()
    {
        this.m_countingGo = this.m_tran.Find("Counting").gameObject;
        this.m_countingGoOverSea = this.m_tran.Find("Counting2").gameObject;
        bool isOverSea = SdkManager.IsOverSea;
        // One of two counting layouts is shown, chosen by SdkManager.IsOverSea. The digit images
        // are then looked up in the active layout only.
        ExtendFuncHelper.TrySetActive(this.m_countingGo, !isOverSea);
        ExtendFuncHelper.TrySetActive(this.m_countingGoOverSea, isOverSea);
        Transform transform = isOverSea ? this.m_countingGoOverSea.transform : this.m_countingGo.transform;
        this.m_day0 = transform.Find("day_0").GetComponent<Image>();
        this.m_day1 = transform.Find("day_1").GetComponent<Image>();
        this.m_hour0 = transform.Find("hour_0").GetComponent<Image>();
        this.m_hour1 = transform.Find("hour_1").GetComponent<Image>();
        this.m_min0 = transform.Find("min_0").GetComponent<Image>();
        this.m_min1 = transform.Find("min_1").GetComponent<Image>();
        this.m_ruleBtn = this.m_tran.Find("BtnRule").GetComponent<Button>();
        this.m_getCoinBtn = this.m_tran.Find("BtnGetCoin").GetComponent<Button>();
        this.m_coinCnt = this.m_tran.Find("TodayCostDesc/TodayCostTxt").GetComponent<Text>();
        this.m_treasureGrid = this.m_tran.Find("ScrollRect/Content").gameObject.AddComponent<DataGrid>();
        this.m_treasureGrid.SetItemRender(this.m_tran.Find("ScrollRect/Content/ItemTreasure").gameObject, typeof(ItemOneDollarTreasure));
        // Rows are not looped or recycled, and nothing is selected automatically when data is set.
        this.m_treasureGrid.useLoopItems = false;
        this.m_treasureGrid.autoSelectFirst = false;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(this.m_ruleBtn.gameObject).onPointerClick += delegate (GameObject param0, PointerEventData param1) {
            UIManager.PopRulePanel("Treasure");
        };
        UGUIClickHandler.Get(this.m_getCoinBtn.gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClickGetCoin);
        // Registered through the base panel, so the count text follows every
        // "mainplayer_info_change" dispatch.
        base.AddEventListener("mainplayer_info_change", new EventCallback(this.UpdateCoin));
    }

    public override void OnBack()
    {
    }

    public override void OnDestroy()
    {
    }

    public override void OnHide()
    {
    }

    public override void OnShow()
    {
        ConfigOneDollarTreasureLine[] mDataArr = ConfigManager.GetConfig<ConfigOneDollarTreasure>().m_dataArr;
        // Placeholder entries carry only the config id, so rows can draw names and icons before
        // the server answers.
        p_treasure_item_info[] info = new p_treasure_item_info[mDataArr.Length];
        for (int i = 0; i < mDataArr.Length; i++)
        {
            p_treasure_item_info info2 = new p_treasure_item_info();
            info2.id = mDataArr[i].ID;
            info[i] = info2;
        }
        this.m_treasureGrid.Data = info;
        NetLayer.Send(new tos_player_treasure_info());
        this.UpdateCoin();
    }

    private void OnClickGetCoin(GameObject target, PointerEventData eventData)
    {
        // Acts only while PanelEvent is open. It switches to the accumulative recharge view if
        // that view exists and otherwise shows an ended tip.
        if (UIManager.IsOpen<PanelEvent>())
        {
            PanelEvent panel = UIManager.GetPanel<PanelEvent>();
            if (panel.HasChildPanel(PanelEvent.VIEW_ACCUMULATIVE_RECHARGE))
            {
                panel.SwitchToView(PanelEvent.VIEW_ACCUMULATIVE_RECHARGE);
            }
            else
            {
                TipsManager.Instance.showTips("Акция завершена", default(Vector4), default(Vector2), 3);
            }
        }
    }

    private void SetElapseTime(int time)
    {
        // Adding 60 means a remainder under a minute still shows a minute. For example, 30 seconds
        // left gives 90 and so 1 minute. A total of zero or less leaves the digits unchanged.
        this.m_elapseTime = (time - TimeUtil.GetNowTimeStamp()) + 60;
        if (this.m_elapseTime > 0)
        {
            // Splits the total by 0x15180 (86400), then 0xE10 (3600), then 60. For example, 100000
            // gives 1 day and 13600 left, then 3 hours and 2800 left, then 46 minutes. The digits
            // shown are day 0 and 1, hour 0 and 3, and minute 4 and 6.
            int num = this.m_elapseTime / 0x15180;
            int num2 = num / 10;
            int num3 = num % 10;
            int num4 = (this.m_elapseTime - (num * 0x15180)) / 0xe10;
            int num5 = num4 / 10;
            int num6 = num4 % 10;
            int num7 = (this.m_elapseTime - (num * 0x15180)) - (num4 * 0xe10);
            int num8 = num7 / 60;
            int num9 = num8 / 10;
            int num10 = num8 % 10;
            // Each *0 image takes the ones digit and each *1 image the tens digit. The sprite name
            // is the digit itself.
            ExtendFuncHelper.SetSprite(this.m_day0, (UnityEngine.Object) ResourceManager.LoadSprite("Activity", num3.ToString()), "");
            ExtendFuncHelper.SetSprite(this.m_day1, (UnityEngine.Object) ResourceManager.LoadSprite("Activity", num2.ToString()), "");
            ExtendFuncHelper.SetSprite(this.m_hour0, (UnityEngine.Object) ResourceManager.LoadSprite("Activity", num6.ToString()), "");
            ExtendFuncHelper.SetSprite(this.m_hour1, (UnityEngine.Object) ResourceManager.LoadSprite("Activity", num5.ToString()), "");
            ExtendFuncHelper.SetSprite(this.m_min0, (UnityEngine.Object) ResourceManager.LoadSprite("Activity", num10.ToString()), "");
            ExtendFuncHelper.SetSprite(this.m_min1, (UnityEngine.Object) ResourceManager.LoadSprite("Activity", num9.ToString()), "");
            this.m_day0.SetNativeSize();
            this.m_day1.SetNativeSize();
            this.m_hour0.SetNativeSize();
            this.m_hour1.SetNativeSize();
            this.m_min0.SetNativeSize();
            this.m_min1.SetNativeSize();
        }
    }

    private void Toc_player_treasure_info(toc_player_treasure_info proto)
    {
        // The server's end_time sets the countdown, and its entries replace the placeholders with
        // live counts.
        this.SetElapseTime(proto.end_time);
        this.m_treasureGrid.Data = proto.treasure_info;
    }

    private void Toc_player_treasure_join(toc_player_treasure_join proto)
    {
        // Requests the info again so the row counts reflect the new join.
        NetLayer.Send(new tos_player_treasure_info());
        this.UpdateCoin();
        UIManager.ShowTipPanel("Успешно", (string) null);
    }

    public override void Update()
    {
    }

    private void UpdateCoin()
    {
        // The displayed count is the player's treasure value from roleData.
        this.m_coinCnt.text = PlayerSystem.roleData.treasure.ToString();
    }

    private class ItemOneDollarTreasure : ItemRender
    {
        private Text m_itemName;
        private Text m_totalCnt;
        private Text m_myCnt;
        private Image m_itemIcon;
        private p_treasure_item_info m_data;

        public override void Awake()
        {
            this.m_itemIcon = base.transform.Find("Icon").GetComponent<Image>();
            this.m_itemName = base.transform.Find("Name").GetComponent<Text>();
            this.m_myCnt = base.transform.Find("SelfJoinTimes/Val").GetComponent<Text>();
            this.m_totalCnt = base.transform.Find("TotalJoinTimes/Val").GetComponent<Text>();
            UGUIClickHandler.Get(base.transform.Find("BtnJoin")).onPointerClick += delegate (GameObject param0, PointerEventData param1) {
                // Sends a join request for the id of the entry this row shows at click time.
                NetLayer.Send(new tos_player_treasure_join { id = this.m_data.id });
            };
            UGUIClickHandler.Get(base.transform.Find("BtnDetail")).onPointerClick += delegate (GameObject param0, PointerEventData param1) {
                UIManager.PopPanel<PanelActivityOneDollarJoinList>(new object[] { this.m_data.id }, true, null, LayerType.POP, 0.75f);
            };
        }

        protected override void OnSetData(object data)
        {
            this.m_data = data as p_treasure_item_info;
            ConfigOneDollarTreasureLine line = ConfigManager.GetConfig<ConfigOneDollarTreasure>().GetLine(this.m_data.id);
            if (line != null)
            {
                this.m_itemName.text = line.Name;
                // ItemList is ';'-separated. Its first non-empty entry is parsed as the item id
                // whose icon is shown.
                ConfigItemLine item = ItemDataManager.GetItem(int.Parse(line.ItemList.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries)[0]));
                ExtendFuncHelper.SetSprite(this.m_itemIcon, (UnityEngine.Object) ResourceManager.LoadIcon(item.Icon), "");
                this.m_itemIcon.SetNativeSize();
                this.m_myCnt.text = this.m_data.my_cnt.ToString();
                this.m_totalCnt.text = this.m_data.total_cnt.ToString();
            }
        }
    }
}
