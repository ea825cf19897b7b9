/*
 * Drives a four-tab lottery screen, one tab per currency in MONEYTYPESTRING order, with a prize
 * board, buy and exchange buttons, discount labels and luck/notice message lists. Opening the
 * panel resets the cached server replies and selects tab 0. Each tab sends a request the first
 * time it is shown, and Toc_player_new_lottery stores the reply in m_protoData under the tab's
 * index and refreshes that tab's labels. A reply with a nonzero draw count shows the reward popup
 * straight away, except on the fourth tab. There Update steps a highlight around the 12 board
 * cells and turnEndDeal shows the reward once it stops.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public partial class PanelLotteryNew : BasePanel {
    //各类抽奖的协议数据
    toc_player_new_lottery[] m_protoData = new toc_player_new_lottery[4];
    //抽奖类型
    int[] LotteryType = new int[4];
    //奖品页签按钮列表
    List<GameObject> m_btnTabList;
    //当前页签按钮序列（从0开始）
    int m_curBtnTabIndex = -1;
    //奖品列表
    List<GameObject> m_sprizeArray;
    /// <summary>
    /// Template cell cloned by both prize grids; it is hidden in Init so only the clones are
    /// visible.
    /// </summary>
    GameObject m_itemSprize;
    GameObject m_goGridH;
    /// <summary>
    /// The horizontal grid holds 4 cells and the vertical grid 8, which gives the 12 cells of the
    /// board.
    /// </summary>
    DataGrid m_gridH;
    GameObject m_goGridV;
    DataGrid m_gridV;
    //是否活动期间
    bool m_inEvent = false;
    //转盘模式
    bool m_isUdateKing = false;
    /// <summary>
    /// Full-screen overlay created lazily by AddMask and destroyed in OnDestroy.
    /// </summary>
    GameObject m_maskImg;
    //分类奖池信息
    Dictionary<int, List<int>> m_sprizeListDic;
    ConfigNewLottery m_newLotteryCfg;
    //王者券类型枚举
    int[] MONEYTYPE = new int[] { 1, 2, 3, 4 };
    //王者券兑换物品ID
	int[] MONEY_EXCHANGE_TYPE = new int[] { 5040, 5041, 5042 };
    /// <summary>
    /// Currency keys in tab order, as used with GetbyCountAndType in InitUIByEvent.
    /// </summary>
    string[] MONEYTYPESTRING = new string[] { "WHITE_STONE", "BLUE_STONE", "PURPLE_STONE", "DIAMOND" };

    //晶矿数量
    Text txt_whiteStoneNum;
    Text txt_blueStoneNum;
    Text txt_purpleStoneNum;
    Text txt_diamondNum;
    //积分兑换
    Text txt_pointExchange2;
    Text txt_pointExchange3;
    GameObject m_btnPointExchange2;
    GameObject m_btnPointExchange3;
    //购买按钮
    GameObject m_btnCoinOne;
    GameObject m_btnCoinTen;
    GameObject m_btnBlueOne;
    GameObject m_btnBlueTen;
    GameObject m_btnPurpleOne;
    GameObject m_btnPurpleTen;
    Button m_btnDiamondOne;
    Text txt_pointInfoTips1;
    Text txt_pointInfoTips2;
    Text txt_pointInfoTips3;
    GameObject icon1;
    GameObject icon2;
    GameObject icon3;
    //每日次数限制
    Text m_dailyLimitText1;
    Text m_dailyLimitText2;
    Text m_dailyLimitText3;
    Text m_dailyLimitText4;
    //免费抽奖
    int freeInterval;
    /// <summary>
    /// Cost of one first-tab draw, read once in Init and shown by Update whenever the free draw is
    /// not ready.
    /// </summary>
    int costNum;
    GameObject m_signFree;
    Text m_txtTime;
    Text m_txtCost;
    GameObject m_btnBubble;
    GameObject m_tabBubble;
    //折扣
    Text m_discountBuy1;
    Text m_discountBuy2;
    Text m_discountBuy3;
    Text m_discountBuy4;
    Text m_discountBuyTen1;
    Text m_discountBuyTen2;
    Text m_discountBuyTen3;
    GameObject m_discount1;
    GameObject m_discount2;
    GameObject m_discount3;
    Text m_txtCost1;
    Text m_txtCost2;
    Text m_txtCost3;
    Text m_txtCost4;
    Text m_txtTencost1;
    Text m_txtTencost2;
    Text m_txtTencost3;
    GameObject m_dis1;
    GameObject m_dis2;
    GameObject m_dis3;
    GameObject m_dis4;
    GameObject m_tendis1;
    GameObject m_tendis2;
    GameObject m_tendis3;
    /// <summary>
    /// Discounted draws used per tab, single and ten-pull; both are allocated as zero-filled arrays
    /// of 4 in Init and compared against each config's DiscountTime.
    /// </summary>
    int[] disCount;
    int[] disTenCount;
    Text m_disNum1;
    Text m_disNum2;
    Text m_disNum3;
    GameObject ImgDis1;
    GameObject ImgDis2;
    GameObject ImgDis3;
    Text disrange1;
    Text disrange2;
    Text disrange3;
    //紫晶矿开关
    GameObject m_lock;
    /// <summary>
    /// Taken from whether the third tab's "toggle" child is active in the prefab when Init runs;
    /// together with the config switch it decides whether the third tab can be clicked.
    /// </summary>
    bool m_purpleOpen;
    /// <summary>
    /// Seconds gathered from Time.deltaTime; once past 1 second Update runs its once-per-second
    /// refresh and sets it back to zero.
    /// </summary>
    float clickTime;
    /// <summary>
    /// Counts those one-second ticks; every 11th tick triggers a refresh of the notice lists.
    /// </summary>
    int updateSpace;

    #region 公告面板

    //每页显示数量
    const int PAGE_NUM = 6;

    //公告系统保存全服记录、个人记录列表
    Dictionary<int, string[]> m_noticeLucky;
    Dictionary<int, string[]> m_noticeNotice;

    GameObject m_panelLucky;
    GameObject m_panelNotice;
    DataGrid m_gridLucky;
    DataGrid m_gridNotice;
    GameObject m_noticeItem;
    /// <summary>
    /// Current 1-based lucky page, always clamped by showLuckyPageList.
    /// </summary>
    int m_curPage;
    Text m_txtPage;
    GameObject m_btnLeft;
    GameObject m_btnRight;

    #endregion

    /// <summary>
    /// Registers the prefab and the atlases, UI and effect to preload, including the effect that
    /// OnUpdateLotteryResult plays and the PanelGetItem UI that it opens.
    /// </summary>
    public PanelLotteryNew(){
        SetPanelPrefabPath("UI/LotteryNew/PanelLotteryNew");
        AddPreLoadRes("Atlas/LotteryNew", EResType.Atlas);
        AddPreLoadRes("UI/LotteryNew/PanelLotteryNew", EResType.UI);
        AddPreLoadRes("Effect/UI_junhuoku_xuli", EResType.UIEffect);
        AddPreLoadRes("UI/Common/PanelGetItem", EResType.UI);
        AddPreLoadRes("Atlas/Event", EResType.Atlas);
    }

    public override void Init(){
        // The config value is in hours and is multiplied by 3600 into seconds; for example, 24
        // becomes 86400, which is later added to the server's free_time stamp.
        freeInterval = ConfigManager.GetConfig<ConfigMisc>().GetLine("lottery_free_interval").ValueInt * 3600;
        m_btnTabList = new List<GameObject>();
        m_sprizeArray = new List<GameObject>();
        // Tabs and prize views are found by 1-based names, BtnTab_1..4 and Sprize_1..4, and stored
        // at index 0..3, so tab i and prize view i share an index.
        for (int i = 1; i <= 4; i++){
            m_btnTabList.Add(m_tran.Find("frame/TabBtn/Grid_tab/BtnTab_" + i).gameObject);
            m_sprizeArray.Add(m_tran.Find("frame/FrameGrid/TopSprize/Sprize_" + i).gameObject);
        }
        m_inEvent = false;

        m_itemSprize = m_tran.Find("frame/FrameGrid/ItemSprize").gameObject;
        ExtendFuncHelper.TrySetActive(m_itemSprize, false);
        m_goGridH = m_tran.Find("frame/FrameGrid/Grid_H/Grid_content").gameObject;
        m_goGridV = m_tran.Find("frame/FrameGrid/Grid_V/Grid_content").gameObject;
        // Both grids use the same template and LotteryNewItem renderer, so getTurnItemList can
        // cast either grid's renders to LotteryNewItem.
        m_gridH = m_goGridH.AddComponent<DataGrid>();
        m_gridV = m_goGridV.AddComponent<DataGrid>();
        m_gridH.SetItemRender(m_itemSprize, typeof(LotteryNewItem));
        m_gridV.SetItemRender(m_itemSprize, typeof(LotteryNewItem));

        m_lock = m_tran.Find("frame/TabBtn/Grid_tab/BtnTab_3/lock").gameObject;
        // activeInHierarchy also depends on the parent chain, so this reads whether the toggle is
        // shown in the prefab as loaded.
        m_purpleOpen = m_tran.Find("frame/TabBtn/Grid_tab/BtnTab_3/toggle").gameObject.activeInHierarchy;

        //晶矿数量
        txt_whiteStoneNum = m_tran.Find("frame/TabBtn/Grid_tab/BtnTab_1/CoinInfo/Text").GetComponent<Text>();
        txt_blueStoneNum = m_tran.Find("frame/TabBtn/Grid_tab/BtnTab_2/CoinInfo/Text").GetComponent<Text>();
        txt_purpleStoneNum = m_tran.Find("frame/TabBtn/Grid_tab/BtnTab_3/CoinInfo/Text").GetComponent<Text>();
        txt_diamondNum = m_tran.Find("frame/TabBtn/Grid_tab/BtnTab_4/CoinInfo/Text").GetComponent<Text>();
        //积分兑换
        txt_pointExchange2 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_2/BoxExchange/Text").GetComponent<Text>();
        txt_pointExchange3 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_3/BoxExchange/Text").GetComponent<Text>();
        //每日次数限制
        m_dailyLimitText1 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_1/buy_cnt").GetComponent<Text>();
        m_dailyLimitText2 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_2/buy_cnt").GetComponent<Text>();
        m_dailyLimitText3 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_3/buy_cnt").GetComponent<Text>();
        m_dailyLimitText4 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_4/buy_cnt").GetComponent<Text>();
        //购买按钮
        m_btnCoinOne = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_1/BtnBuyOne").gameObject;
        m_btnCoinTen = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_1/BtnBuyTen").gameObject;
        m_btnBlueOne = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_2/BtnBuyOne").gameObject;
        m_btnBlueTen = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_2/BtnBuyTen").gameObject;

        m_btnPointExchange2 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_2/BoxExchange").gameObject;
        m_btnPointExchange3 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_3/BoxExchange").gameObject;

        txt_pointInfoTips1 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_1/PointInfo/Text").GetComponent<Text>();
        txt_pointInfoTips2 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_2/PointInfo/Text").GetComponent<Text>();
        txt_pointInfoTips3 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_3/PointInfo/Text").GetComponent<Text>();

        m_btnPurpleOne = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_3/BtnBuyOne").gameObject;
        m_btnPurpleTen = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_3/BtnBuyTen").gameObject;
        m_btnDiamondOne = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_4/BtnBuyOne").GetComponent<Button>();

        // Preview image for a draw result; the sorting component keeps it drawn above the panel,
        // and it stays hidden until OnUpdateLotteryResult turns it on.
        item_img = m_tran.Find("item_img");
        item_img.gameObject.AddComponent<SortingOrderRenderer>();
        ExtendFuncHelper.TrySetActive(item_img.gameObject, false);

        m_noticeItem = m_tran.Find("frame/FrameMsg/Item").gameObject;
        ExtendFuncHelper.TrySetActive(m_noticeItem, false);
        m_panelLucky = m_tran.Find("frame/FrameMsg/PanelLucky/ScrollRect/Grid").gameObject;
        m_panelNotice = m_tran.Find("frame/FrameMsg/PanelNotice/ScrollRect/Grid").gameObject;
        m_gridLucky = m_panelLucky.AddComponent<DataGrid>();
        m_gridNotice = m_panelNotice.AddComponent<DataGrid>();
        m_gridLucky.SetItemRender(m_noticeItem, typeof(LotteryNewNoticeItem));
        m_gridNotice.SetItemRender(m_noticeItem, typeof(LotteryNewNoticeItem));

        // initSprizeDic and initLotteryType must run before anything uses LotteryType or the prize
        // pools; costNum below already needs LotteryType[0].
        initSprizeDic();
        initLotteryType();

        m_noticeNotice = new Dictionary<int, string[]>();
        m_noticeLucky = new Dictionary<int, string[]>();

        m_txtPage = m_tran.Find("frame/FrameMsg/PanelLucky/PageCtrl/Text").GetComponent<Text>();
        m_btnLeft = m_tran.Find("frame/FrameMsg/PanelLucky/PageCtrl/BtnLeft").gameObject;
        m_btnRight = m_tran.Find("frame/FrameMsg/PanelLucky/PageCtrl/BtnRight").gameObject;
        m_signFree = m_tran.Find("frame/TabBtn/Grid_tab/BtnTab_1/CoinInfo/Free").gameObject;
        m_txtTime = m_tran.Find("frame/TabBtn/Grid_tab/BtnTab_1/CoinInfo/TextTime").GetComponent<Text>();
        m_txtTime.text = "";
        m_txtCost = m_btnCoinOne.transform.Find("TxtCost").GetComponent<Text>();
        // The third argument is 0 here, as in the buy handlers; only the fourth tab passes the
        // count of prizes already won.
        costNum = getTypeCostByTime(LotteryType[0], 1, 0);
        m_btnBubble = m_btnCoinOne.transform.Find("bubble_tip").gameObject;
        ExtendFuncHelper.TrySetActive(m_btnBubble, false);
        m_tabBubble = m_tran.Find("frame/TabBtn/Grid_tab/BtnTab_1/bubble_tip").gameObject;
        ExtendFuncHelper.TrySetActive(m_tabBubble, false);
        m_discountBuy1 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_1/BtnBuyOne/TxtDis/TxtDis").GetComponent<Text>();//折扣价
        m_discountBuy2 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_2/BtnBuyOne/TxtDis/TxtDis").GetComponent<Text>();
        m_discountBuy3 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_3/BtnBuyOne/TxtDis/TxtDis").GetComponent<Text>();
        m_discountBuy4 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_4/BtnBuyOne/TxtDis/TxtDis").GetComponent<Text>();
        m_discountBuyTen1 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_1/BtnBuyTen/TxtDis/TxtDis").GetComponent<Text>();
        m_discountBuyTen2 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_2/BtnBuyTen/TxtDis/TxtDis").GetComponent<Text>();
        m_discountBuyTen3 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_3/BtnBuyTen/TxtDis/TxtDis").GetComponent<Text>();

        m_discount1 = m_tran.Find("frame/TabBtn/Grid_tab/BtnTab_1/discount").gameObject;//页签折扣标记
        m_discount2 = m_tran.Find("frame/TabBtn/Grid_tab/BtnTab_2/discount").gameObject;
        m_discount3 = m_tran.Find("frame/TabBtn/Grid_tab/BtnTab_3/discount").gameObject;
        m_txtCost1 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_1/BtnBuyOne/TxtCost").GetComponent<Text>();//原价
        m_txtCost2 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_2/BtnBuyOne/TxtCost").GetComponent<Text>();
        m_txtCost3 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_3/BtnBuyOne/TxtCost").GetComponent<Text>();
        m_txtCost4 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_4/BtnBuyOne/TxtCost").GetComponent<Text>();
        m_txtTencost1 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_1/BtnBuyTen/TxtCost").GetComponent<Text>();
        m_txtTencost2 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_2/BtnBuyTen/TxtCost").GetComponent<Text>();
        m_txtTencost3 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_3/BtnBuyTen/TxtCost").GetComponent<Text>();
        m_dis1 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_1/BtnBuyOne/TxtDis").gameObject;//折扣框
        m_dis2 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_2/BtnBuyOne/TxtDis").gameObject;
        m_dis3 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_3/BtnBuyOne/TxtDis").gameObject;
        m_dis4 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_4/BtnBuyOne/TxtDis").gameObject;
        m_tendis1 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_1/BtnBuyTen/TxtDis").gameObject;
        m_tendis2 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_2/BtnBuyTen/TxtDis").gameObject;
        m_tendis3 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_3/BtnBuyTen/TxtDis").gameObject;
        // Both counters start at zero, so while the event runs every tab shows its discounted
        // price until a count reaches its DiscountTime.
        disCount = new int[4];
        disTenCount = new int[4];
        m_disNum1 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_1/discount").GetComponent<Text>();
        m_disNum2 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_2/discount").GetComponent<Text>();
        m_disNum3 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_3/discount").GetComponent<Text>();
        ImgDis1 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_1/Img/Image").gameObject;
        ImgDis2 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_2/Img/Image").gameObject;
        ImgDis3 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_3/Img/Image").gameObject;
        disrange1 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_1/discount/timerange").GetComponent<Text>();
        disrange2 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_2/discount/timerange").GetComponent<Text>();
        disrange3 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_3/discount/timerange").GetComponent<Text>();

        icon1 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_1/PointInfo/Icon").gameObject;
        icon2 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_2/PointInfo/Icon").gameObject;
        icon3 = m_tran.Find("frame/FrameGrid/TopSprize/Sprize_3/PointInfo/Icon").gameObject;
    }

    /// <summary>
    /// Refreshes the four currency counters from the player data; InitEvent subscribes it to
    /// "mainplayer_info_change" and OnShow calls it directly.
    /// </summary>
    void showStoneNumInfo(){
        txt_whiteStoneNum.text = "" + PlayerSystem.roleData.white_stone;
        txt_blueStoneNum.text = "" + PlayerSystem.roleData.blue_stone;
        txt_purpleStoneNum.text = "" + PlayerSystem.roleData.purple_stone;
        txt_diamondNum.text = "" + PlayerSystem.roleData.diamond;
    }

    public bool IsInEvent(){
        ConfigEventListLine eline = ConfigManager.GetConfig<ConfigEventList>().GetLine(1661);
        if (eline == null){
            return false;
        }
        int nowtime = TimeUtil.GetNowTimeStamp();
        // TimeStart and TimeEnd are stored as strings and parsed here, so a non-numeric value
        // throws FormatException.
        if (nowtime >= int.Parse(eline.TimeStart) && nowtime <= int.Parse(eline.TimeEnd)){
            return true;
        }
        return false;
    }

    /// <summary>
    /// Fills LotteryType in tab order from getTypeByMoneyTypeString, called with the tab index.
    /// </summary>
    private void initLotteryType(){
        for (int i = 0; i < 4; i++)
            LotteryType[i] = getTypeByMoneyTypeString(i);
    }

    //对每个抽中的装备物品添加标记
    private void updateHasGot(){
        // Uses the fourth tab's server history: each id in his_items marks the first cell in the
        // vertical grid whose config ID matches, and only when none matches there does it try the
        // horizontal grid.
        if (m_protoData != null && m_protoData[3] != null){
            // An empty history leaves the board unchanged.
            if (m_protoData[3].his_items.Length == 0)
                return;
            bool isFind = false;
            foreach (int item in m_protoData[3].his_items){
                isFind = false;
                foreach (LotteryNewItem V_item in m_gridV.ItemRenders){
                    if (V_item.setHasGot(item)){
                        isFind = true;
                        break;
                    }
                }
                if (!isFind){
                    foreach (LotteryNewItem V_item in m_gridH.ItemRenders){
                        if (V_item.setHasGot(item)){
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Groups config IDs by Type, skipping entries whose ShowWeight is zero or less; IDs keep
    /// config order until getSprizeListByMoneyType reorders them.
    /// </summary>
    private void initSprizeDic(){
        m_sprizeListDic = new Dictionary<int, List<int>>();
        m_newLotteryCfg = ConfigManager.GetConfig<ConfigNewLottery>();
        // With no config rows the dictionary stays empty, and every tab then finds fewer than 12
        // prizes and skips filling its board.
        if (m_newLotteryCfg.m_dataArr == null){
            return;
        }
        foreach (var item in m_newLotteryCfg.m_dataArr){
            if (item.ShowWeight > 0)// 显示奖池
            {
                if (m_sprizeListDic.ContainsKey(item.Type)){
                    m_sprizeListDic[item.Type].Add(item.ID);
                }else{
                    m_sprizeListDic.Add(item.Type, new List<int>() { item.ID });
                }
            }
        }
    }

    /// <summary>
    /// Returns up to 12 config lines for a money type; an unknown type yields an empty list,
    /// because the zero-filled buffer adds nothing.
    /// </summary>
    private List<ConfigNewLotteryLine> getSprizeListByMoneyType(int moneyType){
        List<ConfigNewLotteryLine> list = new List<ConfigNewLotteryLine>();
        // Fixed buffer of 12, the number of board cells; zero entries are skipped when the result
        // list is built.
        int[] arr = new int[12];
        if (m_sprizeListDic.ContainsKey(moneyType)){
            int count = m_sprizeListDic[moneyType].Count;

            int swapIndex = 0;
            //打乱顺序
            if (moneyType < 4){
                int temp;
                // Each of the first 12 positions is swapped with a random index in [0, count); the
                // stored list is changed in place, so the order changes on every call. For
                // example, with count 12 and a draw of 7 at i = 2, positions 2 and 7 trade IDs.
                for (int i = 0; i < 12; i++){
                    swapIndex = UnityEngine.Random.Range(0, count);
                    if (swapIndex < count && swapIndex != i)
                    {//交换随机交换
                        temp = m_sprizeListDic[moneyType][i];
                        m_sprizeListDic[moneyType][i] = m_sprizeListDic[moneyType][swapIndex];
                        m_sprizeListDic[moneyType][swapIndex] = temp;
                    }
                }
            }
            // Copies exactly 12 IDs, so the list for this type must hold at least 12 entries.
            m_sprizeListDic[moneyType].CopyTo(0, arr, 0, 12);
        }
        foreach (var item in arr){
            if (item != 0)
                list.Add(m_newLotteryCfg.GetLine(item));
        }
        return list;
    }

    /// <summary>
    /// Tab 3 (index 2) gets a click handler only when both the prefab toggle and the config switch
    /// allow it, and every other tab always gets one.
    /// </summary>
    public override void InitEvent(){
        for (int i = 0; i < m_btnTabList.Count; i++){
            if (i != 2 || (m_purpleOpen && isPurpleBuyOpen()))
                UGUIClickHandler.Get(m_btnTabList[i]).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(onClickBtnTabHandler);
        }
        // Only the second and third tabs get a currency-exchange button handler; when the third
        // tab is closed its button is hidden and its "maintain" child shown instead.
        UGUIClickHandler.Get(m_btnTabList[1].transform.Find("Btn_change").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(onClickBtnTab2Change);
        if (m_purpleOpen)
            UGUIClickHandler.Get(m_btnTabList[2].transform.Find("Btn_change").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(onClickBtnTab3Change);
        else{
            ExtendFuncHelper.TrySetActive(m_btnTabList[2].transform.Find("Btn_change").gameObject, false);
            ExtendFuncHelper.TrySetActive(m_btnTabList[2].transform.Find("maintain").gameObject, true);
        }
        // Paired with the RemoveEventListener call in OnDestroy.
        GameDispatcher.AddEventListener("mainplayer_info_change", showStoneNumInfo);
        UGUIClickHandler.Get(m_btnCoinOne).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(onClickBtnCoinOneHandler);
        UGUIClickHandler.Get(m_btnCoinTen).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(onClickBtnCoinTenHandler);
        UGUIClickHandler.Get(m_btnBlueOne).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(onClickBtnBlueOneHandler);
        UGUIClickHandler.Get(m_btnBlueTen).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(onClickBtnBlueTenHandler);
        UGUIClickHandler.Get(m_btnPurpleOne).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(onClickBtnPurpleOneHandler);
        UGUIClickHandler.Get(m_btnPurpleTen).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(onClickBtnPurpleTenHandler);
        UGUIClickHandler.Get(m_btnDiamondOne.gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(onClickBtnDiamondOneHandler);
        UGUIClickHandler.Get(m_btnPointExchange2).onPointerClick += onClickBtnPointExchange2Handler;
        UGUIClickHandler.Get(m_btnPointExchange3).onPointerClick += onClickBtnPointExchange3Handler;
        // Rule buttons are named BtnRule_1..4; onClickBtnRuleHandler reads the number back from
        // the name.
        for (int i = 1; i <= 4; i++){
            UGUIClickHandler.Get(m_tran.Find("frame/FrameGrid/TopSprize/Sprize_" + i + "/BtnRule_" + i).gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(onClickBtnRuleHandler);
        }
        UGUIClickHandler.Get(m_btnLeft).onPointerClick += onClickBtnLeftHandler;
        UGUIClickHandler.Get(m_btnRight).onPointerClick += onClickBtnRightHandler;
    }

    /// <summary>
    /// Page changes go through showLuckyPageList, which clamps the page to 1..page count, so
    /// clicking past either end stays on the first or last page.
    /// </summary>
    private void onClickBtnLeftHandler(GameObject target, PointerEventData eventData)
    {
        showLuckyPageList(m_curPage - 1);
    }

    private void onClickBtnRightHandler(GameObject target, PointerEventData eventData)
    {
        showLuckyPageList(m_curPage + 1);
    }

    private void onClickBtnPointExchange2Handler(GameObject target, PointerEventData eventData)
    {
        var eLine = ConfigManager.GetConfig<ConfigLotteryExchange>().GetLine(2);
        if (eLine != null)
        {
            if (eLine.ExchangePoints > m_protoData[1].point)
            {
                TipsManager.Instance.showTips("Мало гиацинтов");
                return;
            }
            NetLayer.Send(new tos_player_exchange_points { op_code = 2 });
        }
    }

    private void onClickBtnPointExchange3Handler(GameObject target, PointerEventData eventData)
    {
        var eLine = ConfigManager.GetConfig<ConfigLotteryExchange>().GetLine(3);
        if (eLine != null)
        {
            if (eLine.ExchangePoints > m_protoData[2].point)
            {
                TipsManager.Instance.showTips("Мало гиацинтов");
                return;
            }
            NetLayer.Send(new tos_player_exchange_points { op_code = 3 });
        }
    }

    /// <summary>
    /// A name such as "BtnRule_3" splits into "BtnRule" and "3", which opens the rule panel keyed
    /// "LotteryNew3".
    /// </summary>
    void onClickBtnRuleHandler(GameObject target, PointerEventData eventData){
        int index = int.Parse(target.name.Split('_')[1]);
        UIManager.PopRulePanel("LotteryNew" + index);
    }

    /// <summary>
    /// Ignored while the wheel turns. A draw is sent for free, with no stone check, once free_time
    /// plus freeInterval has passed; otherwise the cost of one draw must not exceed the white stone
    /// count.
    /// </summary>
    void onClickBtnCoinOneHandler(GameObject target, PointerEventData eventData)
    {
		if (turning)
        {
            return;
        }
        if (m_protoData[0] != null)
        {
            DateTime time = TimeUtil.GetTime((uint)m_protoData[0].free_time);
            TimeSpan passtime = TimeUtil.GetPassTime((uint)m_protoData[0].free_time);
            // The remaining time is counted to free_time + freeInterval; for example, a free_time
            // of 1000 with a 3600-second interval makes the draw free from 4600 on.
            TimeSpan freeleft = TimeUtil.GetRemainTime((uint)(m_protoData[0].free_time + freeInterval));
            if (freeleft.TotalSeconds <= 0)
            {
                sendLotteryMsg(LotteryType[0], 1);		//免费使用
                return;
            }
        }
        if (getTypeCostByTime(LotteryType[0], 1, 0) > PlayerSystem.roleData.white_stone) //数量不足 
        {
            TipsManager.Instance.showTips("Мало кристаллов, для получения выполняйте ежедневные задачи.");
            return;
        }
        sendLotteryMsg(LotteryType[0], 1);
    }

    /// <summary>
    /// A ten-pull has no free path: it compares the cost for 10 against white stones and shows a
    /// tip when short.
    /// </summary>
    void onClickBtnCoinTenHandler(GameObject target, PointerEventData eventData)
    {
		if (turning)
        {
            return;
        }
        if (getTypeCostByTime(LotteryType[0], 10, 0) > PlayerSystem.roleData.white_stone)	//数量不足
        {
            TipsManager.Instance.showTips("Мало кристаллов, для получения выполняйте ежедневные задачи.");
            return;
        }
        sendLotteryMsg(LotteryType[0], 10);
    }

    /// <summary>
    /// When the player has too few blue stones this opens the exchange panel for
    /// MONEY_EXCHANGE_TYPE[1] as well as the tip, and sends no draw.
    /// </summary>
    void onClickBtnBlueOneHandler(GameObject target, PointerEventData eventData){
		if (turning)
        {
            return;
        }
        if (getTypeCostByTime(LotteryType[1], 1, 0) > PlayerSystem.roleData.blue_stone)		//数量不足
        {
            TipsManager.Instance.showTips("Мало топазов");
            UIManager.PopPanel<PanelLotteryExchange>(new object[] { MONEY_EXCHANGE_TYPE[1] }, true, null, LayerType.POP);
            return;
        }
        sendLotteryMsg(LotteryType[1], 1);

    }

    void onClickBtnBlueTenHandler(GameObject target, PointerEventData eventData){
		if (turning)
        {
            return;
        }
        if (getTypeCostByTime(LotteryType[1], 10, 0) > PlayerSystem.roleData.blue_stone)		//数量不足
        {
            TipsManager.Instance.showTips("Мало топазов");
            UIManager.PopPanel<PanelLotteryExchange>(new object[] { MONEY_EXCHANGE_TYPE[1] }, true, null, LayerType.POP);
            return;
        }
        sendLotteryMsg(LotteryType[1], 10);
    }

    /// <summary>
    /// These two purple handlers do not check the turning flag; they check purple stones and open
    /// the exchange for MONEY_EXCHANGE_TYPE[2] when short.
    /// </summary>
    void onClickBtnPurpleTenHandler(GameObject target, PointerEventData eventData){
        if (getTypeCostByTime(LotteryType[2], 10, 0) > PlayerSystem.roleData.purple_stone)		//数量不足
        {
            TipsManager.Instance.showTips("Мало аметистов");
            UIManager.PopPanel<PanelLotteryExchange>(new object[] { MONEY_EXCHANGE_TYPE[2] }, true, null, LayerType.POP);
            return;
        }
        sendLotteryMsg(LotteryType[2], 10);
    }

    void onClickBtnPurpleOneHandler(GameObject target, PointerEventData eventData){
        if (getTypeCostByTime(LotteryType[2], 1, 0) > PlayerSystem.roleData.purple_stone)		//数量不足
        {
            TipsManager.Instance.showTips("Мало аметистов");
            UIManager.PopPanel<PanelLotteryExchange>(new object[] { MONEY_EXCHANGE_TYPE[2] }, true, null, LayerType.POP);
            return;
        }
        sendLotteryMsg(LotteryType[2], 1);
    }

    /// <summary>
    /// The button's enabled flag is the guard: Toc_player_new_lottery turns it off when a draw
    /// starts the wheel, and turnEndDeal turns it back on.
    /// </summary>
    void onClickBtnDiamondOneHandler(GameObject target, PointerEventData eventData){
        if (m_btnDiamondOne.enabled){
            sendLotteryMsg(LotteryType[3], 1);
        }
    }

    void onClickBtnTab1Change(GameObject target, PointerEventData eventData){
		if (turning)
        {
            return;
        }
        UIManager.PopPanel<PanelLotteryExchange>(new object[] { MONEY_EXCHANGE_TYPE[0] }, true, null, LayerType.POP);
    }

    void onClickBtnTab2Change(GameObject target, PointerEventData eventData){
		if (turning)
        {
            return;
        }
        UIManager.PopPanel<PanelLotteryExchange>(new object[] { MONEY_EXCHANGE_TYPE[1] }, true, null, LayerType.POP);
    }

    void onClickBtnTab3Change(GameObject target, PointerEventData eventData){
		if (turning)
        {
            return;
        }
        UIManager.PopPanel<PanelLotteryExchange>(new object[] { MONEY_EXCHANGE_TYPE[2] }, true, null, LayerType.POP);
    }

    /// <summary>
    /// Tab names are 1-based ("BtnTab_2" gives 2), so 1 is subtracted to reach the list index;
    /// clicks are ignored while the wheel turns.
    /// </summary>
    void onClickBtnTabHandler(GameObject target, PointerEventData eventData){
        if (turning){
            return;
        }
        string[] temp = target.name.Split('_');
        int index = int.Parse(temp[1]);
        selectBtnTabByIndex(index - 1);
    }

    /// <summary>
    /// Shows only the selected prize view and fills its board; with no cached reply for the tab it
    /// requests one (draw count 0). The fourth tab then waits for that reply before marking won
    /// prizes, or marks them at once if the data is cached.
    /// </summary>
    void selectSprizeView(int index){
        foreach (GameObject item in m_sprizeArray){
            ExtendFuncHelper.TrySetActive(item, m_sprizeArray.IndexOf(item) == index);
        }
        showSprizeItemList(index);
        if (m_protoData[index] == null)				//每次都请求的消息
        {
            sendLotteryMsg(LotteryType[index]);
            if (index == 3)
                m_isUdateKing = true;
        }else{
            if (index == 3){
                updateHasGot();
            }
        }
    }

    /// <summary>
    /// Fills the 4 horizontal and 8 vertical cells from 12 prize lines; with fewer than 12 the
    /// grids keep their previous data.
    /// </summary>
    void showSprizeItemList(int index){
        List<ConfigNewLotteryLine> list = getSprizeListByMoneyType(MONEYTYPE[index]);
        if (list.Count < 12){
            return;
        }
        ConfigNewLotteryLine[] arrV = new ConfigNewLotteryLine[8];  //竖向
        ConfigNewLotteryLine[] arrH = new ConfigNewLotteryLine[4];  //横向

        // For the first three tabs, list items 0..7 fill the vertical grid and 8..11 the
        // horizontal one.
        if (index < 3)
        {
            list.CopyTo(0, arrV, 0, 8);
            list.CopyTo(8, arrH, 0, 4);
        }else{
            // For the fourth tab, cells are placed so that ring position k in getTurnItemList
            // holds list[k]. For example, arrH[0] = list[1] matches arr[1] = gridH[0], so the
            // wheel's cell index equals the config order.
            arrH[0] = list[1];
            arrH[1] = list[2];
            arrH[2] = list[8];
            arrH[3] = list[7];
            arrV[0] = list[3];
            arrV[1] = list[4];
            arrV[2] = list[5];
            arrV[3] = list[6];
            arrV[4] = list[0];
            arrV[5] = list[11];
            arrV[6] = list[10];
            arrV[7] = list[9];
        }
        m_gridH.Data = arrH;
        m_gridV.Data = arrV;
    }

    /// <summary>
    /// Does nothing if the index is already selected. Otherwise it records the index first, because
    /// selectSprizeView and updateNoticeMsg both read m_curBtnTabIndex, then updates tab visuals,
    /// the board and the notices from page 1.
    /// </summary>
    void selectBtnTabByIndex(int index = 0){
        if (m_curBtnTabIndex == index){
            return;
        }
        m_curBtnTabIndex = index;
        for (int i = 0, imax = m_btnTabList.Count; i < imax; i++){
            setBtnTabSelect(m_btnTabList[i], index == i);
        }
        selectSprizeView(index);
        updateNoticeMsg(true);
    }

    /// <summary>
    /// A selected tab shows its SelectView child and hides its Coin child; a missing SelectView
    /// skips both changes, and a missing Coin skips only the second.
    /// </summary>
    void setBtnTabSelect(GameObject target, bool isSelect = false){
        if (target == null){
            return;
        }
        Transform child = target.transform.Find("SelectView");
        if (child == null){
            return;
        }
        ExtendFuncHelper.TrySetActive(child.gameObject, isSelect);
        child = target.transform.Find("Coin");
        if (child == null){
            return;
        }
        ExtendFuncHelper.TrySetActive(child.gameObject, !isSelect);
    }

    /// <summary>
    /// Clearing m_protoData and setting the index to -1 forces selectBtnTabByIndex to reselect tab
    /// 0 and request fresh data on every show.
    /// </summary>
    public override void OnShow(){
        m_protoData = new toc_player_new_lottery[4];
        m_curBtnTabIndex = -1;
        selectBtnTabByIndex();
        showStoneNumInfo();
        // Each currency's single-draw cost line decides whether the gift tip and icon show; the
        // gift count comes from the first entry of Items.
        ConfigNewLotteryCostLine costInfo = addItemByTime(LotteryType[1], 1);
        if (item_img != null)
            ExtendFuncHelper.TrySetActive(item_img.gameObject, false);
        if (costInfo != null){
            if (costInfo.Items.Length > 0){
                txt_pointInfoTips2.enabled = true;
                txt_pointInfoTips2.text = "Дар при кажд. открытии" + costInfo.Items[0].cnt + " шт. душ оружия";
                ExtendFuncHelper.TrySetActive(icon2, true);
            }else{
                txt_pointInfoTips2.enabled = false;
                ExtendFuncHelper.TrySetActive(icon2, false);
            }
        }
        costInfo = addItemByTime(LotteryType[2], 1);
        if (costInfo != null){
            if (costInfo.Items.Length > 0){
                txt_pointInfoTips3.enabled = true;
                txt_pointInfoTips3.text = "Дар при кажд. открытии" + costInfo.Items[0].cnt + " шт. душ оружия";
                ExtendFuncHelper.TrySetActive(icon3, true);
            }else{
                txt_pointInfoTips3.enabled = false;
                ExtendFuncHelper.TrySetActive(icon3, false);
            }
        }
        costInfo = addItemByTime(LotteryType[0], 1);
        if (costInfo != null){
            if (costInfo.Items.Length > 0){
                txt_pointInfoTips1.enabled = true;
                txt_pointInfoTips1.text = "Дар при кажд. открытии" + costInfo.Items[0].cnt + " шт. душ оружия";
                ExtendFuncHelper.TrySetActive(icon1, true);
            }else{
                txt_pointInfoTips1.enabled = false;
                ExtendFuncHelper.TrySetActive(icon1, false);
            }
        }
        // A second parameter can preselect a tab by key ("baijing", "lanjing", "zijing" for tabs
        // 1..3); it goes through the click handler, so the turning check applies.
        if (HasParams() && m_params.Length == 2){
            string param = m_params[1] as string;
            switch (param){
                case "baijing":
                    onClickBtnTabHandler(m_btnTabList[0], null);
                    break;
                case "lanjing":
                    onClickBtnTabHandler(m_btnTabList[1], null);
                    break;
                case "zijing":
                    onClickBtnTabHandler(m_btnTabList[2], null);
                    break;
            }
        }
        // Hides every popup except this panel and the hall.
        List<string> listExcludePanelName = new List<string>();
        listExcludePanelName.Add(typeof(PanelLotteryNew).Name);
        listExcludePanelName.Add(typeof(PanelHall).Name);
        UIManager.HidePopPanelExcept(listExcludePanelName);
        UIManager.GetPanel<PanelHall>().HideButton();

        // The event flag is read once per show and reused by Toc_player_new_lottery when it calls
        // InitUIByEvent.
        m_inEvent = ConfigManager.GetConfig<ConfigEventList>().IsInLotteryEvent();
        InitUIByEvent(m_inEvent);

        ConfigNewLotteryCost newlottery = ConfigManager.GetConfig<ConfigNewLotteryCost>();
        // The lock icon shows whenever the config switch for the third tab is off, whatever the
        // prefab toggle says.
        ExtendFuncHelper.TrySetActive(m_lock, !isPurpleBuyOpen());
    }

    /// <summary>
    /// True only when the misc value "lottery_new_purple_switch" equals 1.
    /// </summary>
    private bool isPurpleBuyOpen(){
        return ConfigMisc.GetInt("lottery_new_purple_switch") == 1;
    }

    /// <summary>
    /// A price shows as discounted only when its cost line exists, the event is active and the used
    /// count is below DiscountTime; otherwise the original-price label shows. The ten-pull branch
    /// also toggles the tab's discount mark, the count label and the time-range text.
    /// </summary>
    private void InitUIByEvent(bool isevent){
        ConfigNewLotteryCost newlottery = ConfigManager.GetConfig<ConfigNewLotteryCost>();
        if (newlottery.GetbyCountAndType(1, "WHITE_STONE") != null && isevent != false && disCount[0] < newlottery.GetbyCountAndType(1, "WHITE_STONE").DiscountTime){//第一个单抽
            m_discountBuy1.text = newlottery.GetbyCountAndType(1, "WHITE_STONE").DiscountCost.ToString();
            ExtendFuncHelper.TrySetActive(m_dis1, true);//第一个单抽折扣框
            ExtendFuncHelper.TrySetActive(m_txtCost.gameObject, false);//第一个单抽原价框
        }else{
            ExtendFuncHelper.TrySetActive(m_dis1, false);//第一个单抽折扣框
            ExtendFuncHelper.TrySetActive(m_txtCost.gameObject, true); //第一个单抽原价框
        }
        if (newlottery.GetbyCountAndType(10, "WHITE_STONE") != null && isevent != false && disTenCount[0] < newlottery.GetbyCountAndType(10, "WHITE_STONE").DiscountTime){ //第一个十连抽
            ExtendFuncHelper.TrySetActive(m_discount1, true);
            m_discountBuyTen1.text = newlottery.GetbyCountAndType(10, "WHITE_STONE").DiscountCost.ToString();
            ExtendFuncHelper.TrySetActive(m_tendis1, true);//十连折扣框
            ExtendFuncHelper.TrySetActive(m_txtTencost1.gameObject, false);//十连原价框
            ExtendFuncHelper.TrySetActive(m_disNum1.gameObject, newlottery.GetbyCountAndType(10, "WHITE_STONE") == null ? false : isevent);//十连折扣次数
            // Counts are shown in single draws, so both numbers are multiplied by 10. For example,
            // 1 of 3 discounted ten-pulls used shows "10/30".
            m_disNum1.text = "Кол-во скидки:" + disTenCount[0] * 10 + "/" + newlottery.GetbyCountAndType(10, "WHITE_STONE").DiscountTime * 10;
            ExtendFuncHelper.TrySetActive(ImgDis1, true);
            ExtendFuncHelper.TrySetActive(disrange1.gameObject, true);
        }else{
            ExtendFuncHelper.TrySetActive(m_discount1, false);
            ExtendFuncHelper.TrySetActive(m_tendis1, false);
            ExtendFuncHelper.TrySetActive(m_txtTencost1.gameObject, true);
            // The count label stays visible during the event even when the discount is used up, so
            // the player still sees the full count.
            ExtendFuncHelper.TrySetActive(m_disNum1.gameObject, newlottery.GetbyCountAndType(10, "WHITE_STONE") == null ? false : isevent);
            ExtendFuncHelper.TrySetActive(ImgDis1, false);
            ExtendFuncHelper.TrySetActive(disrange1.gameObject, false);
        }
        if (newlottery.GetbyCountAndType(1, "BLUE_STONE") != null && isevent != false && disCount[1] < newlottery.GetbyCountAndType(1, "BLUE_STONE").DiscountTime){ //第二个单抽
            m_discountBuy2.text = newlottery.GetbyCountAndType(1, "BLUE_STONE").DiscountCost.ToString();
            ExtendFuncHelper.TrySetActive(m_dis2, true);//第二个单抽折扣框
            ExtendFuncHelper.TrySetActive(m_txtCost2.gameObject, false);//第二个单抽原价框
        }else{
            ExtendFuncHelper.TrySetActive(m_dis2, false);//第二个单抽折扣框
            ExtendFuncHelper.TrySetActive(m_txtCost2.gameObject, true); //第二个单抽原价框
        }
        if (newlottery.GetbyCountAndType(10, "BLUE_STONE") != null && isevent != false && disTenCount[1] < newlottery.GetbyCountAndType(10, "BLUE_STONE").DiscountTime){ //第二个十连抽
            ExtendFuncHelper.TrySetActive(m_discount2, true);
            m_discountBuyTen2.text = newlottery.GetbyCountAndType(10, "BLUE_STONE").DiscountCost.ToString();
            ExtendFuncHelper.TrySetActive(m_tendis2, true);//十连折扣框
            ExtendFuncHelper.TrySetActive(m_txtTencost2.gameObject, false);//十连原价框
            ExtendFuncHelper.TrySetActive(m_disNum2.gameObject, newlottery.GetbyCountAndType(10, "BLUE_STONE") == null ? false : isevent);//十连折扣次数
            m_disNum2.text = "Кол-во скидки:" + (disTenCount[1] * 10).ToString() + "/" + newlottery.GetbyCountAndType(10, "BLUE_STONE").DiscountTime * 10;
            ExtendFuncHelper.TrySetActive(ImgDis2, true);
            ExtendFuncHelper.TrySetActive(disrange2.gameObject, true);
        }else{
            ExtendFuncHelper.TrySetActive(m_discount2, false);
            ExtendFuncHelper.TrySetActive(m_tendis2, false);
            ExtendFuncHelper.TrySetActive(m_txtTencost2.gameObject, true);
            ExtendFuncHelper.TrySetActive(m_disNum2.gameObject, newlottery.GetbyCountAndType(10, "BLUE_STONE") == null ? false : isevent);
            ExtendFuncHelper.TrySetActive(ImgDis2, false);
            ExtendFuncHelper.TrySetActive(disrange2.gameObject, false);
        }
        if (newlottery.GetbyCountAndType(1, "PURPLE_STONE") != null && isevent != false && disCount[2] < newlottery.GetbyCountAndType(1, "PURPLE_STONE").DiscountTime){ //第三个单抽
            m_discountBuy3.text = newlottery.GetbyCountAndType(1, "PURPLE_STONE").DiscountCost.ToString();
            ExtendFuncHelper.TrySetActive(m_dis3, true);//第三个单抽折扣框
            ExtendFuncHelper.TrySetActive(m_txtCost3.gameObject, false);//第三个单抽原价框
        }else{
            ExtendFuncHelper.TrySetActive(m_dis3, false);//第三个单抽折扣框
            ExtendFuncHelper.TrySetActive(m_txtCost3.gameObject, true); //第三个单抽原价框
        }
        if (newlottery.GetbyCountAndType(10, "PURPLE_STONE") != null && isevent != false && disTenCount[2] < newlottery.GetbyCountAndType(10, "PURPLE_STONE").DiscountTime){ //第三个十连抽
            ExtendFuncHelper.TrySetActive(m_discount3, true);
            m_discountBuyTen3.text = newlottery.GetbyCountAndType(10, "PURPLE_STONE").DiscountCost.ToString();
            ExtendFuncHelper.TrySetActive(m_tendis3, true);//十连折扣框
            ExtendFuncHelper.TrySetActive(m_txtTencost3.gameObject, false);//十连原价框
            ExtendFuncHelper.TrySetActive(m_disNum3.gameObject, newlottery.GetbyCountAndType(10, "PURPLE_STONE") == null ? false : isevent);//十连折扣次数
            m_disNum3.text = "Кол-во скидки:" + disTenCount[2] * 10 + "/" + newlottery.GetbyCountAndType(10, "PURPLE_STONE").DiscountTime * 10;
            ExtendFuncHelper.TrySetActive(ImgDis3, true);
            ExtendFuncHelper.TrySetActive(disrange3.gameObject, true);
        }else{
            ExtendFuncHelper.TrySetActive(m_discount3, false);
            ExtendFuncHelper.TrySetActive(m_tendis3, false);
            ExtendFuncHelper.TrySetActive(m_txtTencost3.gameObject, true);
            ExtendFuncHelper.TrySetActive(m_disNum3.gameObject, newlottery.GetbyCountAndType(10, "PURPLE_STONE") == null ? false : isevent);
            ExtendFuncHelper.TrySetActive(ImgDis3, false);
            ExtendFuncHelper.TrySetActive(disrange3.gameObject, false);
        }
        if (newlottery.GetbyCountAndType(1, "DIAMOND") != null && isevent != false && disCount[3] < newlottery.GetbyCountAndType(1, "DIAMOND").DiscountTime){//转盘单抽
            m_discountBuy4.text = newlottery.GetbyCountAndType(1, "DIAMOND").DiscountCost.ToString();
            ExtendFuncHelper.TrySetActive(m_dis4, true);//折扣框
            ExtendFuncHelper.TrySetActive(m_txtCost4.gameObject, false);//原价框
        }else{
            ExtendFuncHelper.TrySetActive(m_dis4, false);//折扣框
            ExtendFuncHelper.TrySetActive(m_txtCost4.gameObject, true); //原价框
        }
        // After the per-tab blocks, the event state rewrites the range text and count for each
        // ten-pull that has a cost line; a used count above DiscountTime is shown as the maximum,
        // so 4 of 3 displays "30/30".
        if (disTenCount != null){
            if (newlottery.GetbyCountAndType(10, "WHITE_STONE") != null){
                if (isevent){
                    ExtendFuncHelper.TrySetActive(ImgDis1, true);
                    disrange1.text = newlottery.GetbyCountAndType(10, "WHITE_STONE").DiscountTimeRange;
                    ExtendFuncHelper.TrySetActive(disrange1.gameObject, true);
                    if (disTenCount[0] <= newlottery.GetbyCountAndType(10, "WHITE_STONE").DiscountTime){
                        m_disNum1.text = "Кол-во скидки:" + disTenCount[0] * 10 + "/" + newlottery.GetbyCountAndType(10, "WHITE_STONE").DiscountTime * 10;
                    }else{
                        m_disNum1.text = "Кол-во скидки:" + newlottery.GetbyCountAndType(10, "WHITE_STONE").DiscountTime * 10 + "/" + newlottery.GetbyCountAndType(10, "WHITE_STONE").DiscountTime * 10;
                    }
                }
            }
            if (newlottery.GetbyCountAndType(10, "BLUE_STONE") != null){
                if (isevent){
                    ExtendFuncHelper.TrySetActive(ImgDis2, true);
                    disrange2.text = newlottery.GetbyCountAndType(10, "BLUE_STONE").DiscountTimeRange;
                    ExtendFuncHelper.TrySetActive(disrange2.gameObject, true);
                    if (disTenCount[1] <= newlottery.GetbyCountAndType(10, "BLUE_STONE").DiscountTime){
                        m_disNum2.text = "Кол-во скидки:" + disTenCount[1] * 10 + "/" + newlottery.GetbyCountAndType(10, "BLUE_STONE").DiscountTime * 10;
                    }else{
                        m_disNum2.text = "Кол-во скидки:" + newlottery.GetbyCountAndType(10, "BLUE_STONE").DiscountTime * 10 + "/" + newlottery.GetbyCountAndType(10, "BLUE_STONE").DiscountTime * 10;
                    }
                }
            }
            if (newlottery.GetbyCountAndType(10, "PURPLE_STONE") != null){
                if (isevent){
                    ExtendFuncHelper.TrySetActive(ImgDis3, true);
                    disrange3.text = newlottery.GetbyCountAndType(10, "PURPLE_STONE").DiscountTimeRange;
                    ExtendFuncHelper.TrySetActive(disrange3.gameObject, true);
                    if (disTenCount[2] <= newlottery.GetbyCountAndType(10, "PURPLE_STONE").DiscountTime){
                        m_disNum3.text = "Кол-во скидки:" + disTenCount[2] * 10 + "/" + newlottery.GetbyCountAndType(10, "PURPLE_STONE").DiscountTime * 10;
                    }else{
                        m_disNum3.text = "Кол-во скидки:" + newlottery.GetbyCountAndType(10, "PURPLE_STONE").DiscountTime * 10 + "/" + newlottery.GetbyCountAndType(10, "PURPLE_STONE").DiscountTime * 10;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Cancels whichever result timer is pending, because each stage of OnUpdateLotteryResult
    /// writes its handle to _timer, and then restores the hall buttons.
    /// </summary>
    public override void OnHide(){
        if (_timer > 0){
            TimerManager.RemoveTimeOut(_timer);
            _timer = 0;
        }
        UIManager.GetPanel<PanelHall>().ShowButton();
    }

    public override void OnBack(){
        UIManager.ShowPanel<PanelHallBattle>();
    }

    /// <summary>
    /// Removes the currency listener and destroys the input mask, since the mask lives on a layer
    /// outside the panel.
    /// </summary>
    public override void OnDestroy(){
        GameDispatcher.RemoveEventListener("mainplayer_info_change", showStoneNumInfo);
        DestroyMask();
    }

    /// <summary>
    /// Handle of the latest timer started for the result popup; zero means none is held.
    /// </summary>
    int _timer = 0;
    /// <summary>
    /// Runs only while this panel is open; it refreshes the free-draw countdown about once a second
    /// and steps the wheel animation one frame at a time.
    /// </summary>
    public override void Update(){
        if(!UIManager.IsOpen<PanelLotteryNew>()){
            return;
        }
        if (clickTime > 1f){
            updateSpace++;
            // updateSpace rises by one per second-tick and resets when it passes 10, so the notice
            // lists are requested every 11th tick, about every 11 seconds.
            if (updateSpace > 10){
                updateSpace = 0;
                NetLayer.Send(new tos_player_new_lottery_show { type = LotteryType[m_curBtnTabIndex] });
            }
            clickTime = 0;
            if (m_protoData[0] != null){
                TimeSpan freeleft = TimeUtil.GetRemainTime((uint)(m_protoData[0].free_time + freeInterval));
                // When the free draw is ready, the countdown is cleared, the free marks and
                // bubbles show and the first tab's cost label is hidden; otherwise the remaining
                // time and the normal cost show.
                if (freeleft.TotalSeconds <= 0){
                    m_txtTime.text = "";
                    ExtendFuncHelper.TrySetActive(m_signFree, true);
                    m_txtCost.text = "Беспл."; //免费使用
                    ExtendFuncHelper.TrySetActive(m_tabBubble, true);
                    ExtendFuncHelper.TrySetActive(m_btnBubble, true);// action气泡框
                    ExtendFuncHelper.TrySetActive(m_txtCost.gameObject, false);
                }else{
                    ExtendFuncHelper.TrySetActive(m_tabBubble, false);
                    ExtendFuncHelper.TrySetActive(m_btnBubble, false);
                    ExtendFuncHelper.TrySetActive(m_signFree, false);
                    // Days are folded into the hours, so the hour field can exceed 24. For
                    // example, 1 day 2 h 5 min 7 s becomes "26:05:07".
                    int hours = freeleft.Hours + 24 * freeleft.Days;
                    int min = freeleft.Minutes;
                    int sec = freeleft.Seconds;
                    ExtendFuncHelper.TrySetActive(m_txtCost.gameObject, true);
                    m_txtTime.text = (hours < 10 ? ("0" + hours) : ("" + hours)) + ":" + (min < 10 ? ("0" + min) : ("" + min)) + ":" + (sec < 10 ? ("0" + sec) : ("" + sec));
                    m_txtCost.text = "" + costNum;
                }
            }
        }else{
            clickTime += Time.deltaTime;
        }

        // Each step waits turnSpace frames and then moves the highlight one cell along the 12-cell
        // ring. The first slowdown starts after one full lap past the target, the second after
        // two, a pause of 10 extra frames after three, and the spin ends one step later.
        if (turning){
            turnClick++;
            if (turnClick == turnSpace){
                turnClick = 0;
                turnCount++;
                // With turnIndex 5, slowdown 1 starts at step 18, slowdown 2 at step 30, the
                // highlight lands on cell (42 − 1) % 12 = 5 at step 42, and the spin ends at step
                // 43. With turnIndex −1 (no match) these become 12, 24, 36 and 37.
                if ((turnCount == 12 + turnIndex + 1)){
                    turnSlow1 = true;
                }
                else if ((turnCount == 24 + turnIndex + 1)){
                    turnSlow2 = true;
                }
                else if (turnCount == 36 + turnIndex + 1){
                    turnSpace += 10;
                }
                else if (turnCount == 36 + turnIndex + 2){
                    turnEndDeal();
                }
                // turnEndDeal clears turning and turnItems, so the highlight is not moved on the
                // final step.
                if (turning){
                    // The ring index is (turnCount − 1) % 12, and the previous cell wraps from 0
                    // back to 11 so the old highlight is always switched off.
                    var cur = (turnCount - 1) % 12;
                    var prev = cur - 1;
                    if (cur - 1 < 0)
                        prev = 11;
                    turnItems[cur].setEffectBg(true);
                    turnItems[prev].setEffectBg(false);
                }
                // Once both flags are set, each step grows the wait by 2 frames, which slows the
                // spin steadily toward the stop.
                if (turnSlow1){
                    turnSpace += 1;
                }
                if (turnSlow2){
                    turnSpace += 1;
                }
            }
        }
    }

    /// <summary>
    /// Builds the reward list from the reply, shows the preview icon of the first item, and after a
    /// short delay opens PanelGetItem. Its own timer stages store their handles in _timer in turn.
    /// </summary>
    void OnUpdateLotteryResult(toc_player_new_lottery data, bool isShowEffect = false)
    {
        if (isShowEffect)
        {
            UIEffect.ShowEffect(item_img, "UI_junhuoku_xuli", 2, (obj) => { });
        }

        List<CDItemData> temp = new List<CDItemData>();
        for (int i = 0; i < data.items.Length; i++)
        {
            ItemInfo v = data.items[i];
            CDItemData itemData = new CDItemData(v.ID);
            itemData.sdata.item_cnt = v.cnt;
            itemData.extend = v.ID;
            // exists can be shorter than items; items past its end keep the default selected
            // value.
            if (i < data.exists.Length)
            {
                itemData.selected = data.exists[i];
            }
            // Equipment items carry their matching prize config line in extend instead of the item
            // ID.
            if (itemData.info.Type == GameConst.ITEM_TYPE_EQUIP)
            {
                itemData.extend = getNewLotteryCfgByReward(data.lottery_type, v.ID, v.day);
            }
            ConfigItemLine item = ItemDataManager.GetItem(v.ID);
            // Items with no item config are left out of the reward list.
            if (item != null)
            {
                if (item.Type == GameConst.ITEM_TYPE_MATERIAL || item.Type == GameConst.ITEM_TYPE_MONEY || item.Type == GameConst.ITEM_TYPE_ITEMS)
                {
                    itemData.overrideName = item.DispName;
                }
                else if (v.day >= 0)
                {
                    ItemTime itime = ItemDataManager.FloatToDayHourMinute(v.day);
                    itemData.overrideName = item.DispName + itime.ToString(true);
                }
                else
                {
                    itemData.overrideName = item.DispName + "(именн.)";
                }
                temp.Add(itemData);
            }
        }
        //每次抽奖附赠的物品
        ConfigNewLotteryCostLine costLine = addItemByTime(data.lottery_type, data.time);
        if (costLine != null && costLine.Items.Length > 0 && costLine.Items[0].ID > 0)
        {
            CDItemData giftData = new CDItemData(costLine.Items[0].ID);
            giftData.sdata.item_cnt = costLine.Items[0].cnt;
            temp.Add(giftData);
        }
        ExtendFuncHelper.TrySetActive(item_img.gameObject, true);
        Image avatar = item_img.Find("Image").GetComponent<Image>();
        // The preview uses data.items[0], so the reply must hold at least one item.
        ConfigItemLine itemCfg = ItemDataManager.GetItem(data.items[0].ID);
        ExtendFuncHelper.SetSprite(avatar,
                                    ResourceManager.LoadIcon(data.items[0].ID),
                                    itemCfg != null ? itemCfg.SubType : "");
        avatar.SetNativeSize();
        avatar.transform.localScale = Vector3.one * 1.5f;
        ExtendFuncHelper.TrySetActive(avatar.gameObject, false);

        // With the effect the icon appears after 1.2 s, otherwise after 0.2 s; then it bounces to
        // a scale of 1.5 over 0.25 s, from 0.5 with the effect or from 3 without.
        float time = 0.2f;
        if (isShowEffect)
        {
            time = 1.2f;
        }

        _timer = TimerManager.SetTimeOut(time, () =>
        {
            ExtendFuncHelper.TrySetActive(avatar.gameObject, true);
            if (isShowEffect)
            {
                avatar.transform.localScale = Vector3.one * 0.5f;
                TweenScale tween = TweenScale.Begin(avatar.gameObject, 0.25f, Vector3.one * 1.5f);
                tween.method = UITweener.Method.BounceOut;
            }
            else
            {
                avatar.transform.localScale = Vector3.one * 3;
                TweenScale tween = TweenScale.Begin(avatar.gameObject, 0.25f, Vector3.one * 1.5f);
                tween.method = UITweener.Method.BounceIn;
            }
            // Half a second after the icon appears, the preview is hidden and PanelGetItem is
            // opened with the rewards, the current tab index and the items added since
            // sendLotteryMsg reset the record.
            _timer = TimerManager.SetTimeOut(0.5f, () =>
            {
                ExtendFuncHelper.TrySetActive(item_img.gameObject, false);
                Action CallBackFuncOne = () => { };
                Action CallBackFuncTwo = () => { };
                object[] args = new object[]{
                    temp.ToArray(),
                    CallBackFuncOne,
                    CallBackFuncTwo,
                    m_curBtnTabIndex,
                    ItemDataManager.item_added_temp_record.value.ToArray(),
                    0
                };
                UIManager.PopPanel<PanelGetItem>(args, true, this);
                Singleton<EventModel>.Instance.TosGetLotteryRank();
                _timer = TimerManager.SetTimeOut(60, () => { });
            });
        });
    }

    /// <summary>
    /// Finds the prize config for a reward: the money type comes from MONEYTYPE[type − 1], so type
    /// must be 1..4. A row matches on Type and ItemId[0], and for day &gt; 0 it must also have a
    /// third ItemId equal to day. Returns null when nothing matches.
    /// </summary>
    ConfigNewLotteryLine getNewLotteryCfgByReward(int type, int itemId, float day)
    {
        ConfigNewLotteryLine lCfg = null;
        ConfigNewLottery cfg = ConfigManager.GetConfig<ConfigNewLottery>();
        int moneyType = MONEYTYPE[type - 1];
        bool isFindCfg = false;
        foreach (ConfigNewLotteryLine lottery in cfg.m_dataArr)
        {
            isFindCfg = false;
            if (lottery.Type == moneyType && lottery.ItemId[0] == itemId)
            {
                // A day of 0 or less takes the first row with the same item ID, whatever its
                // duration.
                if (day > 0)
                {
                    if (lottery.ItemId.Length == 3 && lottery.ItemId[2] == day)
                    {
                        isFindCfg = true;
                    }
                }
                else
                {
                    isFindCfg = true;
                }
                if (isFindCfg)
                {
                    lCfg = lottery;
                    break;
                }
            }
        }
        return lCfg;
    }


    #region 转盘处理

    /// <summary>
    /// Covers the screen, builds the ring and finds the first cell matching the first won item's
    /// ID, count and day, then starts the step counter. If no cell matches, turnIndex keeps its
    /// value from turnEndDeal, which is −1.
    /// </summary>
    void showItemTurning(){
        AddMask();
        turnItems = getTurnItemList();
        var maxOne = turnItems.Length;
        // Reads m_protoData[3].items[0], so the fourth tab's reply must be stored before this
        // runs, as Toc_player_new_lottery does.
        int quickItemId = m_protoData[3].items[0].ID;
        int quickItemCount = m_protoData[3].items[0].cnt;
        float quickItemDay = m_protoData[3].items[0].day;
        for (int i = 0; i < maxOne; i++)                                //转到此物品对应的格子结束循环
        {
            if (turnItems[i].isFitItemId(quickItemId, quickItemCount, quickItemDay))
            {
                turnIndex = i;
                break;
            }
        }
        turnSlow1 = false;
        turnSlow2 = false;
        turnSpace = 3;
        turnClick = 0;
        turning = true;
        turnCount = 0;
    }

    /// <summary>
    /// Creates the overlay once: a nearly transparent full-screen image on the Chat layer that
    /// takes pointer hits while the wheel turns. Every call shows it again and schedules DelMask
    /// after 30 s.
    /// </summary>
    void AddMask()
    {
        if (m_maskImg == null){
            m_maskImg = new GameObject("maskImg");
            RectTransform temp = m_maskImg.AddComponent<RectTransform>();
            Image tempImg = m_maskImg.AddComponent<Image>();
            tempImg.color = new Color(1, 1, 1, 0.01f);
            ExtendFuncHelper.SetUILocation(temp, UIManager.GetLayer(LayerType.Chat), 0, 0);
            temp.anchorMin = new Vector2(0, 0);
            temp.anchorMax = new Vector2(1, 1);
            temp.sizeDelta = new Vector2(0, 0);
            m_maskImg.AddComponent<SortingOrderRenderer>();
            SortingOrderRenderer.RebuildAll();
        }
        ExtendFuncHelper.TrySetActive(m_maskImg, true);
        TimerManager.SetTimeOut(30, DelMask);
    }

    /// <summary>
    /// Only hides the overlay; the object is kept for reuse until DestroyMask.
    /// </summary>
    void DelMask()
    {
        if (m_maskImg != null && m_maskImg.activeInHierarchy)
        {
            ExtendFuncHelper.TrySetActive(m_maskImg, false);
        }
    }

    void DestroyMask(){
        GameObject.Destroy(m_maskImg);
        m_maskImg = null;
    }

    /// <summary>
    /// Clears the final highlight; adding 12 before the modulo turns a turnIndex of −1 into cell
    /// 11, the last cell lit in that case. It then resets the spin state, shows the reward without
    /// the effect, marks won prizes and re-enables the button.
    /// </summary>
    void turnEndDeal()
    {
        DelMask();
        turnItems[(turnIndex + 12) % 12].setEffectBg(false);
        turnIndex = -1;
        turning = false;
        turnItems = null;
        // turning was just set to false, so the result uses the short 0.2 s delay and the
        // bounce-in from scale 3.
        OnUpdateLotteryResult(m_protoData[3], turning);
        updateHasGot();
        m_btnDiamondOne.enabled = true;
    }

    /// <summary>
    /// Maps the two grids' renders onto ring positions 0..11 in spin order; this order matches the
    /// fourth tab's layout in showSprizeItemList, so ring index k shows prize list[k].
    /// </summary>
    LotteryNewItem[] getTurnItemList(){
        LotteryNewItem[] arr = new LotteryNewItem[12];
        arr[1] = m_gridH.ItemRenders[0] as LotteryNewItem;
        arr[2] = m_gridH.ItemRenders[1] as LotteryNewItem;
        arr[8] = m_gridH.ItemRenders[2] as LotteryNewItem;
        arr[7] = m_gridH.ItemRenders[3] as LotteryNewItem;
        arr[3] = m_gridV.ItemRenders[0] as LotteryNewItem;
        arr[4] = m_gridV.ItemRenders[1] as LotteryNewItem;
        arr[5] = m_gridV.ItemRenders[2] as LotteryNewItem;
        arr[6] = m_gridV.ItemRenders[3] as LotteryNewItem;
        arr[0] = m_gridV.ItemRenders[4] as LotteryNewItem;
        arr[11] = m_gridV.ItemRenders[5] as LotteryNewItem;
        arr[10] = m_gridV.ItemRenders[6] as LotteryNewItem;
        arr[9] = m_gridV.ItemRenders[7] as LotteryNewItem;
        return arr;
    }

    #endregion

    #region 王者抽奖

    /// <summary>
    /// Reads the won indices and gets the ring from getTurnItemList; it returns early when nothing
    /// has been won yet.
    /// </summary>
    void UpdateLotteryKingHasGet(toc_player_new_lottery data){
        int[] temp = data.king_lottery_get;
        kingItems = getTurnItemList();
        int maxA = temp.Length;
        if (maxA == 0)
            return;
        for (int i = 0; i < maxA; i++){
            for ( int j = 0; j < kingItems.Length; j++){
                if (temp[i] == j){                                //转到此物品对应的格子结束循环
                    kingItems[i].setHasGot(temp[i]);
                    break;
                }
            }
        }
    }

    LotteryNewItem[] kingItems;

    #endregion

    #region 面板公告

    /// <summary>
    /// Prepends newly received messages to the stored ones for that type, keeping newest first,
    /// then refreshes the lists without moving the current lucky page.
    /// </summary>
    private void addNoticeInfo(int type, string[] msgLuck, string[] msgNotice){
        if (null != msgLuck && msgLuck.Length > 0){
            if (!m_noticeLucky.ContainsKey(type)){
                m_noticeLucky.Add(type, msgLuck);
            }else{
                List<string> listMy = DataHelper.ToList<string>(m_noticeLucky[type]);
                listMy.InsertRange(0, DataHelper.ToList<string>(msgLuck));
                m_noticeLucky[type] = listMy.ToArray();
            }
        }
        if (null != msgNotice && msgNotice.Length > 0){
            if (!m_noticeNotice.ContainsKey(type)){
                m_noticeNotice.Add(type, msgNotice);
            }else{
                List<string> listMy = DataHelper.ToList<string>(m_noticeNotice[type]);
                listMy.InsertRange(0, DataHelper.ToList<string>(msgNotice));
                m_noticeNotice[type] = listMy.ToArray();
            }
        }
        updateNoticeMsg(false);
    }

    /// <summary>
    /// Replaces the stored lists for a type; each array is reversed in place so the last entry
    /// comes first, and a null or empty array stores an empty list. It then resets the lucky page
    /// to 1.
    /// </summary>
    private void updateNoticeInfo(int type, string[] msgLuck, string[] msgNotice){
        if (null != msgLuck)
            System.Array.Reverse(msgLuck);
        if (null != msgNotice)
            System.Array.Reverse(msgNotice);
        if (null != msgLuck && msgLuck.Length > 0){
            if (!m_noticeLucky.ContainsKey(type)){
                m_noticeLucky.Add(type, msgLuck);
            }else{
                m_noticeLucky[type] = msgLuck;
            }
        }else{
            m_noticeLucky[type] = new string[0];
        }
        if (null != msgNotice && msgNotice.Length > 0){
            if (!m_noticeNotice.ContainsKey(type)){
                m_noticeNotice.Add(type, msgNotice);
            }else{
                m_noticeNotice[type] = msgNotice;
            }
        }else{
            m_noticeNotice[type] = new string[0];
        }
        updateNoticeMsg(true);
    }

    /// <summary>
    /// Uses the selected tab's lottery type, so m_curBtnTabIndex must already be 0..3; the notice
    /// grid always shows the whole list and only the lucky list is paged.
    /// </summary>
    private void updateNoticeMsg(bool isReset){
        int lotteryType = LotteryType[m_curBtnTabIndex];
        showLuckyPageList(isReset ? 1 : m_curPage);
        if (m_noticeNotice.ContainsKey(lotteryType)){
            m_gridNotice.Data = m_noticeNotice[lotteryType];
        }else{
            m_gridNotice.Data = new object[0];
        }
    }

    //nPage>=1
    private void showLuckyPageList(int nPage)
    {
        if (nPage < 1)
        {
            nPage = 1;
        }
        int lotteryType = LotteryType[m_curBtnTabIndex];
        List<string> listMsg = null;
        if (m_noticeLucky.ContainsKey(lotteryType))
        {
            listMsg = DataHelper.ToList<string>(m_noticeLucky[lotteryType]);
        }
        else
        {
            listMsg = new List<string>();
        }
        // The float division makes the ceiling work; an integer division would give 2 pages for 14
        // messages.
        int PAGE_COUNT = (int)Math.Ceiling((double)(listMsg.Count / (float)PAGE_NUM));
        if (PAGE_COUNT == 0)
        {
            nPage = 1;
        }
        else if (nPage > PAGE_COUNT)
        {//最后一页
            nPage = PAGE_COUNT;
        }
        int nStartIndex = (nPage - 1) * PAGE_NUM;
        int nCount = PAGE_NUM;
        m_curPage = nPage;
        // With no messages the start index is not below the count, so the grid is emptied and
        // "1/1" shown.
        if (nStartIndex < listMsg.Count)
        {
            if ((nStartIndex + nCount) >= listMsg.Count)
            {
                nCount = listMsg.Count - nStartIndex;
            }
            string[] showArr = new string[nCount];
            listMsg.CopyTo(nStartIndex, showArr, 0, nCount);//截取
            m_gridLucky.Data = showArr;
            m_txtPage.text = m_curPage + "/" + PAGE_COUNT;
        }
        else
        {
            m_gridLucky.Data = new object[0];
            m_txtPage.text = "1/1";
        }
    }


    #endregion

    //type 抽奖类型
    //time 0 只请求信息 1 单抽 10 十连抽
    private void sendLotteryMsg(int type, int time = 0)
    {
        // Resets the temporary added-item record before each request, so the next PanelGetItem
        // lists only items added after this draw.
        ItemDataManager.ResetTempAddedRecord(ItemDataManager.UPDATE_REASON_NEWLOTTERY);
        NetLayer.Send(new tos_player_new_lottery { lottery_type = type, time = time });
        // An info-only request (time 0) also asks for the message lists.
        if (time == 0)
            NetLayer.Send(new tos_player_new_lottery_show { type = type });
    }

    #region 网络回调

    /// <summary>
    /// The server's type field is cast to int and used as the notice key, so it must match the
    /// LotteryType values.
    /// </summary>
    private void Toc_player_new_lottery_show(toc_player_new_lottery_show data)
    {
        updateNoticeInfo((int)data.type, data.lucky_list, data.recent_list);
    }

    /// <summary>
    /// Stores the new point total for the second or third tab and updates its "points/needed"
    /// label. After 0.5 s it opens PanelGetItem with one of the exchanged item.
    /// </summary>
    private void Toc_player_exchange_points(toc_player_exchange_points data)
    {
        TDLotteryExchange eLine = new TDLotteryExchange();
        if (data.op_code == 2)
        {
            // Writes into the cached reply, so m_protoData[1] (or [2] below) must be present, as
            // the exchange button checks already require.
            m_protoData[1].point = data.points;
            eLine = ConfigManager.GetConfig<ConfigLotteryExchange>().GetLine(2);
            if (eLine != null)
            {
                txt_pointExchange2.text = data.points + "/" + eLine.ExchangePoints + "Обмен";
            }
        }
        else if (data.op_code == 3)
        {
            m_protoData[2].point = data.points;
            eLine = ConfigManager.GetConfig<ConfigLotteryExchange>().GetLine(3);
            if (eLine != null)
            {
                txt_pointExchange3.text = data.points + "/" + eLine.ExchangePoints + "Обмен";
            }
        }
        // Any op_code other than 2 or 3 leaves eLine as a new empty object rather than null, so a
        // reward popup is still scheduled with its default ITEM.
        if (eLine != null)
        {
            List<CDItemData> temp = new List<CDItemData>();
            CDItemData itemData = new CDItemData(eLine.ITEM);
            itemData.sdata.item_cnt = 1;
            itemData.extend = eLine.ITEM;
            temp.Add(itemData);
            _timer = TimerManager.SetTimeOut(0.5f, () =>
            {
                ExtendFuncHelper.TrySetActive(item_img.gameObject, false);
                Action CallBackFuncOne = () => { };
                Action CallBackFuncTwo = () => { };
                object[] args = new object[]{
                    temp.ToArray(),
                    CallBackFuncOne,
                    CallBackFuncTwo,
                    m_curBtnTabIndex,
                    ItemDataManager.item_added_temp_record.value.ToArray(),
                    0
                };
                UIManager.PopPanel<PanelGetItem>(args, true, this);
                Singleton<EventModel>.Instance.TosGetLotteryRank();
                _timer = TimerManager.SetTimeOut(60, () => { });
            });
        }
    }

    /// <summary>
    /// Every reply first merges its messages and refreshes the discount labels, then goes to the
    /// slot whose LotteryType matches; a type matching no tab is dropped.
    /// </summary>
    private void Toc_player_new_lottery(toc_player_new_lottery data){
        addNoticeInfo(data.lottery_type, data.lucky_list, data.recent_list);
        InitUIByEvent(m_inEvent);
        if (data.lottery_type == LotteryType[0]){
            m_protoData[0] = data;
            m_btnCoinOne.transform.Find("TxtCost").GetComponent<Text>().text = "" + getTypeCostByTime(LotteryType[0], 1);
            m_btnCoinTen.transform.Find("TxtCost").GetComponent<Text>().text = "" + getTypeCostByTime(LotteryType[0], 10);
            // Buy counts are shown against a fixed "/99".
            m_dailyLimitText1.text = data.buy_cnt + "/99";
            // A nonzero time means a real draw, and the result is shown with the effect; time 0 is
            // an info reply and only updates labels.
            if (data.time != 0){
                OnUpdateLotteryResult(data, true);
            }
        }else if (data.lottery_type == LotteryType[1]){
            m_protoData[1] = data;
            var eLine = ConfigManager.GetConfig<ConfigLotteryExchange>().GetLine(2);
            if (eLine != null)
            {
                txt_pointExchange2.text = data.point + "/" + eLine.ExchangePoints + "Обмен";
                var itemInfo = ItemDataManager.GetItem(eLine.ITEM);
            }
            m_btnBlueOne.transform.Find("TxtCost").GetComponent<Text>().text = "" + getTypeCostByTime(LotteryType[1], 1);
            m_btnBlueTen.transform.Find("TxtCost").GetComponent<Text>().text = "" + getTypeCostByTime(LotteryType[1], 10);
            m_dailyLimitText2.text = data.buy_cnt + "/99";
            if (data.time != 0)
            {
                OnUpdateLotteryResult(data, true);
            }
        }else if (data.lottery_type == LotteryType[2]){
            m_protoData[2] = data;
            var eLine = ConfigManager.GetConfig<ConfigLotteryExchange>().GetLine(3);
            if (eLine != null)
            {
                txt_pointExchange3.text = data.point + "/" + eLine.ExchangePoints + "Обмен";
                var itemInfo = ItemDataManager.GetItem(eLine.ITEM);
            }
            m_btnPurpleOne.transform.Find("TxtCost").GetComponent<Text>().text = "" + getTypeCostByTime(LotteryType[2], 1);
            m_btnPurpleTen.transform.Find("TxtCost").GetComponent<Text>().text = "" + getTypeCostByTime(LotteryType[2], 10);
            m_dailyLimitText3.text = data.buy_cnt + "/99";
            if (data.time != 0){
                OnUpdateLotteryResult(data, true);
            }
        }else if (data.lottery_type == LotteryType[3]){
            m_protoData[3] = data;
            m_dailyLimitText4.text = data.buy_cnt + "/99";
            // The number of prizes already won is passed as the third cost argument, and the cost
            // label is updated only while that number is below 13.
            int hadGotNum = data.king_lottery_get.Length;
            if (hadGotNum < 13){
                m_btnDiamondOne.transform.Find("TxtCost").GetComponent<Text>().text = "" + getTypeCostByTime(LotteryType[3], 1, hadGotNum);
            }
            // A draw disables the button and starts the wheel; the reward is shown later by
            // turnEndDeal.
            if (data.time != 0){
                m_btnDiamondOne.enabled = false;
                showItemTurning();
            }
            // Handles the reply to the request that selectSprizeView made when the fourth tab
            // opened without data.
            if (m_isUdateKing){
                m_isUdateKing = false;
                updateHasGot();
            }
        }
    }

    #endregion

    /// <summary>
    /// Renderer for one prize cell: OnSetData shows a config line's icon, name, rarity colour and
    /// limit sign, and the wheel code uses the matching, highlight and won-marking methods.
    /// </summary>
    public class LotteryNewItem : ItemRender{
        Image m_iconBg;
        Image m_icon;
        Text m_text;
        GameObject m_sign;
        public ConfigNewLotteryLine m_cfg;
        GameObject m_hasgot;
        GameObject m_effectBg;
        ConfigItemLine m_iconItem;

        public override void Awake()
        {
            m_icon = transform.Find("Icon").GetComponent<Image>();
            m_iconBg = transform.Find("IconBg").GetComponent<Image>();
            m_text = transform.Find("Text").GetComponent<Text>();
            m_sign = transform.Find("Sign").gameObject;
            m_hasgot = transform.Find("HasGot").gameObject;
            ExtendFuncHelper.TrySetActive(m_hasgot, false);
            m_effectBg = transform.Find("EffectBg").gameObject;
            ExtendFuncHelper.TrySetActive(m_effectBg, false);

            // The tooltip gives nothing until an item is set; weapon items add their property
            // rows, and other items get an empty list.
            MiniTipsManager.get(m_icon.gameObject).miniTipsDataFunc = (go) =>
            {
                if (m_iconItem == null)
                {
                    return null;
                }
                MiniTipsData data = new MiniTipsData();
                data.name = m_iconItem.DispName;
                data.props = m_iconItem is ConfigItemWeaponLine ?
                                ItemDataManager.GetPropRenderInfos(m_iconItem as ConfigItemWeaponLine) : new object[0];
                return data;
            };
        }

        /// <summary>
        /// Config lines with 3 values must match ID, count and day, those with 2 values ID and
        /// count, and any other length never matches.
        /// </summary>
        public bool isFitItemId(int id, int count, float day){
            if (m_cfg == null){
                return false;
            }
            if (m_cfg.ItemId.Length == 3){
                if (m_cfg.ItemId[1] == count && m_cfg.ItemId[2] == day){
                    return m_cfg.ItemId[0] == id;
                }
            }
            else if (m_cfg.ItemId.Length == 2){
                if (m_cfg.ItemId[1] == count){
                    return m_cfg.ItemId[0] == id;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true when the cell holds the given config ID, and then switches its background
        /// to the first-grade sprite as the won mark.
        /// </summary>
        public bool setHasGot(int id){
            if (m_cfg == null){
                return false;
            }
            if (m_cfg.ID == id){
                ExtendFuncHelper.SetSprite(m_iconBg, ResourceManager.LoadSprite("LotteryNew", "lotteryNew_Item1"));
            }
            return m_cfg.ID == id;
        }

        public void setEffectBg(bool isShow){
            ExtendFuncHelper.TrySetActive(m_effectBg, isShow);
        }

        /// <summary>
        /// Clears the highlight and won overlay on every rebind; data that is not a config line
        /// leaves the rest of the cell as it was.
        /// </summary>
        protected override void OnSetData(object data){
            ExtendFuncHelper.TrySetActive(m_effectBg, false);
            ExtendFuncHelper.TrySetActive(m_hasgot, false);
            m_cfg = data as ConfigNewLotteryLine;
            if (m_cfg == null){
                return;
            }
            // IsLimit 2 and 1 pick different sign sprites, and any other value hides the sign.
            if (m_cfg.IsLimit == 2 || m_cfg.IsLimit == 1){
                ExtendFuncHelper.TrySetActive(m_sign, true);
                ExtendFuncHelper.SetSprite(m_sign.GetComponent<Image>(), ResourceManager.LoadSprite("LotteryNew", (m_cfg.IsLimit == 2) ? "lotteryNew_sprizeImg" : "lotteryNew_limitImg"));
                m_sign.GetComponent<Image>().SetNativeSize();
            }else{
                ExtendFuncHelper.TrySetActive(m_sign, false);
            }
            ConfigItemLine item = ItemDataManager.GetItem((int)m_cfg.ItemId[0]);
            if (item == null){
                return;
            }
            m_iconItem = item;
            ExtendFuncHelper.SetSprite(m_icon, ResourceManager.LoadIcon(item.Icon), item.SubType);
            m_icon.SetNativeSize();
            // With 3 values the third is a duration, so a value of 0 or more is formatted as days,
            // hours and minutes, and a negative one gets the fixed suffix. With 2 values the
            // second is a quantity: stackable types show it as "X5", equipment and roles get the
            // fixed suffix, and other types show it in days.
            if (m_cfg.ItemId.Length == 3){
                string day = "имен.";
                if (m_cfg.ItemId[2] >= 0){
                    ItemTime itime = ItemDataManager.FloatToDayHourMinute(m_cfg.ItemId[2]);
                    day = itime.ToString(true);
                }
                m_text.text = item.DispName + day;
            }else if (m_cfg.ItemId.Length == 2){
                ConfigItemLine item1 = ItemDataManager.GetItem((int)m_cfg.ItemId[0]);
                if (item1 == null){
                    return;
                }
                if (item1.Type == GameConst.ITEM_TYPE_ITEMS||item1.Type == GameConst.ITEM_TYPE_MONEY||item1.Type == GameConst.ITEM_TYPE_MATERIAL)
                    m_text.text = item.DispName + "X" + m_cfg.ItemId[1];
                else if (item1.Type == GameConst.ITEM_TYPE_EQUIP || item1.Type == GameConst.ITEM_TYPE_ROLE)
                    m_text.text = item.DispName + "(именн.)";
                else
                    m_text.text = item.DispName + "(" + m_cfg.ItemId[1] + " д.)";
            }else{
                m_text.text = item.DispName;
            }

            // HighGrade picks the text colour for 0, 1 and 2, and any other value keeps the
            // previous colour; the background sprite suffix is HighGrade + 1, so grade 2 loads
            // "lotteryNew_Item3".
            switch (m_cfg.HighGrade){
                case 0:
                    m_text.color = new Color(0.9372549f, 0.9372549f, 0.9372549f);
                    break;
                case 1:
                    m_text.color = new Color(0.6941176f, 0.9529412f, 1);
                    break;
                case 2:
                    m_text.color = new Color(1, 0.9764706f, 0.8588235f);
                    break;
            }
            ExtendFuncHelper.SetSprite(m_iconBg, ResourceManager.LoadSprite("LotteryNew", "lotteryNew_Item" + (m_cfg.HighGrade + 1)));
        }
    }

    /// <summary>
    /// Renderer for one message line in the lucky and notice grids; it sets the text from the
    /// string data.
    /// </summary>
    public class LotteryNewNoticeItem : ItemRender
    {
        public Text m_text;

        public override void Awake()
        {
            m_text = transform.GetComponent<Text>();
        }

        protected override void OnSetData(object data)
        {
            m_text.text = (data as string);
        }
    }
    //奖品预览image
    public Transform item_img;

    //转盘状态
    bool turning;
    bool turnSlow1;
    bool turnSlow2;
    LotteryNewItem[] turnItems;
    int turnClick;
    int turnCount;
    int turnIndex = -1;
    /// <summary>
    /// Frames per step; showItemTurning sets it to 3 before each spin.
    /// </summary>
    int turnSpace = 2;
}
