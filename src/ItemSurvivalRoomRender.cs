/*
 * Renders one row of the survival room list: OnSetData copies a p_room_info into texts, state
 * labels, lock icon and hero-card background, and SetColor restyles the row when its Toggle
 * changes or new data arrives. Awake must run first, since it caches child widgets, registers the
 * toggle listener and records the state label's original position used to restore it. SetColor
 * picks the state colour from the label text that OnSetData writes, so both must use the same
 * battle string.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemSurvivalRoomRender : ItemRender
{
    private int m_id;
    private Text m_txtHostName;
    private Text m_txtMapName;
    private Text m_txtModeName;

    public Text m_txtStateName;
    public Text m_txtLevel;

    /// <summary>
    /// Original anchored position of the state label; waiting rooms move it to y 0, and the battle
    /// and ending states put it back here.
    /// </summary>
    private Vector2 m_stateTextPos;
    private RectTransform m_tranState;

    public Text m_txtRoundName;
    private Text m_txtPeopleNum;
    /// <summary>
    /// Public copies of the current and maximum player counts from the last data.
    /// </summary>
    public int m_people;
    public int m_maxpeople;
    private Toggle m_toggle;

    private string m_mapId;

    private Image m_imgLock;

    /// <summary>
    /// 所有英雄卡背景
    /// </summary>
    private Image m_imgHeroCardBg;

    public int m_spnum;

    #region CODE RELATED

    private string m_strGameType;

    public p_room_info m_data;

    private GameObject m_select;

    private Color m_selectedColor;
    private Color m_unSelectedColor;

    /// <summary>
    /// 等级限制
    /// </summary>
    private Text m_limit;
    public override void Awake()
    {
        Transform tsf = transform;
        m_txtHostName = tsf.Find("hostname").GetComponent<Text>();
        m_txtMapName = tsf.Find("mapname").GetComponent<Text>();
        m_txtModeName = tsf.Find("modename").GetComponent<Text>();
        m_txtStateName = tsf.Find("statename").GetComponent<Text>();
        m_txtLevel = tsf.Find("level").GetComponent<Text>();
        m_txtRoundName = tsf.Find("round").GetComponent<Text>();
        m_txtPeopleNum = tsf.Find("peoplenum").GetComponent<Text>();
        m_imgLock = tsf.Find("lock").GetComponent<Image>();
        m_imgHeroCardBg = tsf.Find("roomBlock").GetComponent<Image>();

        m_toggle = tsf.GetComponent<Toggle>();
        // Every selection change recolours the row through SetColor.
        m_toggle.onValueChanged.AddListener(OnValueChanged);
        m_select = tsf.Find("selectBg").gameObject;

        m_limit = tsf.Find("Text").GetComponent<Text>();

        // The lock stays hidden until data says the room has a password.
        HasPassward = false;


        m_unSelectedColor = new Color(0.93f, 0.93f, 0.93f);
        m_selectedColor = new Color(1f, 0.97f, 0.6f);

        // 等级的动画
        m_tranState = m_txtStateName.rectTransform;
        // Captured once here, before any data moves the label.
        m_stateTextPos = m_tranState.anchoredPosition;
    }

    private void onDoubleClickItemHandler(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Forwards the row's current room data through GameDispatcher under the
        // "ui_double_click_roomlist" event.
        GameDispatcher.Dispatch("ui_double_click_roomlist", m_data);
    }

    private void OnValueChanged(bool selected)
    {
        SetColor(selected);
    }

    protected override void OnSetData(object data)
    {
        // data must be a p_room_info: the as cast yields null otherwise, and reading m_data.id
        // then throws a NullReferenceException.
        m_data = data as p_room_info;
        m_id = m_data.id;
        m_txtHostName.text = PlayerSystem.GetRoleNameFull(m_data.leader, m_data.leader_id);
        m_mapId = m_data.map.ToString();
        m_txtMapName.text = ConfigManager.GetConfig<ConfigMapList>().GetLine(m_mapId).MapName;
        m_txtModeName.text = ConfigManager.GetConfig<ConfigGameRule>().GetLine(m_data.rule).Mode_Name;
        // The level name is looked up by index in PanelSurvivalRoom.m_levelNames.
        m_txtLevel.text = string.Format("({0})", PanelSurvivalRoom.m_levelNames[m_data.level]);
        roomGameType = m_data.rule;

        // State 2 is in battle and shows the round as current/max, e.g. cur_round 3 and max_round
        // 10 give "Ход 3/10"; 1 is waiting and 3 is ending soon. Any other state keeps the texts
        // and position set by earlier data.
        if (m_data.state == 2)
        {
            m_tranState.anchoredPosition = m_stateTextPos;
            m_txtStateName.text = "В бою";
            m_txtRoundName.text = string.Format("Ход {0}/{1}", m_data.cur_round, m_data.max_round);
        }
        else if (m_data.state == 1)
        {
            m_tranState.anchoredPosition = new Vector2(m_stateTextPos.x, 0);
            m_txtStateName.text = "Ожидание";
            m_txtRoundName.text = "Ожидание";
        }
        else if (m_data.state == 3)
        {
            m_tranState.anchoredPosition = m_stateTextPos;
            m_txtStateName.text = "Скоро завершится";
            m_txtRoundName.text = "Скоро завершится";
        }

        HasPassward = m_data.password;
        m_people = m_data.player_count;
        m_maxpeople = m_data.max_player;
        m_txtPeopleNum.text = string.Format("{0}/{1}", m_data.player_count, m_data.max_player);
        m_spnum = m_data.spectators_count;
        // Runs after the state text is written, because SetColor picks the state colour from that
        // text.
        SetColor(m_toggle.isOn);

        // 是否显示英雄卡背景
        EnumHeroCardType heroType = (EnumHeroCardType)m_data.leader_hero;
        int vipHeroType = VipDataManager.Instance.GetHeadBgHeroCard(m_data.vip_level);
        // The larger underlying value wins: leader_hero 1 with a VIP-derived value of 3 gives 3.
        heroType = vipHeroType > (int)heroType ? (EnumHeroCardType)vipHeroType : heroType;
        // Hidden first so that a room with no hero card clears any sprite shown for earlier data.
        ExtendFuncHelper.TrySetActive(m_imgHeroCardBg.gameObject, false);
        if (heroType != EnumHeroCardType.none)
        {
            ExtendFuncHelper.TrySetActive(m_imgHeroCardBg.gameObject, true);
            if (heroType == EnumHeroCardType.normal)
            {
                m_imgHeroCardBg.SetSprite(ResourceManager.LoadSprite("HeroCard", "room_purple"),"");
            }
            else if (heroType == EnumHeroCardType.super)
            {
                m_imgHeroCardBg.SetSprite(ResourceManager.LoadSprite("HeroCard", "room_yellow"),"");
            }
            else if (heroType == EnumHeroCardType.legend)
            {
                m_imgHeroCardBg.SetSprite(ResourceManager.LoadSprite("HeroCard", "room_red"),"");
            }
        }

        // A limit of 0 or 1 shows no text; higher limits show the level name at that index.
        if (m_data.level_limit <= 1)
        {
            m_limit.text = "";
        }
        else
        {
            m_limit.text = "Огранично:" + PanelSurvivalRoom.m_levelNames[m_data.level_limit];
        }
    }

    /// <summary>
    /// 是否有密码
    /// </summary>
    public bool HasPassward
    {
        // The password flag is stored as the lock icon's enabled state, so it needs m_imgLock from
        // Awake.
        get { return m_imgLock.enabled; }
        set { m_imgLock.enabled = value; }
    }

    /// <summary>
    /// 房间游戏类型
    /// </summary>
    public string roomGameType
    {
        get { return m_strGameType; }
        set { m_strGameType = value; }
    }
    #endregion

    /// <summary>
    /// 设置颜色
    /// </summary>
    /// <param name="select"></param>
    public void SetColor(bool select)
    {
        // Selection shows the highlight background and switches all five texts to the selected
        // colour.
        if (select)
        {
            ExtendFuncHelper.TrySetActive(m_select, true);
            m_txtHostName.color = m_selectedColor;
            m_txtMapName.color = m_selectedColor;
            m_txtModeName.color = m_selectedColor;
            m_txtStateName.color = m_selectedColor;
            m_txtPeopleNum.color = m_selectedColor;
        }
        else
        {
            ExtendFuncHelper.TrySetActive(m_select, false);
            m_txtHostName.color = m_unSelectedColor;
            m_txtMapName.color = m_unSelectedColor;
            m_txtModeName.color = m_unSelectedColor;
            m_txtStateName.color = m_unSelectedColor;
            m_txtPeopleNum.color = m_unSelectedColor;
        }
        // The state colour is set last and overrides the selection colour: only the exact battle
        // label gets the warm tone, and every other state gets the blue one.
        if (m_txtStateName.text == "В бою")
        {
            m_txtStateName.color = new Color(0.94f, 0.73f, 0.47f);
        }
        else
        {
            m_txtStateName.color = new Color(0.46f, 0.61f, 0.74f);
        }
    }
}
