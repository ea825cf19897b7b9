using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The hall's frame on the root layer, under the hall pages: the player's name and money, the tab
/// bar (battle, depot, missions) that shows the pages, the social hub and friends pages, the world
/// chat, the button back to a room left minimised, and the anti-addiction mark; the player's model
/// (PanelModel) opens with it. Leaving a room page through a tab keeps the seat (the room is
/// minimised); the room's own leave takes the frame back to normal.
/// </summary>
public class PanelHall : BasePanel
{
    /// <summary>
    /// Set at each login: the frame's first show after it opens the battle page.
    /// </summary>
    public static bool m_firstTimeLoad = true;

    public Toggle m_btgBattle;
    public Toggle m_btgDepot;
    public Toggle m_btgMission;

    private GameObject m_goTabBar;
    private GameObject m_goName;
    private Text m_txtName;
    private Text m_txtLevel;
    private Text m_txtCoin;
    private Text m_txtDiamond;
    private GameObject m_goBackRoom;
    private GameObject m_goAntiHalf;
    private GameObject m_goAntiZero;

    public PanelHall()
    {
        SetPanelPrefabPath("UI/Hall/PanelHall");
        AddPreLoadRes("UI/Hall/PanelHall", EResType.UI);
        AddPreLoadRes("Atlas/Hall", EResType.Atlas);
    }

