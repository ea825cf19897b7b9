/*
 * Shows the legion creation form with its coin cost and lets the player step through badges before
 * sending a create request. OnShow writes the cost from ConfigMisc and draws the current badge.
 * The left and right buttons move m_iBadge one step and redraw it through ResetBadge. Create
 * checks coins first, then the name, and only then sends tos_legion_create_legion. The form stays
 * open until the reply handler hides it and shows a tip.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Creates a legion: a name and a badge picked by stepping left and right (as PanelCorpsCreate picks
/// the emblem), paid in coins; PanelLegion opens it for a corps leader with enough fighting.
/// </summary>
public class PanelLegionCreate : BasePanel
{
    /// <summary>Badges run from 1 to this number inclusive ("badge_1" .. in the Legion atlas).</summary>
    private static int BADGE_MAX = 10;

    private InputField m_inputName;
    private Image m_imgBadge;
    private Text m_txtBadgeName;
    /// <summary>
    /// OnShow does not reset this, so a reopened form keeps the last badge picked.
    /// </summary>
    private int m_iBadge = 1;

    public PanelLegionCreate()
    {
        SetPanelPrefabPath("UI/Legion/PanelLegionCreate");
        AddPreLoadRes("UI/Legion/PanelLegionCreate", EResType.UI);
        // ResetBadge loads its "badge_N" sprites from this atlas.
        AddPreLoadRes("Atlas/Legion", EResType.Atlas);
    }

    public override void Init()
    {
        m_inputName = m_tran.Find("name_input").GetComponent<InputField>();
        m_inputName.gameObject.AddComponent<InputFieldFix>();
        m_imgBadge = m_tran.Find("badge").GetComponent<Image>();
        m_txtBadgeName = m_tran.Find("badge_sel/name").GetComponent<Text>();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("create").gameObject).onPointerClick += OnClkCreate;
        UGUIClickHandler.Get(m_tran.Find("close").gameObject).onPointerClick += OnClkClose;
        UGUIClickHandler.Get(m_tran.Find("badge_sel/badge_left").gameObject).onPointerClick += OnBadgeLeft;
        UGUIClickHandler.Get(m_tran.Find("badge_sel/badge_right").gameObject).onPointerClick += OnBadgeRight;
    }

    public override void OnShow()
    {
        // OnClkCreate reads the same key again for its coin check, so the shown cost and the
        // checked cost match.
        m_tran.Find("cost/num").GetComponent<Text>().text = ConfigMisc.GetInt("create_legion_reqcoin").ToString();
        ResetBadge();
    }

    protected void OnBadgeLeft(GameObject target, PointerEventData eventData)
    {
        // Keeps the badge at 1 or above; at badge 1 a left click does nothing.
        if (m_iBadge <= 1)
            return;
        m_iBadge--;
        ResetBadge();
    }

    protected void OnBadgeRight(GameObject target, PointerEventData eventData)
    {
        // Keeps the badge at BADGE_MAX or below; at 10 a right click does nothing.
        if (m_iBadge >= BADGE_MAX)
            return;
        m_iBadge++;
        ResetBadge();
    }

    protected void ResetBadge()
    {
        // For example, badge 3 loads "badge_3".
        ExtendFuncHelper.SetSprite(m_imgBadge, ResourceManager.LoadSprite("Legion", "badge_" + m_iBadge), string.Empty);
        m_txtBadgeName.text = "Эмблема" + m_iBadge;
    }

    protected void OnClkCreate(GameObject target, PointerEventData eventData)
    {
        // A failed coin check hides the whole form instead of returning to it.
        if (!PlayerSystem.CheckMoney(ConfigMisc.GetInt("create_legion_reqcoin"), EnumMoneyType.COIN, null, null, null, true, false))
        {
            HidePanel();
            return;
        }
        // Only an empty name is refused; a name of spaces passes.
        if (m_inputName.text == "")
        {
            UIManager.ShowTipPanel("Имя не выбрано", null);
            return;
        }
        NetLayer.Send(new tos_legion_create_legion { name = m_inputName.text, logo_icon = m_iBadge });
    }

    protected void OnClkClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }

    /// <summary>LegionManager keeps the new legion; the form closes once the server has made it.</summary>
    private void Toc_legion_create_legion(toc_legion_create_legion proto)
    {
        HidePanel();
        TipsManager.Instance.showTips("Корпус создан!", default(Vector4), default(Vector2), 3);
    }
}
