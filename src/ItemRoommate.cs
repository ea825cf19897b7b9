/*
 * Drives one occupied player slot on a room screen. Awake looks up child widgets by fixed path
 * names, and callers then push data through setVipInfo, SetCampColor, SetHeroCardHead, SetState
 * and ShowChat. The ready/fighting badge depends on host state, so IsHost should be settled before
 * SetState is called, and Awake does it in that order. Chat bubbles are timed by m_chatTime:
 * ShowChat stamps it, Update hides the bubble three seconds later, and HideChat resets it to -1,
 * which Update treats as idle.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Room standard item scritps
/// </summary>
public class ItemRoommate : MonoBehaviour
{
    /// <summary>
    /// Camp index set from outside; this class never reads it, while ItemRoommate8.setVipInfo reads
    /// it with a +1 offset.
    /// </summary>
    public int m_camp;
    /// <summary>
    /// UI阵营 changeID
    /// ChangeUI中用来判断ui是否是交换后的
    /// </summary>
    public int m_uicamp;
    public Image m_imgHead;
    public Image m_imgHeadVip;
    public Image m_imgArmy;
    public Text m_txtLv;
    public Text m_txtName;
    public Text m_txtVip;
    public Image m_bg;
    public Image m_bound;
    public string m_strType;

    private Image m_imgOK;
    public Image m_imgHost;
    /// <summary>
    /// 聊天组件
    /// </summary>
    public  Image m_speak;
    public  Text m_chat;
    /// <summary>
    /// Start time of the shown chat bubble on the Time.time clock; -1 means no bubble, and Update
    /// skips its check while the value is negative.
    /// </summary>
    public  float m_chatTime;
    public  float m_starttime;
    public long m_iPlayerId;
    private Image m_imgHeadBack;

    public Text m_silverace;
    public int m_pos;

    /// <summary>
    /// Last values passed to SetState; IsReady and IsFight read them back, and the IsReady setter
    /// passes m_fight through unchanged.
    /// </summary>
    private bool m_fight;
    private bool m_ready;
    public int m_iLvl;
    public int m_iHead;
    public  Image m_imgVip;
    public GameObject m_goPlayerName;
    public GameObject m_goVip;

    private Text m_lV;
    private Image m_imgLv;

    /// <summary>
    /// Legend head-frame effect, created at most once because SetHeroCardHead only builds it while
    /// this is null.
    /// </summary>
    private UIEffect m_headEffect;
    private RectTransform m_effectPoint;

    /// <summary>
    /// Two title icons: slot 0 comes from the "mvp" child, and slot 1 from an optional "Image"
    /// child, which stays null when that child is absent.
    /// </summary>
    public Image[] m_title;
    public Text[] title_cnt;
    // 3v3 find 8v8 ----silverace  para
    private void Awake()
    {
        Transform tsf = transform;
        // No bubble at start, so Update returns early until ShowChat runs.
        m_chatTime = -1;
        // UI阵营
        m_uicamp = 1;
        // Child paths are fixed; if a prefab lacks any non-optional child, Find returns null and
        // the chained GetComponent call throws.
        m_imgHead = tsf.Find("imgHead/head").GetComponent<Image>();
        m_imgHeadVip = tsf.Find("imgHeadVip").GetComponent<Image>();
        m_effectPoint = tsf.Find("imgHeadVip/effect").GetComponent<RectTransform>();
        m_imgHeadBack = tsf.Find("imgHead").GetComponent<Image>();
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
        // 3v3 title
        title_cnt = new Text[2];
        title_cnt[0] = tsf.Find("mvpText").GetComponent<Text>();
        title_cnt[1] = tsf.Find("aceText").GetComponent<Text>();

        // silveraceText is optional, so m_silverace is only assigned when that child exists.
        if (tsf.Find("silveraceText"))
        {
            m_silverace = tsf.Find("silveraceText").GetComponent<Text>();
        }

        ExtendFuncHelper.TrySetActive(m_speak.gameObject, false);
        // IsHost is cleared before IsReady because the IsReady setter runs SetState, which reads
        // IsHost to decide whether the badge shows.
        IsHost = false;
        IsReady = false;
        m_title = new Image[2];
        m_title[0] = tsf.Find("mvp").GetComponent<Image>();
        if (tsf.Find("Image") != null)
            m_title[1] = tsf.Find("Image").GetComponent<Image>();//3v3 third title     
    }

    public void setVipInfo(MemberManager.MEMBER_TYPE type, int playerLv = 0, int honor = 0)
    {
        type = MemberManager.MEMBER_TYPE.MEMBER_NONE;
        // The VIP marker is hidden on every call, whatever the member type.
        ExtendFuncHelper.TrySetActive(m_goVip, false);
        switch (type)
        {
            case MemberManager.MEMBER_TYPE.MEMBER_NONE:
                {
                    ConfigChannelLine line = ConfigManager.GetConfig<ConfigChannel>().GetLine(3);
                    TDScoreTitle titleLine = ConfigManager.GetConfig<ConfigScoreTitle>().getScoreTitleInfo(honor);
                    string lvstr = Util.GetCfgStrByLang(line.LevelMin);
                    int level = int.Parse(lvstr);
                    // The title background needs all three conditions: a level of at least
                    // LevelMin, a title row for this honor, and a non-empty BatteRoomBg. With
                    // LevelMin 10, playerLv 12 and a row whose BatteRoomBg is "x", the sprite is
                    // "x" from "Room"; with playerLv 9 it falls back to Common/list_bg1.
                    if (playerLv >= level && titleLine != null && titleLine.BatteRoomBg != "")
                    {
                        m_bg.SetSprite(ResourceManager.LoadSprite("Room", titleLine.BatteRoomBg),"");
                    }
                    else
                    {
                        m_bg.SetSprite(ResourceManager.LoadSprite("Common", "list_bg1"),"");
                    }
                }
                break;
            case MemberManager.MEMBER_TYPE.MEMBER_NORMAL:
                {
                    m_bg.SetSprite(ResourceManager.LoadSprite("Common", "list_bg1"),"");
                }
                break;
            case MemberManager.MEMBER_TYPE.MEMBER_HIGH:
                {
                    m_bg.SetSprite(ResourceManager.LoadSprite("Common", "list_bg1"),"");
                }
                break;
        }

    }

    public void ChangeUICamp()
    {
        // Flips between 1 and 2; any other value, such as 0, takes the else branch and becomes 1.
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
        // A bubble stamped at 10.0 is hidden on the first frame where Time.time reaches 13.0.
        if (Time.time - m_chatTime >= 3.0f)
        {
            HideChat();
        }
    }

    public bool IsHost
    {
        get
        {
            // Host state is the enabled flag of the host image rather than a field; the getter
            // returns false when that image is missing.
            return m_imgHost != null && m_imgHost.enabled;
        }

        set
        {
            // Changing host does not refresh the badge, so call SetState afterwards when the badge
            // must reflect the new host state.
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
        // The badge shows only for a non-host that is ready or fighting. Ready wins over fighting
        // for the sprite, and with both false the sprite is left as it was and only hidden.
        m_imgOK.enabled = !IsHost && (ready || fight);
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
            // Resizes to the sprite's own size only while the badge is visible.
            m_imgOK.SetNativeSize();
        }
    }

    /// <summary>
    /// heroType 0 leaves the frame hidden; 1, 2 and 3 pick the normal, super and legend sprites,
    /// and only 3 adds the effect. Other non-zero values show the frame with whatever sprite it
    /// already had.
    /// </summary>
    public void SetHeroCardHead(int heroType)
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
                if (m_headEffect == null)
                {
                    // The effect is placed under the effect point with a (-2, 2) offset and
                    // cached, so repeated legend calls reuse it.
                    m_headEffect = UIEffect.ShowEffect(m_effectPoint.transform, "UI_wanjiatouxiangkuang", new Vector2(-2f, 2f));
                }
            }
        }
    }

    public bool IsFight
    {
        get
        {
            return m_fight;
        }
    }

    public void SetCampColor(int camp)
    {
        // Camp 2 alone is special-cased with white name text; every other camp value gets the warm
        // tint.
        if (camp == 2)
        {
            m_imgHeadBack.SetSprite(ResourceManager.LoadSprite("Common", "list_bg1"),"");
            m_txtName.color = new Color(1,1,1);
        }
        else
        {
            m_imgHeadBack.SetSprite(ResourceManager.LoadSprite("Common", "list_bg1"),"");
            m_txtName.color = new Color(0.99607843f, 0.8627451f, 0.7294118f);
        }
    }

    /// <summary>
    /// 显示新聊天记录
    /// </summary>
    /// <param name="chat"></param>
    public void ShowChat(chatRecord chat)
    {
        // The timer takes the record's startTime, which Update compares with Time.time, so a
        // startTime already in the past shortens the three-second display or hides the bubble on
        // the next frame.
        m_chat.text = chat.msg;
        ExtendFuncHelper.TrySetActive(m_speak.gameObject, true);
        m_chatTime = chat.startTime;
    }

    /// <summary>
    /// 隐藏聊天记录
    /// </summary>
    public void HideChat()
    {
        ExtendFuncHelper.TrySetActive(m_speak.gameObject, false);
        // Reset to -1 so Update stops checking until the next ShowChat.
        m_chatTime = -1;
    }

    

}
