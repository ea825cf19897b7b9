/*
 * Drives one player slot on the 8v8 room screen with the same flow as ItemRoommate: Awake caches
 * child widgets, callers set camp colours, background, hero-card frame and ready state, and Update
 * hides chat after three seconds. It keeps its own private copies of the badge, head and effect
 * fields and redeclares the public members without override, so the version that runs depends on
 * whether the caller holds an ItemRoommate8 or an ItemRoommate reference. Unlike the base, the
 * ready badge ignores host state, chat takes a plain string timed from the current frame, and camp
 * colouring also restyles the level text and badge.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 8v8阵营 red || blue
/// type vip => red8_vip || blue8_vip
/// type normal => red8 || blue8
/// </summary>

// 逻辑已经与ItemRoomamte区分开来
public class ItemRoommate8 : ItemRoommate
{
    /// <summary>
    /// These private fields share names with base fields; the methods of this class use these
    /// copies, which this Awake fills.
    /// </summary>
    private Image m_imgOK;
    private Image m_imgHeadBack;
    private Image m_imgHeadVip;
    private bool m_fight;
    private bool m_ready;

    private UIEffect m_headEffect;
    private RectTransform m_effectPoint;

    private Text m_lV;
    private Image m_imgLv;
    // 8v8
    private void Awake()
    {
        Transform tsf = transform;
        // No bubble at start, so Update stays idle until ShowChat runs.
        m_chatTime = -1;
        // UI阵营
        m_uicamp = 1;
        m_imgHead = tsf.Find("imgHead/head").GetComponent<Image>();
        m_imgHeadBack = tsf.Find("imgHead").GetComponent<Image>();
        m_imgHeadVip = tsf.Find("imgHeadVip").GetComponent<Image>();
        m_effectPoint = tsf.Find("imgHeadVip/effect").GetComponent<RectTransform>();
        m_imgArmy = tsf.Find("imgArmy").GetComponent<Image>();
        m_txtLv = tsf.Find("imgLv/Text").GetComponent<Text>();
        m_txtName = tsf.Find("txtName").GetComponent<Text>();
        m_imgVip = tsf.Find("vip").GetComponent<Image>();
        m_goVip = tsf.Find("vip").gameObject;
        m_goPlayerName = tsf.Find("txtName").gameObject;

        m_imgOK = tsf.Find("imgOK").GetComponent<Image>();
        m_imgHost = tsf.Find("imgHost").GetComponent<Image>();
        m_bg = tsf.Find("imgBackground").GetComponent<Image>();
        m_speak = tsf.Find("speak").GetComponent<Image>();
        m_chat = tsf.Find("speak/Text").GetComponent<Text>();
        // activeSelf
        ExtendFuncHelper.TrySetActive(m_speak.gameObject, false);
        // Host is cleared before IsReady runs SetState, the same order as in the base Awake.
        IsHost = false;
        IsReady = false;

        // The level label and badge are only cached here; SetCampColor restyles them per camp.
        m_lV = tsf.Find("imgLv/LV").GetComponent<Text>();
        m_imgLv = tsf.Find("imgLv").GetComponent<Image>();
    }

    public void ChangeUICamp()
    {
        // Same flip as the base: 1 becomes 2, and any other value becomes 1.
        if (m_uicamp == 1)
        {
            m_uicamp = 2;
        }
        else
        {
            m_uicamp = 1;
        }
    }

    public void Update()
    {
        if (m_chatTime < 0)
        {
            return;
        }
        // The bubble hides once three seconds have passed since ShowChat stamped m_chatTime.
        if (Time.time - m_chatTime >= 3.0f)
        {
            HideChat();
        }
    }

    public bool IsHost
    {
        get
        {
            // Host state is the host image's enabled flag; a missing image reads as not host.
            return m_imgHost != null && m_imgHost.enabled;
        }

        set
        {
            m_imgHost.enabled = value;
        }
    }

    public bool IsReady
    {
        get
        {
            return m_ready;
        }
        set
        {
            SetState(value, m_fight);
        }
    }
    public void SetState(bool ready, bool fight)
    {
        m_ready = ready;
        m_fight = fight;
        // No host check here, so a host that is ready or fighting still shows the badge; ready
        // takes precedence over fighting for the sprite.
        m_imgOK.enabled = ready || fight;
        if (ready)
        {
            m_imgOK.SetSprite(ResourceManager.LoadSprite("Room", "ready"),"");
        }
        else if (fight)
        {
            m_imgOK.SetSprite(ResourceManager.LoadSprite("Room", "fighting"),"");
        }

        if (m_imgOK.enabled)
        {
            m_imgOK.SetNativeSize();
        }
    }

    public bool IsFight
    {
        get
        {
            return m_fight;
        }
    }

    public void setVipInfo(MemberManager.MEMBER_TYPE type, int playerLv = 0, int honor = 0)
    {
        type = MemberManager.MEMBER_TYPE.MEMBER_NONE;
        // The VIP marker is hidden on every call.
        ExtendFuncHelper.TrySetActive(m_goVip, false);

        // Camp number is m_camp plus one: m_camp 1 gives 2 and the "blue8" prefix, any other value
        // gives "red8", and the member type then adds "_vip" or "_super".
        int camp = m_camp + 1;
        string part = "red8";
        if (camp == 2)
            part = "blue8";
        // 设置阵营的颜色
        switch (type)
        {
            case MemberManager.MEMBER_TYPE.MEMBER_NORMAL:
                {
                    part += "_vip";
                }
                break;
            case MemberManager.MEMBER_TYPE.MEMBER_HIGH:
                {
                    part += "_super";
                }
                break;
            case MemberManager.MEMBER_TYPE.MEMBER_NONE:
                break;

        }
        if (type == MemberManager.MEMBER_TYPE.MEMBER_NONE)
        {
            ConfigChannelLine line = ConfigManager.GetConfig<ConfigChannel>().GetLine(3);
            TDScoreTitle titleLine = ConfigManager.GetConfig<ConfigScoreTitle>().getScoreTitleInfo(honor);
            string lvstr = Util.GetCfgStrByLang(line.LevelMin);
            int level = int.Parse(lvstr);
            if (playerLv >= level && titleLine !=null && titleLine.BatteRoom8v8Bg != "")
            {
                m_bg.SetSprite(ResourceManager.LoadSprite("Common", "list_bg1"),"");
            }
            else
            {
                m_bg.SetSprite(ResourceManager.LoadSprite("Common", "list_bg1"),"");
            }
        }
        else
        {
            m_bg.SetSprite(ResourceManager.LoadSprite("Common", "list_bg1"),"");
        }
    }

    public void SetCampColor(int camp)
    {
        // Camp 2 gets the blue head frame, white name, light blue level text and the camp2 level
        // badge; every other camp value gets the red set.
        if (camp == 2)
        {
            m_imgHeadBack.SetSprite(ResourceManager.LoadSprite("Room", "bluehead"),"");
            m_txtName.color = new Color(1, 1, 1);

            m_lV.color = new Color(0.5764706f, 0.8627451f, 0.9411765f);
            m_imgLv.SetSprite(ResourceManager.LoadSprite("FightInTurn", "camp2bg2"),"");
        }
        else
        {
            m_imgHeadBack.SetSprite(ResourceManager.LoadSprite("Room", "redhead"),"");
            m_txtName.color = new Color(0.99607843f, 0.8627451f, 0.7294118f);

            m_lV.color = new Color(1f, 0.83137256f, 0.67058825f);
            m_imgLv.SetSprite(ResourceManager.LoadSprite("FightInTurn", "camp1bg2"),"");
        }
    }

    /// <summary>
    /// Same tiers as the base SetHeroCardHead: 0 hides the frame and 1 to 3 pick its sprite, but
    /// the legend effect uses a different effect name and passes false in place of an offset.
    /// </summary>
    public void SetHeroCardHeadV8(int heroType)
    {
        // No hero card  active effect
        ExtendFuncHelper.TrySetActive(m_imgHeadVip.gameObject, false);
        // 是否是英雄卡头像
        if (heroType != 0)
        {
            ExtendFuncHelper.TrySetActive(m_imgHeadVip.gameObject, true);
            if (heroType == 1)
            {
                m_imgHeadVip.SetSprite(ResourceManager.LoadSprite("HeroCard", "head_normal"),"");
            }
            else if (heroType == 2)
            {
                m_imgHeadVip.SetSprite(ResourceManager.LoadSprite("HeroCard", "head_super"),"");
            }
            else if (heroType == 3)
            {
                m_imgHeadVip.SetSprite(ResourceManager.LoadSprite("HeroCard", "head_legend"),"");
                // The effect is built once and cached, so repeated legend calls do not add more.
                if (m_headEffect == null)
                {
                    m_headEffect = UIEffect.ShowEffect(m_effectPoint.transform, "UI_wanjiatouxiangkuang_xiao", false);
                }
            }
        }
    }

    public void ShowChat(string chat)
    {
        m_chat.text = chat;
        ExtendFuncHelper.TrySetActive(m_speak.gameObject, true);
        // Stamps Time.time itself, so the bubble lasts three seconds from this call.
        m_chatTime = Time.time;
    }

    public void HideChat()
    {
        ExtendFuncHelper.TrySetActive(m_speak.gameObject, false);
        // Reset to -1 so Update stops checking.
        m_chatTime = -1;
    }
}
