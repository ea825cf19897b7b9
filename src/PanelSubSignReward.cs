/*
 * Drives a monthly sign-in panel with two reward tracks: a daily track where each config row of
 * the current month is one day, and a cumulative track whose rewards unlock by the number of days
 * signed. Showing the panel sends a tos_player_signin_data request. The static Toc_ handlers
 * receive the server data and, when the shared m_instance is open, rebuild the three DataGrids
 * through UpdateSign and UpdateLeiji; they also refresh bubble flags and voucher counters when the
 * panel is closed. Config IDs encode month*100+day, so ID 312 is day 12 of March. Claim clicks
 * send tos_player_sign_in with type 1 for a daily sign and type 4 for a cumulative reward.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;
using System.Linq;

public class PanelSubSignReward : BasePanel
{
    /// <summary>
    /// Stores itself in the static m_instance so the static network handlers can reach this panel;
    /// constructing another panel replaces the reference. The prefab and the Activity atlas are
    /// registered for preloading.
    /// </summary>
    public PanelSubSignReward()
    {
        m_instance = this;
        SetPanelPrefabPath("UI/Activity/PanelSubSignReward");

        AddPreLoadRes("UI/Activity/PanelSubSignReward", EResType.UI);
        AddPreLoadRes("Atlas/Activity", EResType.Atlas);
    }

    /// <summary>
    /// Shared with the static Toc_ handlers, which touch the panel only when this is non-null and
    /// IsOpen() returns true.
    /// </summary>
    private static PanelSubSignReward m_instance;

    private DataGrid m_dataGridItem;
    private DataGrid m_dataGridDay;
    private DataGrid m_dataGridLeiji;

    private Image m_leijiBg;//累积签到的期数背景
    private Text m_leijiTip;//累计的文字
    private Image m_leijiDay1;//第一位
    private Image m_leijiDay2;//第二位
    /// <summary>
    /// One entry per cumulative config row of the current month. It is built once in InitLeiji and
    /// reused, and UpdateLeiji changes the state of these same objects: 0 means not reached, 1
    /// means reached but unclaimed, and 2 means claimed.
    /// </summary>
    private List<LeijiData> leijidatas;
    /// <summary>
    /// signday is the monthly signed count and leijiday the cumulative count from the last server
    /// message; Toc_player_sign_in reuses signday when a reply carries only cumulative data.
    /// </summary>
    public int signday, leijiday;

    public bool leijicanGet;

    /// <summary>
    /// Day thresholds (ID % 100) of cumulative rewards the server reports as claimed; may be null.
    /// </summary>
    public int[] days;
    /// <summary>
    /// Widgets must be found before InitLeiji runs, because InitLeiji writes to m_leijiBg,
    /// m_leijiTip and m_dataGridLeiji. Each grid uses the named child as its item template and
    /// renders it with the given ItemRender type.
    /// </summary>
    public override void Init()
    {
        m_dataGridItem = m_tran.Find("frame/itemlist/content").gameObject.AddComponent<DataGrid>();
        m_dataGridItem.SetItemRender(m_tran.Find("frame/itemlist/content/item").gameObject, typeof(ItemSignRewardRender));
        m_dataGridItem.autoSelectFirst = false;
        m_dataGridItem.useClickEvent = false;
        m_dataGridItem.useLoopItems = true;

        m_dataGridDay = m_tran.Find("frame/datelist/content").gameObject.AddComponent<DataGrid>();
        m_dataGridDay.SetItemRender(m_tran.Find("frame/datelist/content/dateitem").gameObject, typeof(ItemSignRewardDateRender));
        m_dataGridDay.autoSelectFirst = false;
        m_dataGridDay.useClickEvent = false;

        m_dataGridLeiji = m_tran.Find("frame/LeijiGrid/content").gameObject.AddComponent<DataGrid>();
        m_dataGridLeiji.SetItemRender(m_tran.Find("frame/LeijiGrid/content/ItemLeiji").gameObject, typeof(ItemLeijiReward));
        m_dataGridLeiji.autoSelectFirst = false;
        m_dataGridLeiji.useClickEvent = false;

        m_leijiBg = m_tran.Find("frame/leijibg").GetComponent<Image>();
        m_leijiTip = m_tran.Find("frame/leijibg/leijiTip").GetComponent<Text>();
        m_leijiDay1 = m_tran.Find("frame/numGrid/content/num1/num1").GetComponent<Image>();
        m_leijiDay2 = m_tran.Find("frame/numGrid/content/num2/num2").GetComponent<Image>();

        InitLeiji();
        leijicanGet = false;
    }

    public override void InitEvent()
    {
        // ItemLeijiReward also registers its own click handler, which sends a type 4 request with
        // flag set to the cell's day threshold.
        m_dataGridLeiji.onItemSelected += new DataGrid.OnDataGridItemSelect(this.GetLeijiReward);
    }

    /// <summary>
    /// Sends a type 4 claim only for an entry in state 1. Other states, and data that is not a
    /// LeijiData, are ignored.
    /// </summary>
    private void GetLeijiReward(object renderData)
    {
        LeijiData data = renderData as LeijiData;
        if (data == null)
            return;

        if (data.state == 1)//未领取
        {
            //发送领取奖
            tos_player_sign_in sign = new tos_player_sign_in();
            sign.type = 4;
            NetLayer.Send(sign);

        }
    }

    public override void OnShow()
    {
        // Only requests data. The grids are filled when the reply reaches Toc_player_signin_data.
        NetLayer.Send(new tos_player_signin_data());
    }

    //累计签到
    public void InitLeiji()
    {
        //获得当前的月份
        int nowMouth = TimeUtil.GetNowTime().Month;
        // Keeps the rows whose ID / 100 equals the current month, in config array order. In March,
        // ID 307 is kept as day 7 and ID 407 is skipped.
        ConfigCumulateSignInNewLine[] nowCfglist = ConfigManager.GetConfig<ConfigCumulateSignInNew>().m_dataArr;

        leijidatas = new List<LeijiData>();
        for (int i = 0; i < nowCfglist.Length; i++)
        {
            //当前月份
            if (nowCfglist[i].ID / 100 == nowMouth)
            {
                //放入数据
                LeijiData nowconfig = new LeijiData();
                nowconfig.data = nowCfglist[i];
                nowconfig.state = 0;
                leijidatas.Add(nowconfig);
            }
        }

        //试用第一个配置
        ExtendFuncHelper.SetSprite(this.m_leijiBg, ResourceManager.LoadSprite("Activity", leijidatas[0].data.Icon));
        // The background sprite above and this tip both come from leijidatas[0], so each month
        // needs at least one cumulative config row.
        this.m_leijiTip.text = leijidatas[0].data.Tip;

        // Every entry starts in state 0 until UpdateLeiji applies server data.
        this.m_dataGridLeiji.Data = leijidatas.ToArray();
    }

    //设置当前天数
    public void setLeijiDay(int day)
    {
        // Draws the number as digit sprites named after each digit. For 7 it shows sprite "7" and
        // hides the second image; for 27 it shows "2" and then "7". day / 10 is a single digit
        // only while day is below 100.
        if (day < 10)
        {
            ExtendFuncHelper.SetSprite(this.m_leijiDay1, ResourceManager.LoadSprite("Activity", day.ToString()));
            ExtendFuncHelper.TrySetActive(m_leijiDay2.gameObject, false);
        }
        else
        {
            //设置第一位
            ExtendFuncHelper.SetSprite(this.m_leijiDay1, ResourceManager.LoadSprite("Activity", (day / 10).ToString()));
            //设置第二位
            ExtendFuncHelper.TrySetActive(m_leijiDay2.gameObject, true);
            ExtendFuncHelper.SetSprite(this.m_leijiDay2, ResourceManager.LoadSprite("Activity", (day % 10).ToString()));
        }
        // Both images are resized to their new sprites, including the second one when it is
        // hidden.
        m_leijiDay1.SetNativeSize();
        m_leijiDay2.SetNativeSize();
    }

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
    /// <summary>
    /// Render data shared by the daily reward grid and the date grid. m_isFake marks padding
    /// entries that UpdateSign adds only to the date grid.
    /// </summary>
    public class ItemSignRewardInfo
    {
        public ConfigMonthlySignInLine m_config;
        public SignState m_state;
        public bool m_isFake;
    }
    /// <summary>
    /// UpdateSign gives CanSigned to at most one entry, the one directly after the signed days.
    /// </summary>
    public enum SignState
    {
        CannotSigned,
        CanSigned,
        Signed,
    }

    /// <summary>
    /// Renders one day of the monthly reward list. A weapon reward gets one large icon; any other
    /// reward gets up to two item slots. The claim button's look follows SignState.
    /// </summary>
    private class ItemSignRewardRender : ItemRender
    {
        private ItemSignRewardInfo m_data;
        private int m_signId;
        private int m_day;

        private Image m_imgWeaponIcon;
        private Text m_txtInfo;
        private GameObject m_unsigned;

        private Image m_vipMore;
        private GameObject m_goVipMore;

        private GameObject m_goSigned;

        private GameObject m_goItem1;
        private Image m_quality1;
        private Image m_imgItem1;
        private Text m_txtItem1Count;

        private GameObject m_goItem2;
        private Image m_quality2;
        private Image m_imgItem2;
        private Text m_txtItem2Count;

        private Text m_signnum;
        private GameObject m_get;
        private Text m_getText;
        private Image m_btnImage;//领取的按钮图片

        private bool m_had;
        /// <summary>
        /// Configs of the first and second reward items. The tooltip delegates set in Awake read
        /// them when a tooltip opens, and the delegates return null while the configs are unset.
        /// </summary>
        private ConfigItemLine m_itemCfg1 = null;
        private ConfigItemLine m_itemCfg2 = null;

        /// <summary>
        /// Signed shows the signed stamp and hides the unsigned marker and the claim button;
        /// unsigned does the reverse.
        /// </summary>
        private void SetSigned(bool value)
        {
            ExtendFuncHelper.TrySetActive(m_unsigned, !value);
            ExtendFuncHelper.TrySetActive(m_goSigned, value);
            ExtendFuncHelper.TrySetActive(m_get, !value);


        }

        /// <summary>
        /// Resolves child widgets by path, hooks the button to OnSign and installs the tooltip
        /// callbacks. The callbacks read the configs at display time, so they follow whatever data
        /// was set last.
        /// </summary>
        public override void Awake()
        {
            m_had = true;
            Transform t = transform;

            m_imgWeaponIcon = t.Find("icon").GetComponent<Image>();

            m_goItem1 = t.Find("rewardlist/item1").gameObject;
            m_imgItem1 = t.Find("rewardlist/item1/icon").GetComponent<Image>();
            m_quality1 = m_goItem1.GetComponent<Image>();
            m_txtItem1Count = t.Find("rewardlist/item1/Text").GetComponent<Text>();

            m_goItem2 = t.Find("rewardlist/item2").gameObject;
            m_quality2 = m_goItem2.GetComponent<Image>();
            m_imgItem2 = t.Find("rewardlist/item2/icon").GetComponent<Image>();
            m_txtItem2Count = t.Find("rewardlist/item2/Text").GetComponent<Text>();


            m_txtInfo = t.Find("Text").GetComponent<Text>();

            m_unsigned = t.Find("unsign").gameObject;
            m_goVipMore = t.Find("vip").gameObject;
            m_vipMore = m_goVipMore.GetComponent<Image>();
            m_goSigned = t.Find("signed").gameObject;
            m_signnum = t.Find("redbar/signdate").GetComponent<Text>();

            m_get = t.Find("Button").gameObject;
            m_getText = t.Find("Button/Text").GetComponent<Text>();
            m_btnImage = m_get.GetComponent<Image>();//领取按钮的图片
            UGUIClickHandler.Get(m_get).onPointerClick += OnSign;

            ExtendFuncHelper.TrySetActive(m_goSigned, false);

            // The weapon icon and slot one both show m_itemCfg1, because a weapon reward uses the
            // icon in place of slot one.
            MiniTipsManager.Get(m_imgWeaponIcon.gameObject).miniTipsDataFunc = delegate (GameObject go)
            {
                if (m_itemCfg1 == null)
                {
                    return null;
                }

                return new MiniTipsData()
                {
                    name = m_itemCfg1.DispName,
                    dec = m_itemCfg1.Desc
                };
            };
            MiniTipsManager.Get(m_goItem1).miniTipsDataFunc = delegate (GameObject go)
            {
                if (m_itemCfg1 == null)
                {
                    return null;
                }

                return new MiniTipsData()
                {
                    name = m_itemCfg1.DispName,
                    dec = m_itemCfg1.Desc
                };
            };
            MiniTipsManager.Get(m_goItem2).miniTipsDataFunc = delegate (GameObject go)
            {
                if (m_itemCfg2 == null)
                {
                    return null;
                }

                return new MiniTipsData()
                {
                    name = m_itemCfg2.DispName,
                    dec = m_itemCfg2.Desc
                };
            };
        }

        protected override void OnSetData(object data)
        {
            // Data of any other type is ignored, and the cell keeps its previous contents.
            m_data = data as ItemSignRewardInfo;

            if (m_data == null)
            {
                return;
            }

            // For CanSigned the button gets the yellow sprite and a label, and for CannotSigned
            // the notComplete sprite and no label. For Signed, SetSigned hides the button.
            if (m_data.m_state == SignState.Signed)
            {
                SetSigned(true);
            }
            else if (m_data.m_state == SignState.CanSigned)
            {
                ExtendFuncHelper.SetSprite(m_btnImage, ResourceManager.LoadSprite("Common", "YellowBtn_upSkin"));
                m_getText.text = "Взять";
                SetSigned(false);
            }
            else
            {
                ExtendFuncHelper.SetSprite(m_btnImage, ResourceManager.LoadSprite("Activity", "notComplete"));
                m_getText.text = "";
                SetSigned(false);
            }
            // The day is the last two digits of the config ID: 315 gives 15. It feeds the day
            // label at the end of this method.
            m_signId = m_data.m_config.ID;
            m_day = m_signId % 100;

            ConfigMonthlySignInLine line = m_data.m_config;
          
            // Only the first reward item decides the layout. If its config is missing, the method
            // stops here, and the label, icons, VIP stamp and day text keep their earlier values.
            ItemInfo[] itemInfos = ConfigManager.GetConfig<ConfigReward>().GetLine(line.Reward).ItemList;
            ConfigItemLine itemCfg = ItemDataManager.GetItem(itemInfos[0].ID);
            if (null == itemCfg)
            {
                return;
            }
            m_itemCfg1 = itemCfg;

            m_txtInfo.text = itemCfg.DispName;
            // Weapons get the single large icon with both slots hidden. m_had records whether the
            // depot already holds that item.
            if (itemCfg is ConfigItemWeaponLine)
            {
                m_txtInfo.rectTransform.anchoredPosition = new Vector2(-128, -4);
                m_txtInfo.rectTransform.sizeDelta = new Vector2(99, 62f);

                ExtendFuncHelper.TrySetActive(m_imgWeaponIcon.gameObject, true);
                ExtendFuncHelper.TrySetActive(m_goItem1, false);
                ExtendFuncHelper.TrySetActive(m_goItem2, false);

                ExtendFuncHelper.SetSprite(m_imgWeaponIcon, ResourceManager.LoadIcon(itemInfos[0].ID), itemCfg.SubType);
                m_imgWeaponIcon.SetNativeSize();


                m_had = ItemDataManager.GetDepotItem(itemCfg.ID) != null;
            }
            else
            {
                // A non-weapon reward shows item 0 in slot one, with a quality frame chosen by
                // rarity, and item 1 in slot two if there is one. Item 1's config may be null;
                // then an empty subtype and rarity 0 are used.
                m_txtInfo.rectTransform.anchoredPosition = new Vector2(-128, -4);
                m_txtInfo.rectTransform.sizeDelta = new Vector2(86, 62f);

                ExtendFuncHelper.TrySetActive(m_imgWeaponIcon.gameObject, false);

                int rareLV = 0;
                if (itemInfos.Length > 0)
                {
                    rareLV = m_itemCfg1.RareType;

                    ExtendFuncHelper.TrySetActive(m_goItem1, true);

                    ExtendFuncHelper.SetSprite(m_imgItem1, ResourceManager.LoadIcon(itemInfos[0].ID), itemCfg.SubType);
                    m_imgItem1.SetNativeSize();
                    m_txtItem1Count.text = "x" + itemInfos[0].cnt;
                    ExtendFuncHelper.SetSprite(m_quality1, ResourceManager.LoadSprite("Common", "itembg_" + ColorUtil.GetRareColorName(rareLV)));
                }
                else
                {
                    ExtendFuncHelper.TrySetActive(m_goItem1, false);
                }
                if (itemInfos.Length > 1)
                {
                    itemCfg = ItemDataManager.GetItem(itemInfos[1].ID);
                    m_itemCfg2 = itemCfg;

                    ExtendFuncHelper.TrySetActive(m_goItem2, true);
                    ExtendFuncHelper.SetSprite(m_imgItem2, ResourceManager.LoadIcon(itemInfos[1].ID), itemCfg != null ? itemCfg.SubType : "");
                    m_imgItem2.SetNativeSize();
                    m_txtItem2Count.text = "x" + itemInfos[1].cnt;
                    rareLV = itemCfg != null ? itemCfg.RareType : 0;
                    ExtendFuncHelper.SetSprite(m_quality2, ResourceManager.LoadSprite("Common", "itembg_" + ColorUtil.GetRareColorName(rareLV)));
                }
                else
                {
                    ExtendFuncHelper.TrySetActive(m_goItem2, false);
                }
            }


            // The unsigned marker stays visible for every state except Signed.
            ExtendFuncHelper.TrySetActive(m_unsigned, m_data.m_state != SignState.Signed);


            // The VIP stamp is shown only when its icon loads. A null sprite leaves m_goVipMore in
            // whatever state it already had.
            Sprite vipStampSprite = ResourceManager.LoadIcon(line.VipDoubleIcon);
            if (vipStampSprite != null)
            {
                ExtendFuncHelper.SetSprite(m_vipMore, vipStampSprite);
                m_vipMore.SetNativeSize();
                ExtendFuncHelper.TrySetActive(m_goVipMore, true);
            }


            m_signnum.text = " " + m_day + "д.";
        }

        /// <summary>
        /// Sends a type 1 request only for the CanSigned entry. The state does not change locally;
        /// the reply in Toc_player_sign_in rebuilds the grids.
        /// </summary>
        private void OnSign(GameObject target, PointerEventData eventData)
        {
            if (m_data != null)
            {
                if (m_data.m_state == SignState.CanSigned)
                {
                    tos_player_sign_in sign = new tos_player_sign_in();
                    sign.type = 1;
                    NetLayer.Send(sign);
                }
            }
        }
    }

    /// <summary>
    /// Calendar cell showing a two-digit day, a stamp on Signed days and grey text on padding
    /// entries. The original text color is saved in Awake so that a cell reused for a real day can
    /// restore it.
    /// </summary>
    private class ItemSignRewardDateRender : ItemRender
    {
        private Image m_signed;
        private Text m_txtDay;
        private Color m_oldTextColor;
        private ItemSignRewardInfo m_data;
        public override void Awake()
        {
            Transform t = transform;

            m_signed = t.Find("signed").GetComponent<Image>();
            m_txtDay = t.Find("Text").GetComponent<Text>();
            m_oldTextColor = m_txtDay.color;
        }
        protected override void OnSetData(object data)
        {
            m_data = data as ItemSignRewardInfo;
            if (m_data == null)
            {
                return;
            }
            // Padding entries have IDs 1, 2 and so on, so they show 01, 02; real entries show ID %
            // 100, so 305 shows 05.
            int day = m_data.m_config.ID % 100;
            m_txtDay.text = day.ToString("00");
            ExtendFuncHelper.TrySetActive(m_signed.gameObject, m_data.m_state == SignState.Signed);
            if (m_data.m_isFake)
            {
                m_txtDay.color = new Color32(139, 139, 139, 255);
            }
            else
            {
                m_txtDay.color = m_oldTextColor;
            }
        }
    }

    //连续签到
    private class ItemLeijiReward : ItemRender
    {
        /// <summary>
        /// Cumulative reward cell. state is a copy of LeijiData.state, and days holds the day
        /// threshold (ID % 100) that is sent as flag when the reward is claimed.
        /// </summary>
        private Image item;
        private Text day;
        private GameObject arrow;
        private ConfigRewardLine cfg;
        private GameObject get;

        private int state;
        private UIEffect m_hasReward;
        private GameObject m_effect;

        private int days;
        public override void Awake()
        {
            item = this.transform.Find("item").GetComponent<Image>();
            day = this.transform.Find("Text").GetComponent<Text>();
            arrow = this.transform.Find("Image").gameObject;
            get = this.transform.Find("get").gameObject;
            m_effect = this.transform.Find("effect").gameObject;

            //设置
            string desc = "";
            // Builds the tooltip text each time it is requested, one "name X count" line per
            // reward item; two items give two lines joined by "\n". Every reward item ID must
            // resolve to an item config.
            MiniTipsManager.Get(this.item.gameObject).miniTipsDataFunc = delegate (GameObject go)
            {
                if (cfg == null) return null;
                desc = "";
                desc += ItemDataManager.GetItem(cfg.ItemList[0].ID).DispName + "X" + cfg.ItemList[0].cnt;
                for (int i = 1; i < cfg.ItemList.Length; i++)
                {
                    desc += "\n";
                    desc += ItemDataManager.GetItem(cfg.ItemList[i].ID).DispName + "X" + cfg.ItemList[i].cnt;
                }
                return new MiniTipsData()
                {
                    name = "Всего наград",
                    dec = desc
                };
            };
            UGUIClickHandler.Get(this.gameObject).onPointerClick += this.getReward;
        }

        /// <summary>
        /// Claims only in state 1. The reply handler turns flag back into a config ID in
        /// ShowLeijiItem.
        /// </summary>
        private void getReward(GameObject target, PointerEventData eventData)
        {
            //领取
            if (state == 1)
            {
                tos_player_sign_in sign = new tos_player_sign_in();
                sign.type = 4;
                sign.flag = days;
                NetLayer.Send(sign);
            }
        }

        protected override void OnSetData(object data)
        {
            // The cast result is not checked, so data must be a LeijiData.
            LeijiData nowdata = data as LeijiData;
            days = nowdata.data.ID % 100;
            this.day.text = (nowdata.data.ID % 100) + "д.";
            this.cfg = ConfigManager.GetConfig<ConfigReward>().GetLine(nowdata.data.Reward);
            this.state = nowdata.state;
            // The claimed marker is hidden first and shown again only for state 2.
            ExtendFuncHelper.TrySetActive(get, false);
            //已经领取
            if (state == 2)
            {
                ExtendFuncHelper.TrySetActive(get, true);
            }

            if (state == 1)//可以领取
            {
                ExtendFuncHelper.TrySetActive(m_effect, true);
                // The glow effect is created only while m_hasReward is null.
                if (m_hasReward == null)
                {
                    m_hasReward = UIEffect.ShowEffectBefore(m_effect.transform, "UI_qiandao_lingjiang", new Vector3(-5f, 5f));
                }
            }
            else
            {
                // For any other state the effect object is hidden, and an existing effect is
                // destroyed.
                ExtendFuncHelper.TrySetActive(m_effect, false);
                if (m_hasReward != null)
                {
                    m_hasReward.Destroy();
                }
            }

        }

    }
    /// <summary>
    /// Pairs a cumulative config row with its display state (0, 1 or 2, as described at
    /// leijidatas).
    /// </summary>
    public class LeijiData
    {
        public ConfigCumulateSignInNewLine data;
        public int state;
    }
    /// <summary>
    /// Returns true if the item grid's Data is a List&lt;ItemSignRewardInfo&gt; that holds a
    /// CanSigned entry, and false otherwise.
    /// </summary>
    public bool CheckSign()
    {
        if (m_dataGridItem != null)
        {
            List<ItemSignRewardInfo> datas = (object)m_dataGridItem.Data as List<ItemSignRewardInfo>;
            if (datas != null)
            {
                for (int i = 0; i < datas.Count; i++)
                {
                    if (datas[i].m_state == SignState.CanSigned)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Rebuilds both monthly grids from server data, then redraws the cumulative grid. Entries are
    /// the current month's rows in config order. The first signined_times entries are Signed, and
    /// the next one is CanSigned unless the last sign-in was today.
    /// </summary>
    private void UpdateSign(p_signin_data_toc data, bool showGained = false)
    {
        p_signin_data_toc val = data;
        List<ItemSignRewardInfo> signDataList = new List<ItemSignRewardInfo>();
        DateTime now = TimeUtil.GetNowTime();

        //签到显示
        setLeijiDay(val.signined_times);
        signday = val.signined_times;
        ConfigMonthlySignIn configMonthlySignIn = ConfigManager.GetConfig<ConfigMonthlySignIn>();
        for (int i = 0; i < configMonthlySignIn.m_dataArr.Length; i++)
        {
            ConfigMonthlySignInLine line = configMonthlySignIn.m_dataArr[i];
            if (line.ID / 100 == now.Month)
            {
                ItemSignRewardInfo renderData = new ItemSignRewardInfo();
                renderData.m_config = line;
                signDataList.Add(renderData);
            }
        }

        // The list index, not the day inside the ID, decides Signed, so the month's rows must be
        // in day order.
        for (int i = 0; i < signDataList.Count; i++)
        {
            if (i < val.signined_times)
            {
                signDataList[i].m_state = SignState.Signed;
            }
        }

        DateTime lastSignInTime = TimeUtil.GetTime(val.last_sginin_time);
        // Dates are compared, not times, so a sign-in at any hour today blocks another one until
        // the date changes.
        bool isSameDay = now.Date == lastSignInTime.Date;

        // With 30 rows, signined_times 3 and a last sign-in yesterday, indices 0 to 2 are Signed,
        // index 3 is CanSigned and the rest are CannotSigned.
        if (!isSameDay)
        {
            if (val.signined_times < signDataList.Count)
            {
                signDataList[val.signined_times].m_state = SignState.CanSigned;
            }
        }

        // The sign bubble is on while today has not been signed.
        BubbleManager.SetBubble("WelfareSignReward", !isSameDay);

        // ToArray copies the list here, so the reward grid gets only real days; the padding added
        // below reaches the date grid alone.
        m_dataGridItem.Data = signDataList.ToArray();

        int idx = 1;

        // Pads the list to 33 cells with entries whose IDs count up from 1. A 31-day month gets
        // two entries, with IDs 1 and 2.
        while (signDataList.Count < 33)
        {
            signDataList.Add(new ItemSignRewardInfo()
            {
                m_isFake = true,
                m_state = SignState.CannotSigned,
                m_config = new ConfigMonthlySignInLine()
                {
                    ID = idx
                }
            });
            idx++;
        }

        m_dataGridDay.Data = signDataList.ToArray();

        // Passes the index of the first unsigned day.
        m_dataGridItem.ShowItemOnTop(val.signined_times);

        // Runs only for a fresh sign-in reply. The day is signined_times, which already includes
        // today, so March with 4 signed days reads ID 304. The popup is skipped if any reward item
        // is equipment other than bullets.
        if (showGained)
        {
            ConfigMonthlySignInLine line = ConfigManager.GetConfig<ConfigMonthlySignIn>().GetLine(now.Month * 100 + data.signined_times);
            ItemInfo[] itemInfos = ConfigManager.GetConfig<ConfigReward>().GetLine(line.Reward).ItemList;
            bool isEquip = false;
            for (int i = 0; i < itemInfos.Length; i++)
            {
                ConfigItemLine itemCfg = ItemDataManager.GetItem(itemInfos[i].ID);
                if (itemCfg.Type == "EQUIP" && itemCfg.SubType != "BULLET")
                {
                    isEquip = true;
                }
            }
            if (!isEquip)
            {
                PanelRewardItemTipsWithEffect.DoShow(itemInfos, false);
            }
        }

        // Uses the cumulative values stored on m_instance from earlier messages.
        // Toc_player_signin_data calls UpdateLeiji again after it stores fresh ones.
        UpdateLeiji(data.signined_times, m_instance.leijiday, m_instance.days);
    }


    /// <summary>
    /// 更新累计签到页面
    /// </summary>
    /// <param name="day">月签到天数</param>
    /// <param name="leijiTimes">连续签到天数</param>
    /// <param name="days">领取状态(用天数)</param>
    private void UpdateLeiji(int day, int leijiTimes, int[] days)
    {
        // An entry becomes claimable when its threshold is at or below day, and claimed when its
        // threshold is in days; claimed wins. Example: day 12, thresholds 7, 14, 21 and days [7]
        // give 7 → 2, while 14 and 21 keep their previous state. States are only raised here.
        leijicanGet = false;
        //更新领取的状态表现
        BubbleManager.SetBubble("WelfareLeijiReward", false);
        List<int> rewarded = new List<int>();

        if (days != null)
        {
            rewarded = new List<int>(days);
        }
      
        for (int i = 0; i < leijidatas.Count; i++)
        {
            //设置可以领取的状态
            if (leijidatas[i].data.ID % 100 <= day)
            {
                leijidatas[i].state = 1;
            }
            //设置已经领取的状态
            if (days != null && rewarded.Contains(leijidatas[i].data.ID % 100))
            {
                leijidatas[i].state = 2;
            }
        }

        m_dataGridLeiji.Data = leijidatas.ToArray();

        //连续签到的按钮气泡提示设置
        for (int i = 0; i < leijidatas.Count; i++)
        {
            // The bubble was cleared above and comes back on if any entry is still claimable after
            // the update.
            if (leijidatas[i].state == 1)
            {
                BubbleManager.SetBubble("WelfareLeijiReward", true);
            }
        }
    }
    /// <summary>
    /// 是否有连续签到的奖励可以领取
    /// </summary>
    /// <param name="data"></param>
    /// <param name="days">已领取的天数</param>
    /// <param name="day">当月签到天数</param>
    /// <returns></returns>
    private static bool CheckLeiji(p_signin_data_toc data, int[] days, int day)
    {
        //获得当前的月份
        int nowMouth = TimeUtil.GetNowTime().Month;
        // Repeats the month filter and state rules of InitLeiji and UpdateLeiji on a local list.
        // This sets the cumulative bubble even when the panel is closed and leaves the panel's own
        // list untouched.
        ConfigCumulateSignInNewLine[] nowCfglist = ConfigManager.GetConfig<ConfigCumulateSignInNew>().m_dataArr;

        List<LeijiData> leijidatas = new List<LeijiData>();
        for (int i = 0; i < nowCfglist.Length; i++)
        {
            //当前月份
            if (nowCfglist[i].ID / 100 == nowMouth)
            {
                //放入数据
                LeijiData nowconfig = new LeijiData();
                nowconfig.data = nowCfglist[i];
                nowconfig.state = 0;
                leijidatas.Add(nowconfig);
            }
        }

        bool cangetReward = false;
        //更新领取的状态表现
        BubbleManager.SetBubble("WelfareLeijiReward", false);
        //已领取的累计签到天数
        List<int> rewarded = new List<int>();
        if (days != null)
        {
            rewarded = new List<int>(days);
        }
        for (int i = 0; i < leijidatas.Count; i++)
        {
            if (leijidatas[i].data.ID % 100 <= day)
            {
                leijidatas[i].state = 1;
            }
            if (days != null && rewarded.Contains(leijidatas[i].data.ID % 100))
            {
                leijidatas[i].state = 2;
            }
        }
        for (int i = 0; i < leijidatas.Count; i++)
        {
            if (leijidatas[i].state == 1)
            {
                BubbleManager.SetBubble("WelfareLeijiReward", true);
            }
        }
        return cangetReward;
    }



    /// <summary>
    /// Sets the sign bubble and recomputes the voucher counters from one day's reward. If today is
    /// already signed, that day is today's; otherwise it is the next day to sign. Example: with 5
    /// days signed, a sign-in today uses row month*100+5, and no sign-in today uses row
    /// month*100+6.
    /// </summary>
    private static void UpdateBubble(p_signin_data_toc data)
    {
        p_signin_data_toc val = data;
        DateTime now = TimeUtil.GetNowTime();

        DateTime lastSignInTime = TimeUtil.GetTime(val.last_sginin_time);
        //是当月并且今日签到
        bool isSameDay = now.Date == lastSignInTime.Date;

        BubbleManager.SetBubble("WelfareSignReward", !isSameDay);
        //礼金券显示

        WelfareDataManger.signVoucherGet = 0;
        WelfareDataManger.signVoucher = 0;
        // Both counters were zeroed just above, so with no matching row or reward they stay 0.
        ConfigMonthlySignIn configMonthlySignIn = ConfigManager.GetConfig<ConfigMonthlySignIn>();
        ConfigMonthlySignInLine line = null;
        for (int i = 0; i < configMonthlySignIn.m_dataArr.Length; i++)
        {
            ConfigMonthlySignInLine nowline = configMonthlySignIn.m_dataArr[i];
            if (nowline.ID / 100 == now.Month)
            {
                //如果是当月当天
                if (isSameDay)
                {
                    //当前的签到天数
                    if (nowline.ID % 100 == data.signined_times)
                    {
                        line = nowline;
                    }
                }
                else
                {
                    if (nowline.ID % 100 == data.signined_times + 1)
                    {
                        line = nowline;
                    }
                }
            }
        }
        if (line != null)
        {
            //获取月签到
            ConfigRewardLine goodsline = ConfigManager.GetConfig<ConfigReward>().GetLine(line.Reward);
            if (goodsline != null)
            {
                for (int i = 0; i < goodsline.ItemList.Length; i++)
                {
                    //礼金券也叫签到券
                    if (goodsline.ItemList[i].ID == 5052)
                    {
                        // The count goes to signVoucher either way, and also to signVoucherGet
                        // when today is already signed.
                        WelfareDataManger.signVoucher += goodsline.ItemList[i].cnt;
                        if (isSameDay)
                        {
                            WelfareDataManger.signVoucherGet += goodsline.ItemList[i].cnt;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Handles the full sign-in data reply. The grids update only while the panel is open, but the
    /// bubbles and voucher counters update every time. UpdateSign runs before the cumulative fields
    /// are stored, so the UpdateLeiji call at the end redraws with the new values.
    /// </summary>
    private static void Toc_player_signin_data(toc_player_signin_data data)
    {
        if (m_instance != null && m_instance.IsOpen())
        {
            m_instance.UpdateSign(data.monthly_signin);
            m_instance.signday = data.monthly_signin.signined_times;
            m_instance.leijiday = data.cumulate_signin_new.signined_times;
            m_instance.days = data.cumulate_signin_new.rewarded;
            m_instance.UpdateLeiji(data.monthly_signin.signined_times, data.cumulate_signin_new.signined_times, m_instance.days);
        }

        UpdateBubble(data.monthly_signin);
        CheckLeiji(data.cumulate_signin_new, data.cumulate_signin_new.rewarded, data.monthly_signin.signined_times);
    }

    /// <summary>
    /// Type 4 (cumulative claim) updates the cumulative grid and shows the reward if the panel is
    /// open. Type 1 (daily sign) rebuilds the monthly grids with the reward popup and refreshes the
    /// bubble and vouchers. Any other type stops at the return below.
    /// </summary>
    private static void Toc_player_sign_in(toc_player_sign_in data)
    {
        if (m_instance != null && m_instance.IsOpen() && data.type == 4)
        {
            m_instance.leijiday = data.data.signined_times;
            m_instance.days = data.data.rewarded;
            m_instance.UpdateLeiji(m_instance.signday, data.data.signined_times, m_instance.days);
            m_instance.ShowLeijiItem(data.data, data.flag);
        }
        if (data.type != 1)
        {
            return;
        }

        if (m_instance != null && m_instance.IsOpen())
        {
            m_instance.UpdateSign(data.data, true);
        }

        UpdateBubble(data.data);

    }
    
    /// <summary>
    /// Turns the claimed day back into a config ID using the current month: flag 14 in March gives
    /// 314. The popup follows the same equipment rule as UpdateSign.
    /// </summary>
    public void ShowLeijiItem(p_signin_data_toc data, int flag)
    {
        //获得领取的奖
        int configID = flag + TimeUtil.GetNowTime().Month * 100;
        ConfigCumulateSignInNewLine line = ConfigManager.GetConfig<ConfigCumulateSignInNew>().GetLine(configID);

        ItemInfo[] itemInfos = ConfigManager.GetConfig<ConfigReward>().GetLine(line.Reward).ItemList;
        bool isEquip = false;
        for (int i = 0; i < itemInfos.Length; i++)
        {
            ConfigItemLine itemCfg = ItemDataManager.GetItem(itemInfos[i].ID);
            if (itemCfg.Type == "EQUIP" && itemCfg.SubType != "BULLET")
            {
                isEquip = true;
            }
        }
        if (!isEquip)
        {
            PanelRewardItemTipsWithEffect.DoShow(itemInfos, false);
        }
    }
}
