/*
 * Seven-day login reward panel for one welfare event. OnShow expects the parameters [title object,
 * activity id], looks up the activity's config line and takes its first Welfare id. It then reads
 * that welfare's state from EventManager to draw the login count, button label and shader. A click
 * re-reads the state: when it is claimable, it sends the claim request, marks the welfare claimed
 * locally and shows the configured reward items; otherwise it only shows a tip.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PanelLoginSevenDay : BasePanel
{
    
    public PanelLoginSevenDay()
    {
        SetPanelPrefabPath("UI/Event/PanelLoginSevenDay");

        AddPreLoadRes("UI/Event/PanelLoginSevenDay", EResType.UI);
        AddPreLoadRes("Atlas/Event", EResType.Atlas);
    }

    private GameObject m_goBtn;
    private Text m_txtBtn;
    private Text m_txtLoginNum;

    private ItemEventTitle m_eventTitle;
    private int m_activityId = 0;
    /// <summary>
    /// Welfare id chosen in OnShow and read again by OnClkGetGift, so a click before a successful
    /// OnShow queries welfare id 0.
    /// </summary>
    private int m_welId = 0;

    public override void Init()
    {
        m_goBtn = m_tran.Find("btn_get").gameObject;
        m_txtBtn = m_tran.Find("btn_get/Label").GetComponent<Text>();

        m_txtLoginNum = m_tran.Find("login_num").GetComponent<Text>();
    }

    public override void Update()
    {
        
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_goBtn).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(OnClkGetGift);
    }

    public override void OnShow()
    {
        if (!HasParams())
        {
            return;
        }

        // Parameter 0 is cast with as, so a wrong type gives null; parameter 1 is unboxed and must
        // be an int.
        m_eventTitle = m_params[0] as ItemEventTitle;
        m_activityId = (int)m_params[1];

        ConfigEvent cfgEvent = ConfigManager.GetConfig<ConfigEvent>();
        ConfigEventLine cfgLine = cfgEvent.GetLine(m_activityId);
        if (cfgLine == null)
        {
            return;
        }
        if (cfgLine.Welfare == null || cfgLine.Welfare.Length == 0)
        {
            return;
        }

        m_welId = cfgLine.Welfare[0];

        p_event evtData = EventManager.GetWelfareEvent(m_welId);
        if (evtData == null)
        {
            return;
        }

        // extend is capped at 7 for display: extend 9 shows (7/7), extend 3 shows (3/7).
        int logDays = evtData.extend >= 7 ? 7 : evtData.extend;
        m_txtLoginNum.text = "(" + logDays + "/7)";

        // Status 2 keeps the normal shader as claimable, 3 grays the button as claimed, and 1
        // keeps it normal as not reached; any other value leaves the label and shader as they
        // were.
        if (evtData.status == 2)
        {
            m_txtBtn.text = "Взять";
            Util.SetNormalShader(m_goBtn.GetComponent<Image>());
        }
        else if (evtData.status == 3)
        {
            m_txtBtn.text = "Уже получено";
            Util.SetGrayShader(m_goBtn.GetComponent<Image>());
        }
        else if (evtData.status == 1)
        {
            m_txtBtn.text = "Не выполн.";
            Util.SetNormalShader(m_goBtn.GetComponent<Image>());
        }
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


    protected void OnClkGetGift(GameObject target, PointerEventData eventData)
    {
        p_event evData = EventManager.GetWelfareEvent(m_welId);
        if (evData == null)
        {
            return;
        }

        if (evData.status == 2) //可领取
        {
            tos_player_get_event req = new tos_player_get_event();
            req.id = m_welId;
            NetLayer.Send(req);

            // The status is set to 3 locally right after sending, without waiting for a reply, so
            // a second click before any server update lands in the already-claimed branch.
            EventManager.SetWelfareStatus(m_welId, 3);

            m_txtBtn.text = "Уже получено";
            Util.SetGrayShader(m_goBtn.GetComponent<Image>());

            ConfigEventWelfare cfgWelfare = ConfigManager.GetConfig<ConfigEventWelfare>();
            ConfigEventWelfareLine cfgWelfareLine = cfgWelfare.GetLine(m_welId);
            if (cfgWelfareLine == null)
            {
                return;
            }

            // Reward tips appear only if ConfigEventWelfare has a line for this id; the claim has
            // already been sent either way.
            PanelRewardItemTipsWithEffect.DoShow(cfgWelfareLine.Item);
        }
        else if (evData.status == 3) //已领取
        {
            TipsManager.Instance.showTips("Уже получено");
        }
        else if (evData.status == 1) //未达成
        {
            TipsManager.Instance.showTips("Усл-я не достигнуты");
        }
    }
}
