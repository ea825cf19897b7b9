/*
 * Drives the talent screen: talents are grouped into floors (rows) of TalentData, indexed by key
 * in m_talentDic, and shown through nested DataGrids. Server replies set or raise levels;
 * m_totalPoints and m_reachFloor are then recomputed against per-floor point thresholds, the grid
 * is refreshed and each row's lock mask is updated. A cell raises a "ui_talent_selected" event
 * that sets m_selectedTalent, which fills the right-hand info, effect, cost and upgrade-button
 * views. Learn, reset and data requests go out through NetLayer, and too few points opens
 * PanelTalentExchange.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

partial class PanelTalent : BasePanel
{
    private GameObject m_resetBtnGo;
    private GameObject m_lineGo;
    private GameObject m_itemGo;
    private Text m_talentPoint;
    private GameObject m_talentPointAdd;

    private GameObject m_talentInfoGo;
    private Slider m_talentLvlSlider;
    private Image m_talentLvlSliderBg;
    private Image m_talentLvlSliderBgBg;
    private Image m_talentIcon;
    private Text m_talentLvl;
    private Text m_talentName;

    private GameObject m_talentEffectGo;
    private Text m_talentEffectContent;
    private Text m_nowEffect;
    private Text m_nextEffect;

    private ToggleGroup m_toggleGroup;

    /// <summary>
    /// Point totals needed per floor, parsed on first use from config; entry i belongs to row i.
    /// </summary>
    private int[] m_floorPoints;
    /// <summary>
    /// Count of leading floors unlocked by m_totalPoints; a row with index+1 &lt;= this value is
    /// open.
    /// </summary>
    private int m_reachFloor = 1;

    private GameObject m_talentCostGo;
    private Text m_talnetUpgradeCost;

    private GameObject m_upgradeBtnGo;
    private Button m_upgradeBtn;

    /// <summary>
    /// Sum of levels across all talents, compared against the m_floorPoints thresholds.
    /// </summary>
    private int m_totalPoints = 0;

    /// <summary>
    /// One inner list per floor; each inner list becomes the data of one ItemTalentLine row.
    /// </summary>
    private List<List<TalentData>> m_allTalentList;
    /// <summary>
    /// Keyed by ConfigTalent.GetTalentKey, so a talent can be found from a server floor/index pair
    /// or from a learned line ID.
    /// </summary>
    private Dictionary<int, TalentData> m_talentDic;
    private DataGrid m_talentLines;
    /// <summary>
    /// Null means nothing is selected; the side views then hide and the upgrade button is disabled.
    /// </summary>
    private TalentData m_selectedTalent;

    public PanelTalent()
    {
        SetPanelPrefabPath("UI/Talent/PanelTalent");

        AddPreLoadRes("UI/Talent/PanelTalent", EResType.UI);
        AddPreLoadRes("Atlas/Talent", EResType.Atlas);
    }

    /// <summary>
    /// Client state of one talent: current level, max level, Cfg (the config line for the current
    /// level), and the icon name derived from them.
    /// </summary>
    private class TalentData
    {
        public int MaxLvl;
        public int Lvl;

        public ConfigTalentLine Cfg;

        private string m_icon;
        public string Icon
        {
            get { return m_icon; }
            set { m_icon = value; }
        }

        /// <summary>
        /// MaxLvl is read from config using the initial line's ID; the level starts at 0 and the
        /// icon at that line's icon.
        /// </summary>
        public TalentData(ConfigTalentLine cfg)
        {
            Cfg = cfg;
            MaxLvl = ConfigManager.GetConfig<ConfigTalent>().GetTalentMaxLvl(cfg.ID);
            Lvl = 0;

            m_icon = cfg.Icon;
        }

        public void UpdateLvl(int lvl)
        {
            // A level above MaxLvl is ignored and leaves all state unchanged. A level of 0 is
            // accepted, and this is how a reset clears a talent.
            if (lvl > MaxLvl) return;

            Lvl = lvl;

            UpdateCfg();
            UpdateIcon();
        }

        public void IncLvl()
        {
            // At max level this does nothing, so callers can spot the no-op by comparing Lvl
            // before and after.
            if (Lvl + 1 > this.MaxLvl) return;

            Lvl++;

            UpdateCfg();
            UpdateIcon();
        }

        public void UpdateCfg()
        {
            //ID构成规则是：百位数为天赋ID，百位数以下两位为天赋等级
            int realId = Cfg.ID / 100 * 100 + Mathf.Max(1, Lvl);
            
            // For example, Cfg.ID 1203 gives 1201 at Lvl 0 and 1204 at Lvl 4. Level 0 maps to the
            // level-1 line, so no level-0 ID is looked up.
            Cfg = ConfigManager.GetConfig<ConfigTalent>().GetLine(realId);
        }

        public void UpdateIcon()
        {
            // At max level the icon name gets "_b" appended; below it, the icon is the current
            // line's icon.
            m_icon = Lvl < MaxLvl ? Cfg.Icon : (Cfg.Icon + "_b");
        }

        public bool CanUpgrade()
        {
            return Lvl < MaxLvl;
        }
    }

    /// <summary>
    /// Applies the server's talent list: levels are set per talent and m_totalPoints is rebuilt
    /// from zero as the sum of reported levels. Entries whose key is not in m_talentDic are skipped
    /// and add no points.
    /// </summary>
    private void UpdateTalentList(Talent_info[] serverTalentInfos)
    {
        m_totalPoints = 0;
        for (int i = 0; i < serverTalentInfos.Length; i++)
        {
            Talent_info serverTalentInfo = serverTalentInfos[i];

            int key = ConfigTalent.GetTalentKey(serverTalentInfo.floor, serverTalentInfo.index);
            if (m_talentDic.ContainsKey(key))
            {
                TalentData talentData = m_talentDic[key];
                talentData.UpdateLvl(serverTalentInfo.level);

                m_totalPoints += serverTalentInfo.level;
            }
        }

        // Must follow the level loop, since the unlocked floor count depends on the new total.
        UpdateReachFloor();

        m_talentLines.UpdateData = m_allTalentList.ToArray();

        // Row i needs a threshold at m_floorPoints[i]. For example, with m_reachFloor 2, rows 0
        // and 1 are open and row 2 keeps its mask.
        for (int i = 0; i < m_talentLines.ItemRenders.Count; i++)
        {
            ItemTalentLine line = m_talentLines.ItemRenders[i] as ItemTalentLine;
            line.UpdateMaskStatus(m_floorPoints[i], i + 1 <= m_reachFloor);
        }

        //初始进来时，更新完单项，确保当前排最上面，进来时是要选中第一个滚动的，之前选中的排在中间，再选中第一个时不动了
        if (m_selectedTalent == null)
        {
            m_talentLines.ShowItemOnTop(0);
        }
    }

    /// <summary>
    /// Used after a reset reply: every talent returns to level 0 (Cfg back to the level-1 line),
    /// points are zeroed, masks are updated, the list scrolls to the top, and the selection and all
    /// toggles are cleared.
    /// </summary>
    private void ResetTalentList()
    {
        m_totalPoints = 0;
        //更新列表
        foreach (var item in m_talentDic)
        {
            item.Value.UpdateLvl(0);
        }

        UpdateReachFloor();

        m_talentLines.UpdateData = m_allTalentList.ToArray();

        for (int i = 0; i < m_talentLines.ItemRenders.Count; i++)
        {
            ItemTalentLine line = m_talentLines.ItemRenders[i] as ItemTalentLine;
            line.UpdateMaskStatus(m_floorPoints[i], i + 1 <= m_reachFloor);
        }

        m_talentLines.ShowItemOnTop(0);

        //回归初始值
        SelectTalentData(null);
        m_toggleGroup.SetAllTogglesOff();
    }

    /// <summary>
    /// Looks up widgets by path in the panel prefab and builds the outer row grid with
    /// autoSelectFirst and useClickEvent off, leaving selection to the cells. InitTalentList runs
    /// last, after the grid and toggle group are assigned.
    /// </summary>
    public override void Init()
    {
        m_resetBtnGo = m_tran.Find("Left/Reset/Button").gameObject;

        m_talentPoint = m_tran.Find("Right/TalentPoint/Val").GetComponent<Text>();
        m_talentPointAdd = m_tran.Find("Right/TalentPoint/Button").gameObject;

        m_talentInfoGo = m_tran.Find("Right/TalentInfo").gameObject;
        m_talentLvlSlider = m_tran.Find("Right/TalentInfo/LvlSlider").GetComponent<Slider>();
        m_talentLvlSliderBg = m_tran.Find("Right/TalentInfo/LvlSlider").GetComponent<Image>();
        m_talentLvlSliderBgBg = m_tran.Find("Right/TalentInfo/LvlSlider/Background").GetComponent<Image>();
        m_talentIcon = m_tran.Find("Right/TalentInfo/Bg/Icon").GetComponent<Image>();
        m_talentLvl = m_tran.Find("Right/TalentInfo/Lvl").GetComponent<Text>();
        m_talentName = m_tran.Find("Right/TalentInfo/Name").GetComponent<Text>();

        m_talentEffectGo = m_tran.Find("Right/TalentEffect").gameObject;
        m_talentEffectContent = m_tran.Find("Right/TalentEffect/Effect").GetComponent<Text>();
        m_nowEffect = m_tran.Find("Right/TalentEffect/NowEffect").GetComponent<Text>();
        m_nextEffect = m_tran.Find("Right/TalentEffect/NextEffect").GetComponent<Text>();

        m_talentCostGo = m_tran.Find("Right/TalentCost").gameObject;
        m_talnetUpgradeCost = m_tran.Find("Right/TalentCost/Gold/Num").GetComponent<Text>();

        m_upgradeBtnGo = m_tran.Find("Right/UpgradeBtn").gameObject;
        m_upgradeBtn = m_upgradeBtnGo.GetComponent<Button>();

        GameObject rootNode = m_tran.Find("Left/ItemList/Content").gameObject;
        m_talentLines = rootNode.AddComponent<DataGrid>();
        m_talentLines.SetItemRender(m_tran.Find("Left/ItemList/Content/Line").gameObject, typeof(ItemTalentLine));
        m_talentLines.autoSelectFirst = false;
        m_talentLines.useClickEvent = false;

        m_toggleGroup = m_tran.Find("Left/ItemList/Content").gameObject.GetComponent<ToggleGroup>();

        InitTalentList();
    }

    /// <summary>
    /// Sends a talent exchange request carrying the talent value and money type;
    /// PanelTalentExchange builds the same message itself.
    /// </summary>
    public void ReqExchange(int talent, string moneyType)
    {
        tos_player_exchange_talent exchangTalent = new tos_player_exchange_talent();
        exchangTalent.talent = talent;
        exchangTalent.money_type = moneyType;
        NetLayer.Send(exchangTalent);
    }

    /// <summary>
    /// Called from OnShow, so levels are fetched from the server each time the panel opens.
    /// </summary>
    public void ReqInfo()
    {
        tos_player_talent_data reqTalentData = new tos_player_talent_data();
        NetLayer.Send(reqTalentData);
    }

    /// <summary>
    /// talentId is the config line ID of the level being learned, as built in OnClickBtnUpgrade.
    /// </summary>
    public void ReqLearn(int talentId)
    {
        tos_player_learn_talent req = new tos_player_learn_talent();
        req.id = talentId;
        NetLayer.Send(req);
    }

    private void Toc_player_reset_talent(toc_player_reset_talent data)
    {
        ResetTalentList();
    }

    /// <summary>
    /// The reply id is the learned line ID, which UpgradeTalent maps back to the talent's key.
    /// </summary>
    private void Toc_player_learn_talent(toc_player_learn_talent data)
    {
        UpgradeTalent(data.id);
    }

    /// <summary>
    /// With no selection yet, turns on the toggle of the first row's first cell, which dispatches
    /// ui_talent_selected and reaches SelectTalentData. With a selection already kept, only the
    /// side views are redrawn.
    /// </summary>
    private void Toc_player_talent_data(toc_player_talent_data data)
    {
        UpdateTalentList(data.talent_ids);

        if (m_selectedTalent == null)
        {
            if (m_talentLines.ItemRenders.Count > 0)
            {
                ItemTalentLine lineItem = m_talentLines.ItemRenders[0] as ItemTalentLine;
                if (lineItem != null)
                {
                    if (lineItem.ItemTalentList.ItemRenders.Count > 0)
                    {
                        ItemTalent item = lineItem.ItemTalentList.ItemRenders[0] as ItemTalent;
                        item.SetState(true);
                    }
                }
            }
        }
        else
        {
            UpdateTalentView();
        }
    }

    /// <summary>
    /// Raises the talent by one level and grows the point total by the actual change, so a talent
    /// already at max adds 0. Then the grid and masks refresh, and the talent becomes the selection
    /// so the side views show its new level.
    /// </summary>
    private void UpgradeTalent(int talentId)
    {
        int key = ConfigTalent.GetTalentKey(talentId);
        if(m_talentDic.ContainsKey(key))
        {
            TalentData talentData = m_talentDic[key];
            int oldLvl = talentData.Lvl;
            talentData.IncLvl();
            m_totalPoints += talentData.Lvl - oldLvl;

            UpdateReachFloor();

            m_talentLines.UpdateData = m_allTalentList.ToArray();

            for (int i = 0; i < m_talentLines.ItemRenders.Count; i++)
            {
                ItemTalentLine line = m_talentLines.ItemRenders[i] as ItemTalentLine;
                line.UpdateMaskStatus(m_floorPoints[i], i + 1 <= m_reachFloor);
            }

            SelectTalentData(talentData);
        }
    }

    /// <summary>
    /// Thresholds are parsed once from the ';'-separated "talent_floor" value; a non-integer entry
    /// makes int.Parse throw. The result is the index of the first threshold above m_totalPoints,
    /// or the floor count if none is above it. For example, thresholds 0;5;12 with 7 points stop at
    /// index 2, while 12 points reaches 3.
    /// </summary>
    private void UpdateReachFloor()
    {
        if (m_floorPoints == null)
        {
            string str = ConfigMisc.GetValue("talent_floor");

            string[] dataStr = str.Split(';');

            m_floorPoints = new int[dataStr.Length];
            for (int i = 0; i < dataStr.Length; i++)
            {
                m_floorPoints[i] = int.Parse(dataStr[i]);
            }
        }

        for (int i = 0; i < m_floorPoints.Length; i++)
        {
            int needPoints = m_floorPoints[i];
            if (needPoints > m_totalPoints)
            {
                m_reachFloor = i;
                return;
            }
        }
        m_reachFloor = m_floorPoints.Length;
    }

    /// <summary>
    /// Reset asks for confirmation and the add button opens PanelTalentExchange as a popup. Cell
    /// events feed SelectTalentData, and mainplayer_info_change refreshes the shown point balance.
    /// </summary>
    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_resetBtnGo).onPointerClick += (go, eventData) =>
        {
            ResetTalent();
        };

        UGUIClickHandler.Get(m_talentPointAdd).onPointerClick += (go, eventData) =>
        {
            UIManager.PopPanel<PanelTalentExchange>(null, true, this, LayerType.POP);
        };

        UGUIClickHandler.Get(m_upgradeBtnGo).onPointerClick += OnClickBtnUpgrade;

        this.AddEventListener<PanelTalent.TalentData>("ui_talent_selected", SelectTalentData);

        AddEventListener("mainplayer_info_change", UpdateTalentPoint);
    }

    /// <summary>
    /// Acts only while interactable, which UpdateTalentBtn sets false when nothing is selected or
    /// the talent is maxed. So below, m_selectedTalent is non-null and its cost is a real level
    /// cost.
    /// </summary>
    private void OnClickBtnUpgrade(GameObject go, PointerEventData eventData)
    {
        if (m_upgradeBtn.interactable)
        {
            // With too few points, a tip appears and the exchange panel opens instead of sending a
            // request.
            if (PlayerSystem.roleData.talent < GetNextTalentCost(m_selectedTalent))
            {
                TipsManager.Instance.showTips("Дар нехватает");
                UIManager.PopPanel<PanelTalentExchange>(null, true, this, LayerType.POP);
            }
            else
            {
                // At level 0, Cfg's own ID is learned (after any level update it is the level-1
                // line). Otherwise ID+1 is the next level's line; for example, 1203 learns 1204.
                if (m_selectedTalent.Lvl == 0)
                {
                    ReqLearn(m_selectedTalent.Cfg.ID);
                }
                else
                {
                    ReqLearn(m_selectedTalent.Cfg.ID + 1);
                }
            }
        }
    }

    private void UpdateTalentPoint()
    {
        m_talentPoint.text = PlayerSystem.roleData.talent.ToString() + "";
    }

    private void ResetTalent()
    {
        // The diamond cost is read from config on each click and shown only in the prompt; the
        // reset request is sent only from the confirm callback.
        int needDiamond = ConfigMisc.GetInt("talent_reset_diamond");

        UIManager.ShowTipPanel(string.Format("Тратить{0}алмазов сброс.точку дара?", needDiamond), () =>
        {
            NetLayer.Send(new tos_player_reset_talent());
        });
    }

    /// <summary>
    /// Also serves as the ui_talent_selected listener; null clears the selection and hides the
    /// detail views.
    /// </summary>
    private void SelectTalentData(TalentData talentData)
    {
        m_selectedTalent = talentData;

        UpdateTalentView();
    }

    /// <summary>
    /// Each part reads m_selectedTalent and handles null itself, so this can run with or without a
    /// selection, as OnShow does.
    /// </summary>
    private void UpdateTalentView()
    {
        UpdateTalentInfo();
        UpdateTalentEffect();
        UpdateTalentCost();
        UpdateTalentBtn();
    }

    private void UpdateTalentInfo()
    {
        if (m_selectedTalent != null)
        {
            // The slider scale is fixed at 5. Both backgrounds fill MaxLvl/5 of it (for example,
            // MaxLvl 3 fills 0.6), and the value is the current level.
            float maxValue = 5;
            m_talentLvlSlider.maxValue = maxValue;
            m_talentLvlSliderBg.fillAmount = m_selectedTalent.MaxLvl / maxValue;
            m_talentLvlSliderBgBg.fillAmount = m_selectedTalent.MaxLvl / maxValue;
            m_talentLvlSlider.value = m_selectedTalent.Lvl;

            ExtendFuncHelper.SetSprite(m_talentIcon, ResourceManager.LoadSprite("Talent", m_selectedTalent.Cfg.Icon), "");
            m_talentName.text = m_selectedTalent.Cfg.Name;

            ExtendFuncHelper.TrySetActive(m_talentInfoGo, true);
        }
        else
        {
            ExtendFuncHelper.TrySetActive(m_talentInfoGo, false);
        }
    }

    private void UpdateTalentEffect()
    {
        if (m_selectedTalent != null)
        {
            string space = "   ";
            m_talentEffectContent.text = m_selectedTalent.Cfg.Content;

            // Three cases: an unlearned talent shows the level-1 text as next, a maxed talent
            // shows only the current text, and otherwise line ID+1 supplies the next text.
            if (m_selectedTalent.Lvl == 0)
            {
                m_nowEffect.text = "Текущ.ур" + space + "Нет ур";
                m_nextEffect.text = "След.ур" + space + m_selectedTalent.Cfg.LevelDesc;
            }
            else if (!m_selectedTalent.CanUpgrade())
            {
                m_nowEffect.text = "Текущ.ур" + space + m_selectedTalent.Cfg.LevelDesc;
                m_nextEffect.text = "След.ур" + space + "Макс. ур";
            }
            else
            {
                var cfg = ConfigManager.GetConfig<ConfigTalent>().GetLine(m_selectedTalent.Cfg.ID + 1);
                string desc = cfg.LevelDesc;
                m_nowEffect.text = "Текущ.ур" + space + m_selectedTalent.Cfg.LevelDesc;
                m_nextEffect.text = "След.ур" + space + desc;
            }

            ExtendFuncHelper.TrySetActive(m_talentEffectGo, true);
        }
        else
        {
            ExtendFuncHelper.TrySetActive(m_talentEffectGo, false);
        }
    }

    private void UpdateTalentCost()
    {
        if (m_selectedTalent != null)
        {
            int cost = GetNextTalentCost(m_selectedTalent);

            m_talnetUpgradeCost.text = cost == int.MaxValue ? "Макс. ур" : cost.ToString();

            ExtendFuncHelper.TrySetActive(m_talentCostGo, true);
        }
        else
        {
            ExtendFuncHelper.TrySetActive(m_talentCostGo, false);
        }
    }

    /// <summary>
    /// Talent-point cost of the next level. At level 0 it is the current line's Talent. At max it
    /// is int.MaxValue, a marker UpdateTalentCost shows as max-level text. Otherwise it is the
    /// Talent of line ID+1.
    /// </summary>
    private int GetNextTalentCost(TalentData talentData)
    {
        int currentLevel = talentData.Lvl;
        if (currentLevel == 0)
        {
            return talentData.Cfg.Talent;
        }
        else if (!talentData.CanUpgrade())
        {
            return int.MaxValue;
        }
        else
        {
            ConfigTalentLine line = ConfigManager.GetConfig<ConfigTalent>().GetLine(talentData.Cfg.ID + 1);
            return line.Talent;
        }
    }

    private void UpdateTalentBtn()
    {
        if (m_selectedTalent != null)
        {

            // The button is enabled and un-grayed only while the talent can still level up.
            m_upgradeBtn.interactable = m_selectedTalent.CanUpgrade();
            //按钮置灰
            Util.SetGoGrayShader(m_upgradeBtnGo, !m_selectedTalent.CanUpgrade());
        }
        else
        {
            m_upgradeBtn.interactable = false;
            //按钮置灰
            Util.SetGoGrayShader(m_upgradeBtnGo, true);
        }
    }

    /// <summary>
    /// Requests fresh data, then draws points and side views from current state; the reply redraws
    /// the list afterwards.
    /// </summary>
    public override void OnShow()
    {
        ReqInfo();
        UpdateTalentPoint();
        UpdateTalentView();
    }

    public override void OnHide()
    {
    }

    public override void OnBack()
    {
        // Backing out of this panel shows PanelHallBattle.
        UIManager.ShowPanel<PanelHallBattle>();
    }

    /// <summary>
    /// Both collections are emptied and m_allTalentList is dropped; m_talentDic is cleared but
    /// kept.
    /// </summary>
    public override void OnDestroy()
    {
        m_allTalentList.Clear();
        m_talentDic.Clear();
        m_allTalentList = null;
    }

    public override void Update()
    {
    }
}
