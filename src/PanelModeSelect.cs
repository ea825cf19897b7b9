/*
 * Runs a room mode picker with two grids: the first lists selectable game modes, and the second
 * lists either player counts or difficulty levels for the chosen mode. OnShow reads the mode name,
 * player count, level and highest unlocked level from the panel parameters. Which of the two
 * string fields is non-null decides what the second grid shows: player count when m_strPeopleNum
 * is set, levels when m_strLevelNum is set, and nothing when both are null. Selection handlers
 * update these fields. On confirm, the mode is resolved to a sub-mode sized for the player count,
 * "ui_room_mode_selected" is dispatched and the panel hides.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PanelModeSelect : BasePanel
{

    /// <summary>
    /// Values are compared as ints against ConfigGameRuleLine.Mode_Class, so Nomarl matches 0 and
    /// Special matches 1.
    /// </summary>
    enum ModeClass
    {
        Nomarl,
        Special
    }

    private GameObject m_modeClone;
    private GameObject m_goSelectNum;
    private GameObject m_goSpeciaMode;

    //普通模式
    private Transform m_tranNormalLayout;
    private DataGrid m_dataGrid;

    //选择人数
    private DataGrid m_dataGrid2;
    private Transform m_tranNumLayout;

    private Text m_text;

    private GameObject m_tips;

    //模式名称
    private string m_strModeName;
    //人数
    private string m_strPeopleNum = null;
    //关卡
    private string m_strLevelNum = null;
    /// <summary>
    /// Highest level index the host may pick; level entry i is enabled when i &lt;= this value, so
    /// 0 enables only level "1" and 2 enables levels "1" to "3".
    /// </summary>
    private int m_strLevelHostMaxNum = 0;

    private Image m_SportsModelImg;

    #region 基础

    public PanelModeSelect()
    {
        SetPanelPrefabPath("UI/Room/PanelModeSelect");

        AddPreLoadRes("UI/Room/PanelModeSelect", EResType.UI);
        AddPreLoadRes("Atlas/Room", EResType.Atlas);
    }

    public override void Init()
    {
        m_modeClone = m_tran.Find("frame/copeitem").gameObject;
        m_goSelectNum = m_tran.Find("frame/selectnum").gameObject;
        m_goSpeciaMode = m_tran.Find("frame/speciamode").gameObject;

        m_tranNormalLayout = m_tran.Find("frame/normalgridlayout");
        m_tranNumLayout = m_tran.Find("frame/numgridlayout");

        m_text = m_tran.Find("frame/Text").GetComponent<Text>();
        m_tips = m_tran.Find("frame/tip").gameObject;

        m_SportsModelImg = m_tran.Find("frame/normalmode").gameObject.GetComponent<Image>();

        m_dataGrid = m_tranNormalLayout.gameObject.AddComponent<DataGrid>();
        m_dataGrid.SetItemRender(m_modeClone, typeof(ItemModeRender));
        m_dataGrid.autoSelectFirst = false;
        m_dataGrid.onItemSelected += OnSelectMode;

        m_dataGrid2 = m_tranNumLayout.gameObject.AddComponent<DataGrid>();
        m_dataGrid2.SetItemRender(m_modeClone, typeof(ItemOtherRender));
        m_dataGrid2.autoSelectFirst = false;
        m_dataGrid2.onItemSelected += OnSelectPeople;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("frame/ButtonSure")).onPointerClick += OnClickConfirmMode;
    }

    #endregion

    #region 生命周期 OnShow Update OnHide OnDestroy OnBack

    public override void OnShow()
    {
        if (HasParams())
        {
            // Parameters are positional: [0] mode name, [1] player count string, [2] level string,
            // [3] int highest level; when there are no parameters, the values from the previous
            // showing are kept.
            m_strModeName = m_params.Length > 0 ? (string)m_params[0] : "";
            m_strPeopleNum = m_params.Length > 1 ? (string)m_params[1] : null;
            m_strLevelNum = m_params.Length > 2 ? (string)m_params[2] : null;
            m_strLevelHostMaxNum = m_params.Length > 3 ? (int)m_params[3] : 0;
        }

        // The count selector and tip appear only in player count mode, and the special mode area
        // appears only when no level is being chosen.
        m_goSelectNum.TrySetActive(m_strPeopleNum != null);
        m_goSpeciaMode.TrySetActive(m_strLevelNum == null);

        if(m_strLevelNum == null)
        {
            m_SportsModelImg.SetSprite(ResourceManager.LoadSprite("Room", "SportsModel"));
        }
        else
        {
            m_SportsModelImg.SetSprite(ResourceManager.LoadSprite("Room", "commommode"));
        }
        m_text.gameObject.TrySetActive(m_strLevelNum != null);

        m_tips.gameObject.TrySetActive(m_strPeopleNum != null);
        //选择模式
        UpdateModeToggles();
        if (m_strPeopleNum != null)
        {
            UpdatePeopleToggles();
        }
        else if (m_strLevelNum != null)
        {
            UpdateLevelToggles();
        }
        else
        {
            // With neither a count nor a level, the second grid is emptied so it shows no leftover
            // entries from an earlier showing.
            m_dataGrid2.Data = new object[] { };
        }
    }

    public override void OnHide()
    {
        
    }

    public override void OnDestroy()
    {

    }

    public override void Update()
    {

    }

    public override void OnBack()
    {
        //返回按钮调用的接口
    }

    #endregion

    #region private method

    /// <summary>
    /// Replaces m_strModeName with the sibling sub-mode (same ParentGameRule, not the parent
    /// itself, usable on the current channel) whose AllPlayersMax is the smallest that still fits
    /// m_strPeopleNum. For example, with maxima 8, 12 and 16, a count of 10 picks the 12 entry, 6
    /// picks the 8 entry and 20 picks the 16 entry. The method returns without change when the mode
    /// has no config line or no parent rule.
    /// </summary>
    void UpdateTypeByPlayerCount()
    {
        ConfigGameRule configModeAll = ConfigManager.GetConfig<ConfigGameRule>();
        var arr = configModeAll.m_dataArr;
        ConfigGameRuleLine line = configModeAll.GetLine(m_strModeName);
        if (line == null || line.ParentGameRule.NullOrEmpty())
        {
            return;
        }
        string parentGameRule = line.ParentGameRule;
        List<ConfigGameRuleLine> possibleTypes = new List<ConfigGameRuleLine>();
        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i].ParentGameRule == parentGameRule && arr[i].Type != parentGameRule && arr[i].IsCanUse(null, RoomModel.ChannelId))
            {
                possibleTypes.Add(arr[i]);
            }
        }
        int peopleNum = int.Parse(m_strPeopleNum);
        // Sorted ascending by AllPlayersMax so the first and last entries bound the range and the
        // loop below can scan adjacent pairs.
        possibleTypes.Sort((ConfigGameRuleLine a, ConfigGameRuleLine b) => { return a.AllPlayersMax() - b.AllPlayersMax(); });
        if (peopleNum > possibleTypes[possibleTypes.Count - 1].AllPlayersMax())
        {
            m_strModeName = possibleTypes[possibleTypes.Count - 1].Type;
        }
        else if (peopleNum <= possibleTypes[0].AllPlayersMax())
        {
            m_strModeName = possibleTypes[0].Type;
        }
        else
        {
            for (int i = 0; i < possibleTypes.Count - 1; i++)
            {
                if (peopleNum > possibleTypes[i].AllPlayersMax() && peopleNum <= possibleTypes[i + 1].AllPlayersMax())
                {
                    m_strModeName = possibleTypes[i + 1].Type;
                    break;
                }
            }
        }
        Logger.Log("替换的模式为：{0}    人数为：{1}", m_strModeName, m_strPeopleNum);
    }

    /// <summary>
    /// Rebuilds the mode grid from every config line that IsShow allows on this channel, split into
    /// normal and special lists and ordered by ModeSort, then highlights the entry matching
    /// m_strModeName.
    /// </summary>
    void UpdateModeToggles()
    {
        List<ConfigGameRuleLine> nomals = new List<ConfigGameRuleLine>();
        List<ConfigGameRuleLine> specials = new List<ConfigGameRuleLine>();
        ConfigGameRule config = ConfigManager.GetConfig<ConfigGameRule>();
        ConfigGameRuleLine line = config.GetLine(m_strModeName);
        //这里是为了解决，万一先进来了是海岛模式，
        //规则就是海岛的子模式，
        //当切换关卡时会显示未选择状态
        if (line != null && !line.ParentGameRule.NullOrEmpty())
        {
            // A sub-mode name is mapped to its parent because the grid lists parent entries, so
            // the current choice stays highlighted.
            m_strModeName = line.ParentGameRule;
        }
        foreach (var p in config.m_dataArr)
        {
            if (p.IsShow(null, RoomModel.ChannelId))
            {
                if (p.Mode_Class == (int)ModeClass.Nomarl)
                {
                    nomals.Add(p);
                }
                else if (p.Mode_Class == (int)ModeClass.Special)
                {
                    specials.Add(p);
                }
            }
        }
        nomals.Sort(sortMode);
        // The normal list is padded with nulls to 15 slots so special modes always start at index
        // 15; with 9 normal modes, 6 nulls are added. With more than 15 normal modes, leftNum is
        // negative and no padding is added.
        int leftNum = 15 - nomals.Count;
        for (int i = 0; i < leftNum; i++)
        {
            nomals.Add(null);
        }
        specials.Sort(sortMode);
        nomals.AddRange(specials);
        m_dataGrid.Data = nomals.ToArray();

        bool hasSelect = false;
        for (int i = 0; i < nomals.Count; i++)
        {
            if (nomals[i] != null && nomals[i].Type == m_strModeName)
            {
                hasSelect = true;
                m_dataGrid.Select(i);
                break;
            }
        }

        //短线重连,UI刷不出来情况
        if (!hasSelect)
        {
            // Clearing the name when nothing matched keeps the stored mode consistent with a grid
            // that shows no selection.
            m_strModeName = "";
        }
    }

    /// <summary>
    /// Ascending comparison on ModeSort for List.Sort; equal keys return 0, so their relative order
    /// is not fixed.
    /// </summary>
    private int sortMode( ConfigGameRuleLine a, ConfigGameRuleLine b)
    {
        if(a.ModeSort>b.ModeSort)
        {
            return 1;
        }
        if (a.ModeSort == b.ModeSort)
        {
            return 0;
        }
        return -1;
    }

    /// <summary>
    /// Chooses the count options. On channels other than 1 with a named mode, modes whose
    /// CampPlayersMax is 8 or 16 get eight options from 2 to 16 and the tip is shown; other cases
    /// get five options from 2 to 10. An open PanelUserDefRoom always forces the five-option list.
    /// </summary>
    private void UpdatePeopleToggles()
    {
        ConfigGameRule configGameRule = ConfigManager.GetConfig<ConfigGameRule>();
        ItemOtherRender.ItemOtherInfo[] info;
        if (m_strModeName != "" && RoomModel.ChannelId != 1)
        {
            if (configGameRule.GetLine(m_strModeName).CampPlayersMax == 8 || configGameRule.GetLine(m_strModeName).CampPlayersMax == 16)
            {
                info = new ItemOtherRender.ItemOtherInfo[]
            {
                new ItemOtherRender.ItemOtherInfo{label = "2 чел.", data = "2", enable = true},
                new ItemOtherRender.ItemOtherInfo{label = "4 чел.", data = "4", enable = true},
                new ItemOtherRender.ItemOtherInfo{label = "6 чел.", data = "6", enable = true},
                new ItemOtherRender.ItemOtherInfo{label = "8 чел.", data = "8", enable = true},
                new ItemOtherRender.ItemOtherInfo{label = "10 чел.", data = "10", enable = true},
                new ItemOtherRender.ItemOtherInfo{label = "12 чел.", data = "12", enable = true},
                new ItemOtherRender.ItemOtherInfo{label = "14 чел.", data = "14", enable = true},
                new ItemOtherRender.ItemOtherInfo{label = "16 чел.", data = "16",  enable = true},
            };
                m_tips.TrySetActive(true);
            }
            else
            {
                info = new ItemOtherRender.ItemOtherInfo[]
           {
                new ItemOtherRender.ItemOtherInfo{label = "2 чел.", data = "2", enable = true},
                new ItemOtherRender.ItemOtherInfo{label = "4 чел.", data = "4", enable = true},
                new ItemOtherRender.ItemOtherInfo{label = "6 чел.", data = "6", enable = true},
                new ItemOtherRender.ItemOtherInfo{label = "8 чел.", data = "8", enable = true},
                new ItemOtherRender.ItemOtherInfo{label = "10 чел.", data = "10", enable = true},
               
           };
                m_tips.TrySetActive(false);
            }
        }
        else
        {
            info = new ItemOtherRender.ItemOtherInfo[]
            {
                new ItemOtherRender.ItemOtherInfo{label = "2 чел.", data = "2", enable = true},
                new ItemOtherRender.ItemOtherInfo{label = "4 чел.", data = "4", enable = true},
                new ItemOtherRender.ItemOtherInfo{label = "6 чел.", data = "6", enable = true},
                new ItemOtherRender.ItemOtherInfo{label = "8 чел.", data = "8", enable = true},
                new ItemOtherRender.ItemOtherInfo{label = "10 чел.", data = "10", enable = true},
               
           };
            m_tips.TrySetActive(false);
        }
        if(UIManager.IsOpen<PanelUserDefRoom>())
        {
            info = new ItemOtherRender.ItemOtherInfo[]
           {
                new ItemOtherRender.ItemOtherInfo{label = "2 чел.", data = "2", enable = true},
                new ItemOtherRender.ItemOtherInfo{label = "4 чел.", data = "4", enable = true},
                new ItemOtherRender.ItemOtherInfo{label = "6 чел.", data = "6", enable = true},
                new ItemOtherRender.ItemOtherInfo{label = "8 чел.", data = "8", enable = true},
                new ItemOtherRender.ItemOtherInfo{label = "10 чел.", data = "10", enable = true},

           };
            m_tips.TrySetActive(false);
        }
        m_dataGrid2.Data = info;

        bool hasSelect = false;
        for (int i = 0; i < info.Length; i++)
        {
            if (info[i].data == m_strPeopleNum)
            {
                hasSelect = true;
                m_dataGrid2.Select(i);
                break;
            }
        }
        //修改模式->显示人数界面，选择人数大于底线，默认十人
        if (int.Parse(m_strPeopleNum) > int.Parse(info[info.Length - 1].data))
        {
            m_dataGrid2.Select(4);
            m_strPeopleNum = "10";
            hasSelect = true;
        }

        //短线重连,UI刷不出来情况
        if (!hasSelect)
        {
            m_strModeName = "";
        }
    }

    /// <summary>
    /// Builds five level entries whose labels come from PanelSurvivalRoom.m_levelNames at indices 1
    /// to 5 and whose data are "1" to "5". Only entries within m_strLevelHostMaxNum are enabled.
    /// </summary>
    void UpdateLevelToggles()
    {
        ItemOtherRender.ItemOtherInfo[] info = {
            new ItemOtherRender.ItemOtherInfo{label = PanelSurvivalRoom.m_levelNames[1], data = "1"},
            new ItemOtherRender.ItemOtherInfo{label = PanelSurvivalRoom.m_levelNames[2], data = "2"},
            new ItemOtherRender.ItemOtherInfo{label = PanelSurvivalRoom.m_levelNames[3], data = "3"},
            new ItemOtherRender.ItemOtherInfo{label = PanelSurvivalRoom.m_levelNames[4], data = "4"},
            new ItemOtherRender.ItemOtherInfo{label = PanelSurvivalRoom.m_levelNames[5], data = "5"},
        };
        for (int i = 0; i < info.Length; i++)
        {
            info[i].enable = i <= m_strLevelHostMaxNum;
        }
        m_dataGrid2.Data = info;
        bool hasSelect = false;
        for (int i = 0; i < info.Length; i++)
        {
            // A stored level that is now disabled is treated as unmatched, so the selection falls
            // back to level "1" below.
            if (info[i].data == m_strLevelNum && info[i].enable)
            {
                hasSelect = true;
                m_dataGrid2.Select(i);
                break;
            }
        }

        //短线重连,UI刷不出来情况
        if (!hasSelect)
        {
            m_dataGrid2.Select(0);
            m_strLevelNum = "1";
        }
    }

    #endregion

    #region 选中事件

    /// <summary>
    /// Padding slots carry null data and are ignored. A mode tagged survivalMode refreshes the
    /// level grid, and in level mode it first recomputes the highest unlocked level from the
    /// player's survival record for that type (0 if none). Any other mode refreshes the count grid.
    /// </summary>
    void OnSelectMode(object renderData)
    {
        var data = renderData as ConfigGameRuleLine;
        if (data == null)
            return;

        m_strModeName = data.Type;
        if (data.CheckGameTags(new string[] { "survivalMode" }))
        {
            if(m_strLevelNum != null)
            {
                m_strLevelHostMaxNum = 0;
                var types_data= PlayerSystem.survival_data.types_data;
                for(int i=0;i< types_data.Length;i++)
                {
                    if(types_data[i].type== m_strModeName)
                    {
                        m_strLevelHostMaxNum = types_data[i].top_level;
                        break;
                    }
                }
            }
            UpdateLevelToggles();
        }
        else
        {
            UpdatePeopleToggles();
        }

        // In level mode the selection is announced immediately, without waiting for confirm.
        if(m_strLevelNum!=null)
        {
            GameDispatcher.Dispatch("ui_room_mode_selected", m_strModeName, m_strLevelNum);
        }
    }

    /// <summary>
    /// A disabled entry shows a tip and leaves the stored value unchanged. Otherwise, the picked
    /// data string goes into whichever of count or level is currently active.
    /// </summary>
    void OnSelectPeople(object renderData)
    {
        var data = renderData as ItemOtherRender.ItemOtherInfo;
        if (data == null)
            return;

        if (!data.enable)
        {
            TipsManager.Instance.showTips("Сначала пройдите на предыд. сложности");
            return;
        }

        if (m_strPeopleNum != null)
        {
            m_strPeopleNum = data.data;
        }
        else if (m_strLevelNum != null)
        {
            m_strLevelNum = data.data;
        }
    }

    void OnClickConfirmMode(GameObject target, UnityEngine.EventSystems.PointerEventData eventData) 
    {
        UpdateTypeByPlayerCount();
        // The second value sent is the player count if set, otherwise the level, otherwise "0".
        GameDispatcher.Dispatch("ui_room_mode_selected", m_strModeName, m_strPeopleNum != null ? m_strPeopleNum : m_strLevelNum != null ? m_strLevelNum : "0");
        HidePanel();
    }
    #endregion


    /// <summary>
    /// Only in level mode, and only when the local role leads the room, the highest unlocked level
    /// is reset and looked up again. The level grid is redrawn only if a matching survival type is
    /// found.
    /// </summary>
    void Toc_room_info(toc_room_info proto)
    {
        if(m_strLevelNum !=null && proto.leader == PlayerSystem.roleId)
        {
            m_strLevelHostMaxNum = 0;
            var types_data = PlayerSystem.survival_data.types_data;
            for (int i = 0; i < types_data.Length; i++)
            {
                if (types_data[i].type == m_strModeName)
                {
                    m_strLevelHostMaxNum = types_data[i].top_level;
                    UpdateLevelToggles();
                    break;
                }
            }
        }
    }


}
