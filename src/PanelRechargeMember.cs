/*
 * Hosts the recharge, member and special-member views as child panels under a tab bar. A tab click
 * passes the clicked object's name as the view name. OnShow opens the view named by the first show
 * parameter, or recharge when there are no parameters. OnSwitchToView turns the matching toggle
 * on, pops that child panel into the content layer, swaps the poster, and hides the previous child
 * only when a different one is now current.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelRechargeMember : BasePanel
{
    /// <summary>
    /// These strings must match the tab objects' names under view_tab, because OnChangeView uses
    /// target.name as the view name.
    /// </summary>
    public static string VIEW_RECHARGE = "recharge";
    public static string VIEW_MEMBER = "member";
    public static string VIEW_SPMEMBER = "sp_member";


    public BasePanel current_panel;
    public Image banner_img;
    public Image poster_img;
    public PanelRechargeMember()
    {
        SetPanelPrefabPath("UI/Member/PanelRechargeMember");

        AddPreLoadRes("Atlas/Member", EResType.Atlas);
        AddPreLoadRes("UI/Member/PanelRechargeMember", EResType.UI);
    }

    public override void Init()
    {
        this.banner_img = m_tran.Find("banner_img").GetComponent<Image>();
        this.poster_img = m_tran.Find("poster_img").GetComponent<Image>();

        PlatformAPI.FixRechargeBug();
    }
    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("view_tab/recharge")).onPointerClick += this.OnChangeView;

        Transform member = m_tran.Find("view_tab/member");
        Transform sp_member = m_tran.Find("view_tab/sp_member");
        UGUIClickHandler.Get(member).onPointerClick += this.OnChangeView;
        UGUIClickHandler.Get(sp_member).onPointerClick += this.OnChangeView;
    }

    void OnChangeView(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        this.OnSwitchToView(target.name);
    }

    public override void OnShow()
    {
        string viewName = VIEW_RECHARGE;
        if (this.HasParams())
        {
            // When parameters exist, an empty array or a non-string first value gives null; null
            // matches no member view, so OnSwitchToView falls back to recharge.
            viewName = (this.m_params.Length > 0) ? (this.m_params[0] as string) : null;           
        }

        Transform child = this.m_tran.Find("view_tab");
        ToggleGroup tg = child.GetComponent<ToggleGroup>();
        // Every toggle is cleared first so that OnSwitchToView can switch exactly one on.
        tg.SetAllTogglesOff();
            
        this.OnSwitchToView(viewName, this.m_params);
    }

    void OnSwitchToView(string name,params object[] args)
    {
        // The old child is saved so it can be hidden after the new one has been popped.
        BasePanel last_panel = this.current_panel;

        string bg = "";
        if (name == VIEW_SPMEMBER)
        {
            Toggle memberToggle = m_tran.Find("view_tab/sp_member").GetComponent<Toggle>();
            memberToggle.isOn = true;

            // The show parameters are passed on to the child panel, which is popped into the
            // content layer under this panel.
            this.current_panel = UIManager.PopPanel<PanelHighMember>(args, false, this, LayerType.Content,0.75f);
            bg = "poster_2";
        }
        else if (name == VIEW_MEMBER)
        {

            Toggle memberToggle = m_tran.Find("view_tab/member").GetComponent<Toggle>();
            memberToggle.isOn = true;

            this.current_panel = UIManager.PopPanel<PanelMember>(args,false, this, LayerType.Content,0.75f);
            bg = "poster_2";
        }
        else
        {
            Toggle memberToggle = m_tran.Find("view_tab/recharge").GetComponent<Toggle>();
            memberToggle.isOn = true;

            // Any name other than the two member views, including null, selects recharge and
            // poster_1.
            this.current_panel = UIManager.PopPanel<PanelRecharge>(args, false, this, LayerType.Content,0.75f);
            bg = "poster_1";
        }

        this.poster_img.SetSprite(ResourceManager.LoadSprite("Member", bg));

        // If PopPanel returns the same instance as before, hiding it would close the view just
        // shown, so that case is skipped.
        if(last_panel!=null && last_panel!= this.current_panel)
        {
            last_panel.HidePanel();
        }
    }

    public override void OnHide()
    {
        // Cleared so that the next show finds no old child to hide.
        this.current_panel = null;
    }
    public override void OnBack()
    {
        // Back leaves for PanelHallBattle.
        UIManager.ShowPanel<PanelHallBattle>(null);
    }
    public override void OnDestroy()
    {
    }

    public override void Update()
    {
    }
}
