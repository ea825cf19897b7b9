/*
 * Hosts three reward pages as child panels, popped on the POP layer with this panel as their
 * parent and switched by three toggles. ShowPage opens the chosen page and hides the other two if
 * they are open. OnHide closes all three so that no page outlives the hub. The red dot on each tab
 * follows BubbleManager and is redrawn on show and whenever "ui_bubble_change" fires.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The welfare hub the hall's imgLoginAward opens: tabs for the sign-in, online-time and welfare
/// rewards, each popping its page with this panel as parent, with the badge of each tab.
/// </summary>
public class PanelLoginReward : BasePanel
{
    Toggle m_toggleSign;
    Toggle m_toggleOnline;
    Toggle m_toggleWelfare;
    GameObject m_goSignBubble;
    GameObject m_goOnlineBubble;
    GameObject m_goWelfareBubble;

    public PanelLoginReward()
    {
        SetPanelPrefabPath("UI/Event/PanelLoginReward");
        AddPreLoadRes("UI/Event/PanelLoginReward", EResType.UI);
        AddPreLoadRes("Atlas/Activity", EResType.Atlas);
    }

    public override void Init()
    {
        m_toggleSign = m_tran.Find("frame/sign").GetComponent<Toggle>();
        m_toggleOnline = m_tran.Find("frame/online").GetComponent<Toggle>();
        m_toggleWelfare = m_tran.Find("frame/welfare").GetComponent<Toggle>();
        m_goSignBubble = m_tran.Find("frame/sign/bubble_tip").gameObject;
        m_goOnlineBubble = m_tran.Find("frame/online/bubble_tip").gameObject;
        m_goWelfareBubble = m_tran.Find("frame/welfare/bubble_tip").gameObject;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("frame/sign")).onPointerClick += OnClickSign;
        UGUIClickHandler.Get(m_tran.Find("frame/online")).onPointerClick += OnClickOnline;
        UGUIClickHandler.Get(m_tran.Find("frame/welfare")).onPointerClick += OnClickWelfare;

        AddEventListener("ui_bubble_change", UpdateBubble);
    }

    public override void OnShow()
    {
        // The last tab chosen is shown again; the sign-in page when none is on.
        if (m_toggleOnline.isOn)
        {
            ShowPage(false, true, false);
        }
        else if (m_toggleWelfare.isOn)
        {
            ShowPage(false, false, true);
        }
        else
        {
            // Setting the toggle keeps it in step with the sign-in page that is shown by default.
            m_toggleSign.isOn = true;
            ShowPage(true, false, false);
        }
        UpdateBubble();
    }

    public override void OnHide()
    {
        // Every page is hidden along with the hub, since each one was popped with the hub as its
        // parent.
        ShowPage(false, false, false);
    }

    public override void OnBack()
    {
        UIManager.ShowPanel<PanelHallBattle>();
    }

    public override void OnDestroy()
    {
    }

    public override void Update()
    {
    }

    void OnClickSign(GameObject target, PointerEventData eventData)
    {
        ShowPage(true, false, false);
    }

    void OnClickOnline(GameObject target, PointerEventData eventData)
    {
        ShowPage(false, true, false);
    }

    void OnClickWelfare(GameObject target, PointerEventData eventData)
    {
        ShowPage(false, false, true);
    }

    void ShowPage(bool sign, bool online, bool welfare)
    {
        ShowPage<PanelSubSignReward>(sign);
        ShowPage<PanelOnlineReward>(online);
        ShowPage<PanelSubWelfare>(welfare);
    }

    void ShowPage<T>(bool show) where T : BasePanel
    {
        if (show)
        {
            // The page is popped on each request, even if it is already open.
            UIManager.PopPanel<T>(null, false, this, LayerType.POP);
            return;
        }
        // GetPanel can give null for a page that was never opened, so the page is hidden only when
        // it exists and is open.
        T panel = UIManager.GetPanel<T>();
        if (panel != null && panel.IsOpen())
        {
            panel.HidePanel();
        }
    }

    void UpdateBubble()
    {
        // The sign tab's dot lights for either of two bubble keys; each of the other tabs follows
        // a single key.
        ExtendFuncHelper.TrySetActive(m_goSignBubble, BubbleManager.HasBubble("WelfareSignReward") || BubbleManager.HasBubble("WelfareLeijiReward"));
        ExtendFuncHelper.TrySetActive(m_goOnlineBubble, BubbleManager.HasBubble("WelfareOnlineReward"));
        ExtendFuncHelper.TrySetActive(m_goWelfareBubble, BubbleManager.HasBubble("WelfareLevelReward"));
    }
}