    public override void Init()
    {
        m_goTabBar = m_tran.Find("tabbar").gameObject;
        m_btgBattle = m_tran.Find("tabbar/battle").GetComponent<Toggle>();
        m_btgDepot = m_tran.Find("tabbar/depot").GetComponent<Toggle>();
        m_btgMission = m_tran.Find("tabbar/mission").GetComponent<Toggle>();
        m_goName = m_tran.Find("playerinfo").gameObject;
        m_txtName = m_tran.Find("playerinfo/name").GetComponent<Text>();
        m_txtLevel = m_tran.Find("playerinfo/level").GetComponent<Text>();
        m_txtCoin = m_tran.Find("money/coin").GetComponent<Text>();
        m_txtDiamond = m_tran.Find("money/diamond").GetComponent<Text>();
        m_goBackRoom = m_tran.Find("btnBackRoom").gameObject;
        m_goAntiHalf = m_tran.Find("antiaddiction/half").gameObject;
        m_goAntiZero = m_tran.Find("antiaddiction/zero").gameObject;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_btgBattle.gameObject).onPointerClick += OnClickBattle;
        UGUIClickHandler.Get(m_btgDepot.gameObject).onPointerClick += OnClickDepot;
        UGUIClickHandler.Get(m_btgMission.gameObject).onPointerClick += OnClickMission;
        UGUIClickHandler.Get(m_goBackRoom).onPointerClick += OnClickBackRoom;
        UGUIClickHandler.Get(m_tran.Find("btnBack")).onPointerClick += OnClickBack;
        UGUIClickHandler.Get(m_tran.Find("btnSocity")).onPointerClick += (target, data) => ShowPage<PanelSocity>(null);
        UGUIClickHandler.Get(m_tran.Find("btnFriend")).onPointerClick += (target, data) => ShowPage<PanelFriend>(null);
        UGUIClickHandler.Get(m_tran.Find("btnChat")).onPointerClick += (target, data) => UIManager.PopChatPanel<PanelChatSmall>(null, false, this);
        AddEventListener("mainplayer_info_change", UpdateInfo);
    }

    public override void OnShow()
    {
        UpdateInfo();
        ShowButton();
        if (!UISystem.isMinimizeRoom)
            SetNormalBack();
        TryUpdateAntiAddiction();
        if (!UIManager.IsOpen<PanelModel>())
            UIManager.PopPanel<PanelModel>(null, false, this, LayerType.Root, 0f);
        if (m_firstTimeLoad || UIManager.CurContentPanel == null)
        {
            m_firstTimeLoad = false;
            // The login page is no page to go back to: the first page starts the way back.
            if (UIManager.CurContentPanel != null)
                UIManager.CurContentPanel.HidePanel();
            UIManager.CurContentPanel = null;
            UIManager.ShowPanel<PanelHallBattle>();
        }
    }

    private void UpdateInfo()
    {
        if (PlayerSystem.roleData == null)
            return;
        m_txtName.text = PlayerSystem.roleData.name;
        m_txtLevel.text = PlayerSystem.roleData.level.ToString();
        m_txtCoin.text = PlayerSystem.roleData.coin.ToString();
        m_txtDiamond.text = PlayerSystem.roleData.diamond.ToString();
    }

    /// <summary>
    /// Marks a tab as the page on show without opening it again (the page calls this itself).
    /// </summary>
    public void CheckChosen(Toggle btg)
    {
        if (btg == null)
            return;
        foreach (Toggle tab in new Toggle[] { m_btgBattle, m_btgDepot, m_btgMission })
        {
            if (tab != btg && tab.isOn)
                tab.isOn = false;
        }
        if (!btg.isOn)
            btg.isOn = true;
    }

    /// <summary>
    /// The player's name plate, shown on the battle page only.
    /// </summary>
    public void SetNameVisible(bool visible)
    {
        m_goName.TrySetActive(visible);
    }

    /// <summary>
    /// A room page went away with the seat kept: the button back to it shows.
    /// </summary>
    public void MinimizePanelRoom()
    {
        m_goBackRoom.TrySetActive(true);
    }

    /// <summary>
    /// No room waits any more (left, kicked, or back on show): the button back to it goes.
    /// </summary>
    public void SetNormalBack()
    {
        if (m_goBackRoom != null)
            m_goBackRoom.TrySetActive(false);
    }

    /// <summary>
    /// The tab bar, hidden while the lottery plays.
    /// </summary>
    public void HideButton()
    {
        m_goTabBar.TrySetActive(false);
    }

    public void ShowButton()
    {
        m_goTabBar.TrySetActive(true);
    }

    /// <summary>
    /// Shows the reward cut the anti-addiction rules put on the player, while the hall is open.
    /// </summary>
    public static void TryUpdateAntiAddiction()
    {
        PanelHall hall = UIManager.GetPanel<PanelHall>();
        if (hall == null || !hall.IsOpen())
            return;
        RewardState state = AntiAddictionManager.Instance.rewardState;
        hall.m_goAntiHalf.TrySetActive(state == RewardState.Half);
        hall.m_goAntiZero.TrySetActive(state == RewardState.Zero);
    }

    /// <summary>
    /// The frame's back button: the page on show decides where back leads (its OnBack).
    /// </summary>
    private void OnClickBack(GameObject target, PointerEventData eventData)
    {
        UIManager.BackPanel();
    }

    private void OnClickBattle(GameObject target, PointerEventData eventData)
    {
        ShowPage<PanelHallBattle>(m_btgBattle);
    }

    private void OnClickDepot(GameObject target, PointerEventData eventData)
    {
        ShowPage<PanelDepot>(m_btgDepot);
    }

    private void OnClickMission(GameObject target, PointerEventData eventData)
    {
        ShowPage<PanelMissionEntry>(m_btgMission);
    }

    /// <summary>
    /// A room page on show is minimised, not left, when a tab takes its place.
    /// </summary>
    private void ShowPage<T>(Toggle tab) where T : BasePanel
    {
        CheckChosen(tab);
        if (UIManager.IsOpen<T>())
            return;
        if (PanelRoomBase.IsCurrentRoomOpen() && RoomModel.IsInRoom)
            UISystem.isMinimizeRoom = true;
        UIManager.ShowPanel<T>();
    }

    private void OnClickBackRoom(GameObject target, PointerEventData eventData)
    {
        if (RoomModel.IsInRoom)
            PanelRoomBase.ShowMinimizeRoom();
        else
            UISystem.isMinimizeRoom = false;
        SetNormalBack();
    }
}
