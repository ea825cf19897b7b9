/*
 * Runs the legion screen, which has three tabs: a paged directory of legions, a member view, and
 * the player's own legion homepage. SwitchFrame keeps exactly one of them active. Every view is
 * redrawn from static state that LegionManager and CorpsDataManager share: the current legion, its
 * manager list, and cached pages keyed by page number. A page that isn't cached is requested
 * through LegionManager, and the grid keeps its old rows until it is redrawn. Click handlers check
 * permissions locally before they open a popup panel or send a tos_ message through NetLayer. Init
 * must run before InitEvent, and OnShow requests page one and then calls UpdateView.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PanelLegion : BasePanel
{
    /// <summary>
    /// The three top-level tabs, numbered from 1. m_curFrame stores the tab so UpdateView can
    /// return to it on the next show.
    /// </summary>
    protected enum FRAME_TYPE
    {
        TYPE_HOMEPAGE = 1,
        TYPE_MEMBER_LIST,
        TYPE_LEGION_LIST
    }

    /// <summary>
    /// The two sub-views inside the member tab: corps slots or a paged player list.
    /// OnClkMemberFrame flips between them.
    /// </summary>
    protected enum MEMBER_FRAME_TYPE
    {
        TYPE_CORPS = 1,
        TYPE_PLAYER
    }

    /// <summary>
    /// Starts on the homepage, but UpdateView overrides it with the legion list while legion_id is
    /// 0. SwitchFrame overwrites it on every switch, so the panel reopens on the last tab used.
    /// </summary>
    private PanelLegion.FRAME_TYPE m_curFrame = PanelLegion.FRAME_TYPE.TYPE_HOMEPAGE;

    private Toggle m_toggleLegionList;

    private Toggle m_toggleLegionMembers;

    private Toggle m_toggleLegionHomepage;

    private GameObject m_goLegionList;

    private GameObject m_goLegionMembers;

    private GameObject m_goLegionHomepage;

    private Button m_btnApply;

    private Button m_btnAuthorrize;

    private Button m_btnKickout;

    private Button m_btnQuit;

    private DataGrid m_legionListDataGrid;

    /// <summary>
    /// The current page of the legion directory, counted from 1 and compared against
    /// LegionManager.m_iLegionListPageNum. Paging clicks change it, and SetLegionListCurPage also
    /// sets it from outside.
    /// </summary>
    private int m_iCurLegionListPageNum;

    /// <summary>
    /// A one-shot key shared across instances because it is static. OnClkLegionMy sets it, and the
    /// next UpdateLegionList that finds a cached page reads it, clears it to null and highlights
    /// the row whose id or name matches.
    /// </summary>
    public static string search_legion_key;

    /// <summary>
    /// Holds the same object as LegionManager.m_legionData, captured in Init. Some methods read the
    /// field and others read the static directly.
    /// </summary>
    private LegionData m_legionData;

    private Text m_txtLegionName;

    private Image m_imgBadge;

    private Text m_txtLegionId;

    private Text m_txtLegionLvl;

    private Text m_txtLegionCapacity;

    private Text m_txtLegionActiveness;

    private Text m_txtLegionNotice;

    private GameObject m_goLeader;

    /// <summary>
    /// The two vice-leader slots on the homepage. UpdateHomePage fills them in the order their
    /// managers appear in LegionManager.m_lstManager.
    /// </summary>
    private GameObject[] m_goViceLeader = new GameObject[2];

    private PanelLegion.MEMBER_FRAME_TYPE m_curMrbFrame = PanelLegion.MEMBER_FRAME_TYPE.TYPE_CORPS;

    private DataGrid m_corpsListDataGrid;

    private DataGrid m_memberListDataGrid;

    private GameObject m_goMrbFrameCorps;

    private GameObject m_goMrbFramePlayer;

    /// <summary>
    /// The current page of the member player list, counted from 1 and bounded by
    /// LegionManager.m_iPlayerListPageNum.
    /// </summary>
    private int m_iCurPlayerListPageNum;

    /// <summary>
    /// A reusable buffer for the corps grid. It is cleared and refilled on each redraw, holding the
    /// real corps followed by placeholder rows.
    /// </summary>
    private List<p_legion_corps_toc> m_lstViewCorps;

    private GameObject m_goBubble;

    private Text m_txtBubble;

    /// <summary>
    /// The minimum corps fighting value needed to create a legion. Init reads it from the config
    /// key create_legion_reqfighting, and OnClkLegionMy compares it with
    /// CorpsDataManager.GetFightting().
    /// </summary>
    private int CREATE_LEGION_FIGHTING;

    public PanelLegion()
    {
        // Registers the prefab and resources for preloading. The three Item prefabs are the row
        // renderers that Init attaches to the data grids, and the Legion atlas supplies the badge
        // sprites UpdateHomePage loads.
        this.SetPanelPrefabPath("UI/Legion/PanelLegion");
        this.AddPreLoadRes("UI/Legion/PanelLegion", EResType.UI);
        this.AddPreLoadRes("UI/Legion/ItemLegion", EResType.UI);
        this.AddPreLoadRes("UI/Legion/ItemMrbCorps", EResType.UI);
        this.AddPreLoadRes("UI/Legion/ItemMrbPlayer", EResType.UI);
        this.AddPreLoadRes("Atlas/Legion", EResType.Atlas);
        this.AddPreLoadRes("Atlas/Corps", EResType.Atlas);
    }

    public override void Init()
    {
        // Caches every child that later methods use. The scene paths are fixed, so renaming a
        // child in the prefab makes Find return null here.
        this.CREATE_LEGION_FIGHTING = ConfigMisc.GetInt("create_legion_reqfighting");
        this.m_legionData = LegionManager.m_legionData;
        this.m_toggleLegionList = this.m_tran.Find("ToggleLegionList").GetComponent<Toggle>();
        this.m_toggleLegionMembers = this.m_tran.Find("ToggleLegionMembers").GetComponent<Toggle>();
        this.m_toggleLegionHomepage = this.m_tran.Find("ToggleLegionHomepage").GetComponent<Toggle>();
        this.m_goLegionList = this.m_tran.Find("frame_legion_list").gameObject;
        this.m_goLegionMembers = this.m_tran.Find("frame_legion_members").gameObject;
        this.m_goLegionHomepage = this.m_tran.Find("frame_legion_homepage").gameObject;
        this.m_goMrbFrameCorps = this.m_tran.Find("frame_legion_members/frame_corps").gameObject;
        this.m_goMrbFramePlayer = this.m_tran.Find("frame_legion_members/frame_player").gameObject;
        this.m_btnApply = this.m_tran.Find("frame_legion_homepage/apply").GetComponent<Button>();
        this.m_btnAuthorrize = this.m_tran.Find("frame_legion_members/frame_corps/operation/give_position").GetComponent<Button>();
        this.m_btnKickout = this.m_tran.Find("frame_legion_members/frame_corps/operation/kick_out").GetComponent<Button>();
        this.m_btnQuit = this.m_tran.Find("frame_legion_homepage/quit").GetComponent<Button>();
        // The DataGrid is added at runtime and then fetched back with GetComponent. Each grid then
        // gets its row prefab and item class and loops its rows.
        this.m_tran.Find("frame_legion_list/ScrollDataGrid/content").gameObject.AddComponent<DataGrid>();
        this.m_legionListDataGrid = this.m_tran.Find("frame_legion_list/ScrollDataGrid/content").GetComponent<DataGrid>();
        this.m_legionListDataGrid.SetItemRender(ResourceManager.LoadUIRef("UI/Legion/ItemLegion"), typeof(ItemLegionInfo));
        this.m_legionListDataGrid.useLoopItems = true;
        this.m_iCurLegionListPageNum = 1;
        this.m_txtLegionName = this.m_tran.Find("frame_legion_homepage/icon_kuang/name").GetComponent<Text>();
        this.m_imgBadge = this.m_tran.Find("frame_legion_homepage/icon_kuang/badge").GetComponent<Image>();
        this.m_txtLegionId = this.m_tran.Find("frame_legion_homepage/legion_data/legion_id/value").GetComponent<Text>();
        this.m_txtLegionLvl = this.m_tran.Find("frame_legion_homepage/legion_data/legion_lvl/value").GetComponent<Text>();
        this.m_txtLegionCapacity = this.m_tran.Find("frame_legion_homepage/legion_data/legion_capacity/value").GetComponent<Text>();
        this.m_txtLegionActiveness = this.m_tran.Find("frame_legion_homepage/legion_data/legion_activeness/value").GetComponent<Text>();
        this.m_txtLegionNotice = this.m_tran.Find("frame_legion_homepage/bulitin/content").GetComponent<Text>();
        this.m_goLeader = this.m_tran.Find("frame_legion_homepage/official/leader").gameObject;
        this.m_goViceLeader[0] = this.m_tran.Find("frame_legion_homepage/official/vice_leader_1").gameObject;
        this.m_goViceLeader[1] = this.m_tran.Find("frame_legion_homepage/official/vice_leader_2").gameObject;
        this.m_goBubble = this.m_tran.Find("frame_legion_homepage/apply/bubble_tip").gameObject;
        this.m_txtBubble = this.m_tran.Find("frame_legion_homepage/apply/bubble_tip/Text").GetComponent<Text>();
        this.m_tran.Find("frame_legion_members/frame_corps/ScrollDataCorps/content").gameObject.AddComponent<DataGrid>();
        this.m_corpsListDataGrid = this.m_tran.Find("frame_legion_members/frame_corps/ScrollDataCorps/content").GetComponent<DataGrid>();
        this.m_corpsListDataGrid.SetItemRender(ResourceManager.LoadUIRef("UI/Legion/ItemMrbCorps"), typeof(ItemMrbCorpsInfo));
        this.m_corpsListDataGrid.useLoopItems = true;
        this.m_tran.Find("frame_legion_members/frame_player/ScrollDataPlayer/content").gameObject.AddComponent<DataGrid>();
        this.m_memberListDataGrid = this.m_tran.Find("frame_legion_members/frame_player/ScrollDataPlayer/content").GetComponent<DataGrid>();
        this.m_memberListDataGrid.SetItemRender(ResourceManager.LoadUIRef("UI/Legion/ItemMrbPlayer"), typeof(ItemMrbPlayerInfo));
        this.m_memberListDataGrid.useLoopItems = true;
        this.m_iCurPlayerListPageNum = 1;
        // Page counters start at 1 to match LegionManager's page keys. The corps buffer is created
        // once here and reused.
        this.m_lstViewCorps = new List<p_legion_corps_toc>();
    }

    public override void Update()
    {
    }

    /// <summary>
    /// Binds clicks through UGUIClickHandler rather than the Toggle or Button callbacks. This needs
    /// m_goLeader and m_goViceLeader, which Init assigns, so Init must run first.
    /// </summary>
    public override void InitEvent()
    {
        // All three tab toggles share one handler, which tells them apart by GameObject name.
        // Renaming a toggle in the prefab therefore stops its tab from switching.
        UGUIClickHandler.Get(this.m_tran.Find("ToggleLegionList").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClkToggleFrame);
        UGUIClickHandler.Get(this.m_tran.Find("ToggleLegionMembers").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClkToggleFrame);
        UGUIClickHandler.Get(this.m_tran.Find("ToggleLegionHomepage").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClkToggleFrame);
        UGUIClickHandler.Get(this.m_tran.Find("frame_legion_homepage/log").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClkLegionLog);
        UGUIClickHandler.Get(this.m_tran.Find("frame_legion_homepage/apply").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClkLegionApply);
        UGUIClickHandler.Get(this.m_tran.Find("frame_legion_homepage/quit").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClkLegionQuit);
        UGUIClickHandler.Get(this.m_tran.Find("frame_legion_homepage/bulitin/edit").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClkBulitinModify);
        UGUIClickHandler.Get(this.m_tran.Find("frame_legion_members/frame_corps/operation/look_up").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClkMemberFrame);
        UGUIClickHandler.Get(this.m_tran.Find("frame_legion_members/frame_corps/operation/corps_info").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnCorpsLookUp);
        UGUIClickHandler.Get(this.m_tran.Find("frame_legion_members/frame_corps/operation/kick_out").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClkMemberKickout);
        UGUIClickHandler.Get(this.m_tran.Find("frame_legion_members/frame_corps/operation/give_position").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClkMemberAuthorize);
        // The corps view's look_up and the player view's return_list both call OnClkMemberFrame,
        // which just flips the current member sub-view.
        UGUIClickHandler.Get(this.m_tran.Find("frame_legion_members/frame_player/operation/return_list").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClkMemberFrame);
        UGUIClickHandler.Get(this.m_tran.Find("frame_legion_members/frame_player/operation/look_up").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClkPlayerLookup);
        UGUIClickHandler.Get(this.m_tran.Find("frame_legion_members/frame_player/operation/page/left").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClkPlayerListPagedown);
        UGUIClickHandler.Get(this.m_tran.Find("frame_legion_members/frame_player/operation/page/right").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClkPlayerListPageup);
        UGUIClickHandler.Get(this.m_tran.Find("frame_legion_list/operation/search_btn").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClkLegionFind);
        UGUIClickHandler.Get(this.m_tran.Find("frame_legion_list/operation/look_up").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClkLegionLookup);
        UGUIClickHandler.Get(this.m_tran.Find("frame_legion_list/operation/my_legion").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClkLegionMy);
        UGUIClickHandler.Get(this.m_tran.Find("frame_legion_list/operation/add_in").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClkLegionAdd);
        UGUIClickHandler.Get(this.m_tran.Find("frame_legion_list/operation/page/left").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClkLegionListdown);
        UGUIClickHandler.Get(this.m_tran.Find("frame_legion_list/operation/page/right").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClkLegionListPageup);
        // The official slots pass their own GameObject as target. OnClkManager reads the id text
        // that UpdateHomePage wrote into the slot.
        UGUIClickHandler.Get(this.m_goLeader).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClkManager);
        UGUIClickHandler.Get(this.m_goViceLeader[0]).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClkManager);
        UGUIClickHandler.Get(this.m_goViceLeader[1]).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClkManager);
        // Redraws the homepage portrait when the local player's icon changes.
        this.AddEventListener("ui_role_icon_changed", new EventCallback(this.OnChangePlayerIcon));
    }

    public override void OnShow()
    {
        // Each show asks for the first page of the legion list and re-picks the frame from the
        // current legion state.
        LegionManager.RequestLegionList(1);
        this.UpdateView();
    }

    public override void OnHide()
    {
    }

    public override void OnBack()
    {
        // Back navigation always opens PanelSocity.
        UIManager.ShowPanel<PanelSocity>(null);
    }

    public override void OnDestroy()
    {
    }

    /// <summary>
    /// Without a legion (legion_id 0) the member and homepage tabs are greyed and the directory is
    /// forced. With one, the tabs are restored and the last tab is re-entered, which rebuilds its
    /// content from current data.
    /// </summary>
    public void UpdateView()
    {
        if (LegionManager.m_legionData.legion_id == 0L)
        {
            Util.SetGrayShader(this.m_toggleLegionMembers);
            Util.SetGrayShader(this.m_toggleLegionHomepage);
            this.SwitchFrame(PanelLegion.FRAME_TYPE.TYPE_LEGION_LIST);
        }
        else
        {
            Util.SetNormalShader(this.m_toggleLegionMembers);
            Util.SetNormalShader(this.m_toggleLegionHomepage);
            this.SwitchFrame(this.m_curFrame);
        }
    }

    /// <summary>
    /// Does something only when the homepage is showing and the local player is a legion manager.
    /// It patches the icon on the player's own cached entry in LegionManager.m_lstManager and
    /// redraws, with no server request.
    /// </summary>
    private void OnChangePlayerIcon()
    {
        if (this.m_curFrame != PanelLegion.FRAME_TYPE.TYPE_HOMEPAGE)
        {
            return;
        }
        if (!LegionManager.IsManager())
        {
            return;
        }
        p_legion_corps_toc myselfManager = this.GetMyselfManager();
        if (myselfManager != null)
        {
            myselfManager.leader_icon = PlayerSystem.roleData.icon;
            this.UpdateHomePage();
        }
    }

    /// <summary>
    /// Fills the homepage from m_legionData and LegionManager.m_lstManager. The badge sprite name
    /// is "badge_" followed by logo_icon, and the level caption comes from the level config row for
    /// the current activeness.
    /// </summary>
    private void UpdateHomePage()
    {
        this.m_txtLegionName.text = this.m_legionData.name;
        string text = "badge_" + this.m_legionData.logo_icon;
        ExtendFuncHelper.SetSprite(this.m_imgBadge, ResourceManager.LoadSprite("Legion", text), string.Empty);
        this.m_txtLegionId.text = this.m_legionData.legion_id.ToString();
        this.m_txtLegionLvl.text = LegionManager.GetConfigLegionLevelLine(this.m_legionData.activeness).Disp;
        // Shows members over maximum members. For example, sum_mrb 25 with capacity 3 prints "25/"
        // followed by 3 times CorpsDataManager.CORPS_PLAYER_NUM, so the maximum is a count of
        // corps times players per corps.
        this.m_txtLegionCapacity.text = string.Concat(new object[]
        {
            this.m_legionData.sum_mrb,
            "/",
            this.m_legionData.capacity * CorpsDataManager.CORPS_PLAYER_NUM
        });
        // Shows current activeness over the threshold that LegionManager.GetUpgradeActiveness
        // returns for that activeness.
        this.m_txtLegionActiveness.text = string.Concat(new object[]
        {
            this.m_legionData.activeness,
            "/",
            LegionManager.GetUpgradeActiveness(this.m_legionData.activeness)
        });
        this.m_txtLegionNotice.text = this.m_legionData.notice;
        // The quit button looks active only for corps leaders, the same condition OnClkLegionQuit
        // checks first. The handler still runs for others and shows a tip.
        if (CorpsDataManager.IsLeader())
        {
            Util.SetNormalShader(this.m_btnQuit);
        }
        else
        {
            Util.SetGrayShader(this.m_btnQuit);
        }
        GameObject[] array = new GameObject[]
        {
            this.m_goLeader,
            this.m_goViceLeader[0],
            this.m_goViceLeader[1]
        };
        // Clears all three official slots to the unknown placeholder first, so a slot whose
        // manager is gone doesn't keep an old name or portrait.
        for (int i = 0; i < array.Length; i++)
        {
            ExtendFuncHelper.TrySetActive(array[i].transform.FindChild("head").gameObject, false);
            array[i].transform.FindChild("name").GetComponent<Text>().text = string.Empty;
            ExtendFuncHelper.TrySetActive(array[i].transform.FindChild("unknow").gameObject, true);
        }
        // Counts vice leaders seen so far. The first manager with post 2 fills m_goViceLeader[0]
        // and the second fills [1].
        int viceIndex = 0;
        for (int j = 0; j < LegionManager.m_lstManager.Count; j++)
        {
            p_legion_corps_toc manager = LegionManager.m_lstManager[j];
            GameObject gameObject = null;
            // Post 1 goes to the leader slot and post 2 to the next vice slot. Any other post
            // leaves gameObject null, and that manager isn't shown.
            if (manager.legion_post == 1)
            {
                gameObject = this.m_goLeader;
            }
            else if (manager.legion_post == 2)
            {
                gameObject = this.m_goViceLeader[viceIndex];
                viceIndex++;
            }
            if (gameObject != null)
            {
                gameObject.transform.FindChild("name").GetComponent<Text>().text = manager.leader_name;
                ExtendFuncHelper.TrySetActive(gameObject.transform.FindChild("head").gameObject, true);
                ExtendFuncHelper.TrySetActive(gameObject.transform.FindChild("unknow").gameObject, false);
                ExtendFuncHelper.SetSprite(gameObject.transform.FindChild("head").GetComponent<Image>(), ResourceManager.LoadRoleIconBig(manager.leader_icon, 0), string.Empty);
                gameObject.transform.FindChild("head").GetComponent<Image>().SetNativeSize();
                // Stores the manager's id as text on the slot. OnClkManager parses this text to
                // know whom to view.
                gameObject.transform.FindChild("id").GetComponent<Text>().text = manager.leader_id.ToString();
            }
        }
        // Managers get an active apply button and a bubble with the count of pending applications,
        // hidden when the count is 0. Everyone else gets a greyed button and no bubble.
        if (LegionManager.IsManager())
        {
            Util.SetNormalShader(this.m_btnApply);
            if (this.m_legionData.m_lstApply.Count > 0)
            {
                ExtendFuncHelper.TrySetActive(this.m_goBubble, true);
                this.m_txtBubble.text = this.m_legionData.m_lstApply.Count.ToString();
            }
            else
            {
                ExtendFuncHelper.TrySetActive(this.m_goBubble, false);
            }
        }
        else
        {
            Util.SetGrayShader(this.m_btnApply);
            ExtendFuncHelper.TrySetActive(this.m_goBubble, false);
        }
        // If the application popup is already open, it is refreshed with the same list so its
        // count matches the bubble.
        if (UIManager.IsOpen<PanelLegionApply>())
        {
            UIManager.GetPanel<PanelLegionApply>().UpdateView(LegionManager.m_legionData.m_lstApply);
        }
    }

    /// <summary>
    /// Reads the role id back from the clicked slot's id text and asks PlayerFriendData to show
    /// that player.
    /// </summary>
    protected void OnClkManager(GameObject target, PointerEventData eventData)
    {
        if (target == null)
        {
            return;
        }
        long roleId = long.Parse(target.transform.FindChild("id").GetComponent<Text>().text);
        PlayerFriendData.ViewPlayer(roleId);
    }

    /// <summary>
    /// A linear scan of the manager list for the local role id. It returns the first match, or null
    /// if the player holds no post.
    /// </summary>
    private p_legion_corps_toc GetMyselfManager()
    {
        for (int i = 0; i < LegionManager.m_lstManager.Count; i++)
        {
            if (LegionManager.m_lstManager[i].leader_id == PlayerSystem.roleId)
            {
                return LegionManager.m_lstManager[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Only the legion leader sees the authorize and kick buttons as active. The click handlers
    /// check IsLeader again before they act.
    /// </summary>
    private void UpdateLegionMember()
    {
        if (LegionManager.IsLeader(PlayerSystem.roleId))
        {
            Util.SetNormalShader(this.m_btnAuthorrize);
            Util.SetNormalShader(this.m_btnKickout);
        }
        else
        {
            Util.SetGrayShader(this.m_btnAuthorrize);
            Util.SetGrayShader(this.m_btnKickout);
        }
        if (this.m_curMrbFrame == PanelLegion.MEMBER_FRAME_TYPE.TYPE_CORPS)
        {
            ExtendFuncHelper.TrySetActive(this.m_goMrbFrameCorps, true);
            ExtendFuncHelper.TrySetActive(this.m_goMrbFramePlayer, false);
            this.m_lstViewCorps.Clear();
            this.m_lstViewCorps.AddRange(this.m_legionData.m_lstCorps);
            // Compares the corps limit from the level config row for the current activeness with
            // the current capacity to decide whether an enlarge slot is offered.
            int maxCorps = LegionManager.GetConfigLegionLevelLine(this.m_legionData.activeness).MaxCorps;
            bool canEnlarge = false;
            if (maxCorps - this.m_legionData.capacity > 0)
            {
                canEnlarge = true;
            }
            // Pads the grid with empty slots up to capacity, marked with corps_id 0, then adds one
            // enlarge slot marked with corps_id -1. Example: capacity 4, 2 corps and a MaxCorps of
            // 5 give 2 real rows, 2 empty rows and 1 enlarge row. With capacity equal to MaxCorps
            // the enlarge row is left out, and when there are more corps than capacity no padding
            // is added.
            int emptyCount = this.m_legionData.capacity - this.m_legionData.m_lstCorps.Count;
            if (emptyCount > 0)
            {
                for (int i = 0; i < emptyCount; i++)
                {
                    p_legion_corps_toc emptySlot = new p_legion_corps_toc();
                    emptySlot.corps_id = 0L;
                    this.m_lstViewCorps.Add(emptySlot);
                }
            }
            if (canEnlarge)
            {
                p_legion_corps_toc enlargeSlot = new p_legion_corps_toc();
                enlargeSlot.corps_id = -1L;
                this.m_lstViewCorps.Add(enlargeSlot);
            }
            // The grid gets a fresh array each time, so later edits to m_lstViewCorps don't reach
            // rows already shown.
            this.m_corpsListDataGrid.Data = this.m_lstViewCorps.ToArray();
            return;
        }
        if (this.m_curMrbFrame == PanelLegion.MEMBER_FRAME_TYPE.TYPE_PLAYER)
        {
            ExtendFuncHelper.TrySetActive(this.m_goMrbFrameCorps, false);
            ExtendFuncHelper.TrySetActive(this.m_goMrbFramePlayer, true);
            // A cached player page is shown directly. Otherwise a request goes out and the grid
            // keeps its old rows, but the page label is updated either way.
            if (LegionManager.m_dicPlayerList.ContainsKey(this.m_iCurPlayerListPageNum))
            {
                List<p_legion_member_toc> list = LegionManager.m_dicPlayerList[this.m_iCurPlayerListPageNum];
                this.m_memberListDataGrid.Data = list.ToArray();
            }
            else
            {
                LegionManager.RequestPlayerList(this.m_iCurPlayerListPageNum, true);
            }
            this.ResetPlayerListPage();
        }
    }

    private void UpdateLegionList()
    {
        // The my_legion button's caption switches between a create caption and a my-legion
        // caption, matching the two branches of OnClkLegionMy.
        if (LegionManager.m_legionData.legion_id == 0L)
        {
            this.m_goLegionList.transform.FindChild("operation/my_legion/Text").GetComponent<Text>().text = "Создать Корпус";
        }
        else
        {
            this.m_goLegionList.transform.FindChild("operation/my_legion/Text").GetComponent<Text>().text = "Мой корпус";
        }
        // Nothing is redrawn when the current page isn't cached. The grid and the page label keep
        // showing the previous page.
        if (LegionManager.m_dicLegion.ContainsKey(this.m_iCurLegionListPageNum))
        {
            this.ResetLegionListPage();
            List<BaseLegionData> list = LegionManager.m_dicLegion[this.m_iCurLegionListPageNum];
            this.m_legionListDataGrid.Data = list.ToArray();
            // Uses up the search key set by OnClkLegionMy. An id match wins and stops the scan,
            // while a name match keeps scanning, so the last matching name is used. Example: ids
            // 5, 9, 12 with names "12", "x", "y" and key "12" set nameIndex to 0 at i=0, then find
            // id 12 at i=2, so row 2 is selected and scrolled to.
            if (!string.IsNullOrEmpty(PanelLegion.search_legion_key))
            {
                string text = PanelLegion.search_legion_key;
                // Cleared before the scan, so a key is used at most once even if no row matches.
                PanelLegion.search_legion_key = null;
                int idIndex = -1;
                int nameIndex = -1;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].data.legion_id.ToString() == text)
                    {
                        idIndex = i;
                        break;
                    }
                    if (list[i].data.name == text)
                    {
                        nameIndex = i;
                    }
                }
                int foundIndex = (idIndex != -1) ? idIndex : nameIndex;
                if (foundIndex != -1)
                {
                    this.m_legionListDataGrid.Select(foundIndex);
                    this.m_legionListDataGrid.ResetScrollPosition(foundIndex, false);
                }
            }
        }
    }

    /// <summary>
    /// Stores the new tab first, then turns every toggle and frame off before enabling the chosen
    /// one. This keeps exactly one frame visible and rebuilds that frame's content each time.
    /// </summary>
    protected void SwitchFrame(PanelLegion.FRAME_TYPE eType)
    {
        this.m_curFrame = eType;
        this.m_toggleLegionList.isOn = false;
        this.m_toggleLegionMembers.isOn = false;
        this.m_toggleLegionHomepage.isOn = false;
        ExtendFuncHelper.TrySetActive(this.m_goLegionList, false);
        ExtendFuncHelper.TrySetActive(this.m_goLegionMembers, false);
        ExtendFuncHelper.TrySetActive(this.m_goLegionHomepage, false);
        if (this.m_curFrame == PanelLegion.FRAME_TYPE.TYPE_HOMEPAGE)
        {
            this.m_toggleLegionHomepage.isOn = true;
            ExtendFuncHelper.TrySetActive(this.m_goLegionHomepage, true);
            this.UpdateHomePage();
        }
        else if (this.m_curFrame == PanelLegion.FRAME_TYPE.TYPE_MEMBER_LIST)
        {
            this.m_toggleLegionMembers.isOn = true;
            ExtendFuncHelper.TrySetActive(this.m_goLegionMembers, true);
            this.UpdateLegionMember();
        }
        else if (this.m_curFrame == PanelLegion.FRAME_TYPE.TYPE_LEGION_LIST)
        {
            this.m_toggleLegionList.isOn = true;
            ExtendFuncHelper.TrySetActive(this.m_goLegionList, true);
            this.UpdateLegionList();
        }
    }

    /// <summary>
    /// Toggle clicks for the homepage and member tabs are refused while legion_id is 0. The code
    /// then puts the directory toggle back on and the clicked one off, and shows a tip saying the
    /// player hasn't joined a legion.
    /// </summary>
    protected void OnClkToggleFrame(GameObject target, PointerEventData eventData)
    {
        if (target.name == "ToggleLegionHomepage")
        {
            if (LegionManager.m_legionData.legion_id == 0L)
            {
                this.m_toggleLegionList.isOn = true;
                this.m_toggleLegionHomepage.isOn = false;
                TipsManager.Instance.showTips("Вы не вступили в Корпус!", default(Vector4), default(Vector2), 3);
            }
            else
            {
                this.SwitchFrame(PanelLegion.FRAME_TYPE.TYPE_HOMEPAGE);
            }
        }
        else if (target.name == "ToggleLegionMembers")
        {
            if (LegionManager.m_legionData.legion_id == 0L)
            {
                this.m_toggleLegionList.isOn = true;
                this.m_toggleLegionMembers.isOn = false;
                TipsManager.Instance.showTips("Вы не вступили в Корпус!", default(Vector4), default(Vector2), 3);
            }
            else
            {
                this.SwitchFrame(PanelLegion.FRAME_TYPE.TYPE_MEMBER_LIST);
            }
        }
        else if (target.name == "ToggleLegionList")
        {
            this.SwitchFrame(PanelLegion.FRAME_TYPE.TYPE_LEGION_LIST);
        }
    }

    /// <summary>
    /// Opens the log popup over this panel, passing the legion's log list.
    /// </summary>
    protected void OnClkLegionLog(GameObject target, PointerEventData eventData)
    {
        UIManager.PopPanel<PanelLegionLog>(new object[]
        {
            this.m_legionData.m_lstLog
        }, true, this, LayerType.POP, 0.75f);
    }

    /// <summary>
    /// Returns silently without a legion, without a corps, or if the player's corps isn't in the
    /// legion's corps list. Only corps with legion_post 1 or 2, the leader and vice posts shown on
    /// the homepage, may open the application popup.
    /// </summary>
    protected void OnClkLegionApply(GameObject target, PointerEventData eventData)
    {
        if (LegionManager.m_legionData.legion_id == 0L)
        {
            return;
        }
        if (CorpsDataManager.m_corpsData.corps_id == 0L)
        {
            return;
        }
        p_legion_corps_toc corps = LegionManager.GetCorps(CorpsDataManager.m_corpsData.corps_id);
        if (corps == null)
        {
            return;
        }
        if (corps.legion_post > 2)
        {
            TipsManager.Instance.showTips("Нет права принять заявку", default(Vector4), default(Vector2), 3);
            return;
        }
        UIManager.PopPanel<PanelLegionApply>(new object[]
        {
            LegionManager.m_legionData.m_lstApply
        }, true, this, LayerType.POP, 0.75f);
    }

    /// <summary>
    /// Only corps leaders may leave. A legion leader whose legion still has other corps is told to
    /// hand the post over first. A legion leader whose corps is the only one is asked to confirm a
    /// dismiss, and any other corps leader is asked to confirm a plain quit. The message goes out
    /// only when the dialog is confirmed.
    /// </summary>
    protected void OnClkLegionQuit(GameObject target, PointerEventData eventData)
    {
        if (LegionManager.m_legionData.legion_id == 0L)
        {
            return;
        }
        if (!CorpsDataManager.IsLeader())
        {
            TipsManager.Instance.showTips("Только Глава отряда может покинуть Корпус!", default(Vector4), default(Vector2), 3);
            return;
        }
        if (LegionManager.IsLeader(PlayerSystem.roleId))
        {
            // Example: a legion leader with 3 corps is blocked here, while one with a single corps
            // reaches the dismiss confirmation.
            if (LegionManager.m_legionData.m_lstCorps.Count > 1)
            {
                UIManager.ShowTipPanel("Перед уходом Глава передаёт пост", (string)null);
                return;
            }
            string desc = "Вы действительно хотите распустить этот Корпус?\n Его не вернуть, опыт обнулится. Уверены?";
            UIManager.ShowTipPanel(desc, delegate
            {
                NetLayer.Send(new tos_legion_dismiss());
            }, null, true, true, "ОК", "Отмена");
        }
        else
        {
            string desc2 = "Покинуть Корпус?";
            UIManager.ShowTipPanel(desc2, delegate
            {
                NetLayer.Send(new tos_legion_quit());
            }, null, true, true, "ОК", "Отмена");
        }
    }

    /// <summary>
    /// Takes a toc_legion_quit, shows a confirmation tip and passes control to
    /// LegionManager.OnLeaveLegion.
    /// </summary>
    private static void Toc_legion_quit(toc_legion_quit proto)
    {
        TipsManager.Instance.showTips("Вы уже покинули Корпус!", default(Vector4), default(Vector2), 3);
        LegionManager.OnLeaveLegion();
    }

    protected void OnClkMemberFrame(GameObject target, PointerEventData eventData)
    {
        if (this.m_curMrbFrame == PanelLegion.MEMBER_FRAME_TYPE.TYPE_CORPS)
        {
            this.m_curMrbFrame = PanelLegion.MEMBER_FRAME_TYPE.TYPE_PLAYER;
        }
        else
        {
            this.m_curMrbFrame = PanelLegion.MEMBER_FRAME_TYPE.TYPE_CORPS;
        }
        this.UpdateLegionMember();
    }

    /// <summary>
    /// Writes the current page over the total pages, for example "2/5".
    /// </summary>
    protected void ResetPlayerListPage()
    {
        this.m_tran.Find("frame_legion_members/frame_player/operation/page/page").GetComponent<Text>().text = this.m_iCurPlayerListPageNum + "/" + LegionManager.m_iPlayerListPageNum;
    }

    /// <summary>
    /// Moves forward one player page, refusing past LegionManager.m_iPlayerListPageNum. Example: on
    /// page 3 of 3 the tip appears and the counter stays at 3.
    /// </summary>
    protected void OnClkPlayerListPageup(GameObject target, PointerEventData eventData)
    {
        if (this.m_iCurPlayerListPageNum >= LegionManager.m_iPlayerListPageNum)
        {
            TipsManager.Instance.showTips("Уже последняя страница", default(Vector4), default(Vector2), 3);
            return;
        }
        this.m_iCurPlayerListPageNum++;
        this.OnChangePlayerListPageNum();
    }

    /// <summary>
    /// Moves back one player page and won't go below 1.
    /// </summary>
    protected void OnClkPlayerListPagedown(GameObject target, PointerEventData eventData)
    {
        if (this.m_iCurPlayerListPageNum <= 1)
        {
            TipsManager.Instance.showTips("Уже первая страница", default(Vector4), default(Vector2), 3);
            return;
        }
        this.m_iCurPlayerListPageNum--;
        this.OnChangePlayerListPageNum();
    }

    /// <summary>
    /// If the page number is a key of LegionManager.m_dicLegion, it redraws through
    /// UpdateLegionMember, which itself requests the player page when that page isn't cached.
    /// Otherwise it requests the player page directly.
    /// </summary>
    protected void OnChangePlayerListPageNum()
    {
        if (LegionManager.m_dicLegion.ContainsKey(this.m_iCurPlayerListPageNum))
        {
            this.UpdateLegionMember();
            return;
        }
        LegionManager.RequestPlayerList(this.m_iCurPlayerListPageNum, true);
    }

    /// <summary>
    /// Needs a selected row. Selecting the local player does nothing and shows no message.
    /// </summary>
    protected void OnClkPlayerLookup(GameObject target, PointerEventData eventData)
    {
        p_legion_member_toc member = this.m_memberListDataGrid.SelectedData<p_legion_member_toc>();
        if (member == null)
        {
            UIManager.ShowTipPanel("Выберите кого проверить", (string)null);
            return;
        }
        if (member.id == PlayerSystem.roleId)
        {
            return;
        }
        PlayerFriendData.ViewPlayer(member.id);
    }

    /// <summary>
    /// Takes a toc_player_view_player and does nothing if a player info popup is already open, so
    /// repeated replies don't stack popups. It passes the current content panel along with the
    /// data.
    /// </summary>
    private void Toc_player_view_player(toc_player_view_player data)
    {
        if (UIManager.IsOpen<PanelMainPlayerInfo>())
        {
            return;
        }
        UIManager.PopPanel<PanelMainPlayerInfo>(new object[]
        {
            data,
            UIManager.CurContentPanel
        }, true, this, LayerType.Chat, 0.75f);
    }

    /// <summary>
    /// Uses the same post check as OnClkLegionApply: the player's corps must be in the legion with
    /// legion_post 1 or 2.
    /// </summary>
    protected void OnClkBulitinModify(GameObject target, PointerEventData eventData)
    {
        if (CorpsDataManager.m_corpsData.corps_id == 0L)
        {
            return;
        }
        p_legion_corps_toc corps = LegionManager.GetCorps(CorpsDataManager.m_corpsData.corps_id);
        if (corps == null)
        {
            return;
        }
        if (corps.legion_post > 2)
        {
            TipsManager.Instance.showTips("Нет прав изменить анонс", default(Vector4), default(Vector2), 3);
            return;
        }
        UIManager.PopPanel<PanelLegionBulitin>(null, true, this, LayerType.POP, 0.75f);
    }

    /// <summary>
    /// Sends a view request for the selected corps. Selecting the player's own corps does nothing,
    /// and the reply is shown by Toc_corps_view_info.
    /// </summary>
    protected void OnCorpsLookUp(GameObject target, PointerEventData eventData)
    {
        p_legion_corps_toc corps = this.m_corpsListDataGrid.SelectedData<p_legion_corps_toc>();
        if (corps == null)
        {
            TipsManager.Instance.showTips("Выберите отряд для проверки", default(Vector4), default(Vector2), 3);
            return;
        }
        if (corps.corps_id == CorpsDataManager.m_corpsData.corps_id)
        {
            return;
        }
        NetLayer.Send(new tos_corps_view_info
        {
            corps_id = corps.corps_id
        });
    }

    private void Toc_corps_view_info(toc_corps_view_info proto)
    {
        UIManager.PopPanel<PanelCorpsView>(new object[]
        {
            proto
        }, true, this, LayerType.POP, 0.75f);
    }

    /// <summary>
    /// Checks run in order: a selection exists, it isn't the player's own corps, and the player is
    /// the legion leader. Only then does the authorize popup open with the selected corps.
    /// </summary>
    protected void OnClkMemberAuthorize(GameObject target, PointerEventData eventData)
    {
        p_legion_corps_toc corps = this.m_corpsListDataGrid.SelectedData<p_legion_corps_toc>();
        if (corps == null)
        {
            UIManager.ShowTipPanel("Сначала выберите отряд", (string)null);
            return;
        }
        if (corps.corps_id == CorpsDataManager.m_corpsData.corps_id)
        {
            return;
        }
        if (!LegionManager.IsLeader(PlayerSystem.roleId))
        {
            TipsManager.Instance.showTips("Только Глава Корпуса назначает на пост", default(Vector4), default(Vector2), 3);
            return;
        }
        UIManager.PopPanel<PanelLegionAuthorize>(new object[]
        {
            corps
        }, true, this, LayerType.POP, 0.75f);
    }

    /// <summary>
    /// Checks run in order: a selection exists, it isn't the player's own corps, and the player is
    /// the legion leader. The corps is removed only after the confirmation dialog.
    /// </summary>
    protected void OnClkMemberKickout(GameObject target, PointerEventData eventData)
    {
        p_legion_corps_toc item = this.m_corpsListDataGrid.SelectedData<p_legion_corps_toc>();
        if (item == null)
        {
            TipsManager.Instance.showTips("Выберите отряд для исключения", default(Vector4), default(Vector2), 3);
            return;
        }
        if (item.corps_id == CorpsDataManager.m_corpsData.corps_id)
        {
            TipsManager.Instance.showTips("Вы не можете исключить свой отряд", default(Vector4), default(Vector2), 3);
            return;
        }
        if (!LegionManager.IsLeader(PlayerSystem.roleId))
        {
            TipsManager.Instance.showTips("Исключать игроков может только Глава", default(Vector4), default(Vector2), 3);
            return;
        }
        string desc = string.Format("Исключить отряд {0} из Корпуса?", item.name);
        // The callback captures item, so the kick targets the corps selected at click time even if
        // the grid selection changes before confirming.
        UIManager.ShowTipPanel(desc, delegate
        {
            NetLayer.Send(new tos_legion_kick_corps
            {
                corps_id = item.corps_id
            });
        }, null, true, true, "ОК", "Отмена");
    }

    /// <summary>
    /// Takes a toc_legion_kick_corps and only shows a tip. The corps list is not changed here.
    /// </summary>
    private static void Toc_legion_kick_corps(toc_legion_kick_corps proto)
    {
        TipsManager.Instance.showTips("Отряд исключён!", default(Vector4), default(Vector2), 3);
    }

    protected void OnClkLegionFind(GameObject target, PointerEventData eventData)
    {
        UIManager.PopPanel<PanelFindLegion>(null, true, this, LayerType.POP, 0.75f);
    }

    /// <summary>
    /// Requests full info for the selected legion by id. Toc_legion_view_info opens PanelLegionView
    /// with the reply.
    /// </summary>
    protected void OnClkLegionLookup(GameObject target, PointerEventData eventData)
    {
        BaseLegionData baseLegionData = this.m_legionListDataGrid.SelectedData<BaseLegionData>();
        if (baseLegionData == null)
        {
            UIManager.ShowTipPanel("Выберите Корпус", (string)null);
            return;
        }
        NetLayer.Send(new tos_legion_view_info
        {
            legion_id = baseLegionData.data.legion_id
        });
    }

    private void Toc_legion_view_info(toc_legion_view_info proto)
    {
        UIManager.PopPanel<PanelLegionView>(new object[]
        {
            proto
        }, true, this, LayerType.POP, 0.75f);
    }

    /// <summary>
    /// Without a legion it opens creation, but only for a corps leader whose fighting value reaches
    /// CREATE_LEGION_FIGHTING. Example: with a threshold of 5000, a corps at 4999 gets the tip.
    /// With a legion it searches for its own legion.
    /// </summary>
    protected void OnClkLegionMy(GameObject target, PointerEventData eventData)
    {
        if (LegionManager.m_legionData.legion_id == 0L)
        {
            if (!CorpsDataManager.IsLeader())
            {
                TipsManager.Instance.showTips("Лишь Капитан может отвечать на заявки", default(Vector4), default(Vector2), 3);
                return;
            }
            if (CorpsDataManager.GetFightting() < this.CREATE_LEGION_FIGHTING)
            {
                TipsManager.Instance.showTips(string.Format("Очков взноса отряда для создания корпуса: {0} ", this.CREATE_LEGION_FIGHTING.ToString()), default(Vector4), default(Vector2), 3);
                return;
            }
            UIManager.PopPanel<PanelLegionCreate>(null, true, this, LayerType.POP, 0.75f);
        }
        else
        {
            // Sets the one-shot search key to the player's own legion id and sends it as the name
            // search term. When UpdateLegionList next draws a cached page holding that id, the row
            // is selected and scrolled into view.
            PanelLegion.search_legion_key = LegionManager.m_legionData.legion_id.ToString();
            NetLayer.Send(new tos_legion_search_name
            {
                legion_name = PanelLegion.search_legion_key
            });
        }
    }

    /// <summary>
    /// Requires being in a corps, leading it, having no legion yet, a selected legion, and a legion
    /// whose corps_cnt hasn't reached capacity. The success tip is shown as soon as the request is
    /// sent, before any reply.
    /// </summary>
    protected void OnClkLegionAdd(GameObject target, PointerEventData eventData)
    {
        if (CorpsDataManager.m_corpsData.corps_id == 0L)
        {
            TipsManager.Instance.showTips("Еще не в отряде!", default(Vector4), default(Vector2), 3);
            return;
        }
        if (!CorpsDataManager.IsLeader())
        {
            TipsManager.Instance.showTips("Только Глава отряда может принять запрос!", default(Vector4), default(Vector2), 3);
            return;
        }
        if (LegionManager.m_legionData.legion_id != 0L)
        {
            UIManager.ShowTipPanel("Сперва покиньте корпус", (string)null);
            return;
        }
        BaseLegionData baseLegionData = this.m_legionListDataGrid.SelectedData<BaseLegionData>();
        if (baseLegionData == null)
        {
            UIManager.ShowTipPanel("Выберите Корпус", (string)null);
            return;
        }
        if (baseLegionData.data.capacity == baseLegionData.data.corps_cnt)
        {
            TipsManager.Instance.showTips("Корпус набран!", default(Vector4), default(Vector2), 3);
            return;
        }
        NetLayer.Send(new tos_legion_apply_enter
        {
            legion_id = baseLegionData.data.legion_id
        });
        TipsManager.Instance.showTips("Запрос отправлен!", default(Vector4), default(Vector2), 3);
    }

    /// <summary>
    /// Writes the current directory page over the total, for example "1/4".
    /// </summary>
    protected void ResetLegionListPage()
    {
        this.m_tran.Find("frame_legion_list/operation/page/page").GetComponent<Text>().text = string.Concat(new object[]
        {
            this.m_iCurLegionListPageNum,
            "/",
            LegionManager.m_iLegionListPageNum
        });
    }

    /// <summary>
    /// Only stores the page number and doesn't redraw. The new page shows the next time
    /// UpdateLegionList runs, through UpdateView or a tab switch.
    /// </summary>
    public void SetLegionListCurPage(int iPage)
    {
        this.m_iCurLegionListPageNum = iPage;
    }

    /// <summary>
    /// Moves forward one directory page and won't go past LegionManager.m_iLegionListPageNum.
    /// </summary>
    protected void OnClkLegionListPageup(GameObject target, PointerEventData eventData)
    {
        if (this.m_iCurLegionListPageNum >= LegionManager.m_iLegionListPageNum)
        {
            TipsManager.Instance.showTips("Уже последняя страница", default(Vector4), default(Vector2), 3);
            return;
        }
        this.m_iCurLegionListPageNum++;
        this.OnChangeLegionListPageNum();
    }

    /// <summary>
    /// Moves back one directory page and won't go below 1.
    /// </summary>
    protected void OnClkLegionListdown(GameObject target, PointerEventData eventData)
    {
        if (this.m_iCurLegionListPageNum <= 1)
        {
            TipsManager.Instance.showTips("Уже первая страница", default(Vector4), default(Vector2), 3);
            return;
        }
        this.m_iCurLegionListPageNum--;
        this.OnChangeLegionListPageNum();
    }

    /// <summary>
    /// A cached page is drawn at once. Otherwise it is requested, and the grid keeps its previous
    /// rows until UpdateLegionList runs again.
    /// </summary>
    protected void OnChangeLegionListPageNum()
    {
        if (LegionManager.m_dicLegion.ContainsKey(this.m_iCurLegionListPageNum))
        {
            this.UpdateLegionList();
            return;
        }
        LegionManager.RequestLegionList(this.m_iCurLegionListPageNum);
    }

    /// <summary>
    /// Takes a toc_legion_enlarge_capacity and only shows a tip. The corps grid and its enlarge
    /// slot aren't redrawn here.
    /// </summary>
    private void Toc_legion_enlarge_capacity(toc_legion_enlarge_capacity proto)
    {
        TipsManager.Instance.showTips("Ваш корпус расширен!", default(Vector4), default(Vector2), 3);
    }
}
