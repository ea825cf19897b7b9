/*
 * Renders one row of the clan invite list and enforces a per-player invite cooldown. Cooldown
 * state sits in a static dictionary keyed by player id, so it is shared by all rows and outlives
 * row reuse. OnSetData creates a player's entry on first sight. Update refreshes the button label
 * each frame while inviting is blocked. OnClickInvite starts a 60-second cooldown, checks
 * membership and level, then opens PanelFamilyAdd.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ItemFamilyInvite : ItemRender
{
    /// <summary>
    /// Created lazily by m_dicInviteRecord. This class never removes entries, so a player's
    /// cooldown carries over when the list is rebuilt.
    /// </summary>
    private static Dictionary<long, PlayerInviteRecord> _dicInviteRecord;

    private Text m_InviteTxt;
    private Vector2 m_anchorName;
    private Transform m_btnInvite;
    private PanelFamilyInvite.ListItemData m_data;
    private GameObject m_goName;
    private GameObject m_goVip;
    public int m_iUserData;
    private Image m_imageArmyLvl;
    private Image m_imageHead;
    private Image m_imgState;
    public PanelFamilyInvite m_parentPanel;
    private Text m_textName;
    private Text m_txtAce;
    private Text m_txtArmyLvl;
    private Text m_txtMvp;
    private Text m_txtState;

    private static Dictionary<long, PlayerInviteRecord> m_dicInviteRecord
    {
        get
        {
            if (_dicInviteRecord == null)
            {
                _dicInviteRecord = new Dictionary<long, PlayerInviteRecord>();
            }
            return _dicInviteRecord;
        }
    }

    /// <summary>
    /// Record for the current row's player, or null until OnSetData has added one.
    /// </summary>
    private PlayerInviteRecord m_localRecord
    {
        get
        {
            if (m_dicInviteRecord.ContainsKey(m_data.m_iPlayerId))
            {
                return m_dicInviteRecord[m_data.m_iPlayerId];
            }
            return null;
        }
    }

    public override void Awake()
    {
        m_iUserData = 0;
        m_imageHead = base.transform.Find("headframe/head").GetComponent<Image>();
        m_imageArmyLvl = base.transform.Find("army").GetComponent<Image>();
        m_txtArmyLvl = base.transform.Find("lvl/Text").GetComponent<Text>();
        m_textName = base.transform.Find("name").GetComponent<Text>();
        m_goName = base.transform.Find("name").gameObject;
        m_goVip = base.transform.Find("vip").gameObject;
        m_anchorName = m_goName.GetComponent<RectTransform>().anchoredPosition;
        m_imgState = base.transform.Find("imgState").GetComponent<Image>();
        m_btnInvite = base.transform.Find("invite");
        m_txtState = base.transform.Find("txtState").GetComponent<Text>();
        m_txtMvp = base.transform.Find("mvp/Text").GetComponent<Text>();
        m_txtAce = base.transform.Find("ace/Text").GetComponent<Text>();
        m_parentPanel = UIManager.GetPanel<PanelFamilyInvite>();
        m_InviteTxt = base.transform.Find("invite/Text").GetComponent<Text>();
        UGUIClickHandler.Get(m_btnInvite).onPointerClick += OnClickInvite;
    }

    /// <summary>
    /// Per-frame Unity message. Only rows whose record blocks inviting touch the label.
    /// </summary>
    private void Update()
    {
        if (m_localRecord == null)
        {
            return;
        }
        if (m_localRecord.canInvite)
        {
            return;
        }
        UpdateBtnLabel();
    }

    private void UpdateBtnLabel()
    {
        // Within 60 seconds of the last invite the label counts down. With 12.3 s elapsed,
        // CeilToInt gives 13 and the label reads 47.
        if (Time.realtimeSinceStartup - m_localRecord.lastInviteTime < 60f)
        {
            float a = Time.realtimeSinceStartup - m_localRecord.lastInviteTime;
            m_localRecord.lastTime = Time.realtimeSinceStartup;
            m_InviteTxt.text = (60 - Mathf.CeilToInt(a)).ToString();
        }
        else
        {
            // After the cooldown, a player already in the clan stays blocked under the in-clan
            // label, so Update keeps rechecking them each frame. Anyone else gets the button back.
            if (FamilyDataManager.Instance.IsFamilyMember(m_data.m_iPlayerId))
            {
                m_localRecord.canInvite = false;
                m_InviteTxt.text = "Уже в Клане";
                Util.SetGrayShader(m_InviteTxt);
            }
            else
            {
                m_localRecord.canInvite = true;
                m_InviteTxt.text = "Зов";
                Util.SetNormalShader(m_InviteTxt);
            }
        }
    }

    protected override void OnSetData(object data)
    {
        m_data = (data as PanelFamilyInvite.ListItemData);
        // For a player seen for the first time no record exists yet, so m_localRecord is null and
        // Update returns at once.
        Update();
        if (!m_dicInviteRecord.ContainsKey(m_data.m_iPlayerId))
        {
            PlayerInviteRecord a = new PlayerInviteRecord();
            m_dicInviteRecord.Add(m_data.m_iPlayerId, a);
        }
        // Sets the label from the record right away instead of waiting for the next frame.
        UpdateBtnLabel();
        m_textName.text = m_data.m_playerName;
        ExtendFuncHelper.TrySetActive(m_imgState.gameObject, false);
        ExtendFuncHelper.TrySetActive(m_txtMvp.transform.parent.gameObject, false);
        ExtendFuncHelper.TrySetActive(m_txtState.gameObject, false);
        ExtendFuncHelper.TrySetActive(m_txtAce.transform.parent.gameObject, false);
        ExtendFuncHelper.SetSprite(m_imageHead, ResourceManager.LoadRoleIcon(m_data.m_icon, 0));
        m_imageHead.SetNativeSize();
        m_txtArmyLvl.text = string.Format("{0} ур", m_data.m_armyLvl);
        ExtendFuncHelper.SetSprite(m_imageArmyLvl, ResourceManager.LoadArmyIcon(m_data.m_armyLvl));
        m_imageArmyLvl.SetNativeSize();
        ExtendFuncHelper.TrySetActive(m_goVip, false);
    }

    private void OnClickInvite(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Clicks during the cooldown, or for a player already marked as in the clan, are ignored.
        if (m_localRecord != null && !m_localRecord.canInvite)
        {
            return;
        }
        // The cooldown starts before the checks below, so a rejected invite still locks the button
        // for 60 seconds.
        m_localRecord.canInvite = false;
        m_localRecord.lastInviteTime = Time.realtimeSinceStartup;
        Util.SetGrayShader(m_InviteTxt);
        if (FamilyDataManager.Instance.IsFamilyMember(m_data.m_iPlayerId))
        {
            TipsManager.Instance.showTips("Уже вступили в Клан", default(Vector4), default(Vector2), 3);
        }
        else
        {
            if (!FamilyDataManager.IsReachFamilyOpenLvl(m_data.m_armyLvl))
            {
                TipsManager.Instance.showTips("ур игрока мал, нельзя пригласить", default(Vector4), default(Vector2), 3);
            }
            else
            {
                // Opens the relation dialog above PanelFamily with the two params
                // PanelFamilyAdd.OnShow expects: player id, then name.
                UIManager.PopPanel<PanelFamilyAdd>(new object[]
                {
                m_data.m_iPlayerId,
                m_data.m_playerName
                }, true, UIManager.GetPanel<PanelFamily>(), LayerType.POP, 0.75f);
                if (m_parentPanel != null)
                {
                    m_parentPanel.OnInvited(m_data);
                }
            }
        }
    }
}
