/*
 * Renders one legion member row from a p_legion_member_toc. Awake caches the text and image
 * children and records the name label's original anchored position. OnSetData fills the name,
 * position title, level, corps name and online status. It then places the VIP icon and the name:
 * the name is first moved back to the recorded anchor, and is shifted left only when no membership
 * icon is shown. Because of this reset, repeated OnSetData calls on a reused row never add up the
 * shift.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ItemMrbPlayerInfo : ItemRender
{

    p_legion_member_toc m_data;

    Text m_txtName;
    Text m_txtPos;
    Text m_txtLvl;
    Text m_txtCorps;
    Text m_txtLastLogin;

    GameObject m_goGray;
    Image m_imgVip;
    GameObject m_goVip;

    GameObject m_goName;
    /// <summary>
    /// The baseline position, captured once in Awake. OnSetData restores it before applying any
    /// shift.
    /// </summary>
    Vector2 m_anchorName;
    public override void Awake()
    {
        m_txtName = transform.Find("name").GetComponent<Text>();
        m_txtPos = transform.Find("position").GetComponent<Text>();
        m_txtLvl = transform.Find("lvl").GetComponent<Text>();
        m_txtCorps = transform.Find("corps").GetComponent<Text>();
        m_txtLastLogin = transform.Find("last_login").GetComponent<Text>();
        m_goGray = transform.Find("gray").gameObject;
        m_goVip = transform.Find("vip").gameObject;
        m_imgVip = transform.Find("vip").GetComponent<Image>();
        m_goName = transform.Find("name").gameObject;
        m_anchorName = m_goName.GetComponent<RectTransform>().anchoredPosition;
    }

    protected override void OnSetData(object data)
    {
        m_data = data as p_legion_member_toc;

        m_txtName.text = m_data.name;

        // LegionManager's post, looked up by member id, chooses the title table: posts up to 2 use
        // LegionManager's titles at index post-1. Any higher post uses PanelCorps's titles,
        // indexed by member_type-1.
        var iMemberPost = LegionManager.GetMrbLegionPost(m_data.id);
        if (iMemberPost <= 2)
        {
            m_txtPos.text = LegionManager.m_strPosition[iMemberPost-1];
        }
        else
        {
            m_txtPos.text = PanelCorps.m_strPosition[m_data.member_type - 1];
        }

        m_txtLvl.text = string.Format("{0} ур", m_data.level);
        m_txtCorps.text = m_data.corps_name;
        m_txtLastLogin.text = TimeUtil.LastLoginString(m_data.logout_time);
        // A handle of 0 counts as offline: the gray overlay shows along with the last-logout text.
        // Any other value hides the overlay and replaces that text with "В сети".
        if (m_data.handle == 0)
        {
            ExtendFuncHelper.TrySetActive(m_goGray, true);
        }
        else
        {
            ExtendFuncHelper.TrySetActive(m_goGray, false);
            m_txtLastLogin.text = "В сети";
        }

        // Restoring the anchor first means the shift below is applied from the baseline, not added
        // to an earlier one.
        m_goName.GetComponent<RectTransform>().anchoredPosition = m_anchorName;
        MemberManager.MEMBER_TYPE iType = (MemberManager.MEMBER_TYPE)m_data.vip_level;
        if (iType == MemberManager.MEMBER_TYPE.MEMBER_NULL)
        {
            ExtendFuncHelper.TrySetActive(m_goVip, false);
            // The width comes from the VIP image's current size. SetNativeSize in the other
            // branches can change it, so the shift follows the last icon this row showed.
            var sizeDelta = m_goVip.GetComponent<RectTransform>().sizeDelta;
            // For example, an anchor x of 100 and an icon width of 30 put the name at x 70, taking
            // over the hidden icon's space.
            m_goName.GetComponent<RectTransform>().anchoredPosition = new Vector2(m_anchorName.x - sizeDelta.x, m_anchorName.y);
        }
        else if (iType == MemberManager.MEMBER_TYPE.MEMBER_NORMAL)
        {
            ExtendFuncHelper.TrySetActive(m_goVip, true);
            ExtendFuncHelper.SetSprite(m_imgVip, ResourceManager.LoadSprite("Common", "member_icon"));
            // SetNativeSize resizes the image to the loaded sprite. vip_level values other than
            // these three leave the icon as the previous data set it.
            m_imgVip.SetNativeSize();
        }
        else if (iType == MemberManager.MEMBER_TYPE.MEMBER_HIGH)
        {
            ExtendFuncHelper.TrySetActive(m_goVip, true);
            ExtendFuncHelper.SetSprite(m_imgVip, ResourceManager.LoadSprite("Common", "high_member_icon"));
            m_imgVip.SetNativeSize();
        }

    }
}
