/*
 * Renders one corps slot in one of three layouts, chosen by corps_id. A positive id shows a real
 * corps with its name, flag and emblem. 0 shows an empty placeholder. -1 shows an "add" slot that
 * responds to clicks. Each OnSetData first restores every child to a default visibility and drops
 * any click handler left from the previous data, so reused slots never carry over state. An id
 * below -1 keeps those defaults and leaves the name text as it was.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemMrbCorpsInfo : ItemRender
{
    Text m_txtName;
    Image m_imgFlag;
    Image m_imgBiaozhi;
    p_legion_corps_toc m_data;

    GameObject m_goBack;
    GameObject m_goCheckMark;
    GameObject m_goName;
    GameObject m_goFlag;
    GameObject m_goBiaozhi;
    GameObject m_goEmpty;
    GameObject m_goAdd;
    /// <summary>
    /// Records whether OnClkAdd is currently attached to this transform, so it is removed exactly
    /// once before the slot is rebound.
    /// </summary>
    bool m_bClkAdd;
    public override void Awake()
    {
        m_txtName = transform.Find("name").GetComponent<Text>();
        m_imgFlag = transform.Find("flag").GetComponent<Image>();
        m_imgBiaozhi = transform.Find("biaozhi").GetComponent<Image>();
        m_goBack = transform.Find("back").gameObject;
        m_goCheckMark = transform.Find("CheckMark").gameObject;
        m_goName = transform.Find("name").gameObject;
        m_goFlag = transform.Find("flag").gameObject;
        m_goBiaozhi = transform.Find("biaozhi").gameObject;
        m_goEmpty = transform.Find("empty").gameObject;
        m_goAdd = transform.Find("add").gameObject;
    }

    protected override void OnSetData(object data)
    {
        m_data = data as p_legion_corps_toc;
        // Without this removal, setting -1 data twice would attach OnClkAdd twice, and one click
        // would open the enlarge panel twice.
        if (m_bClkAdd)
        {
            UGUIClickHandler.Get(transform).onPointerClick -= OnClkAdd;
            m_bClkAdd = false;
        }

        // The defaults are back, check mark, flag and emblem shown, with the empty and add markers
        // hidden. Each branch below then adjusts only what differs.
        ExtendFuncHelper.TrySetActive(m_goBack, true);
        ExtendFuncHelper.TrySetActive(m_goCheckMark, true);
        ExtendFuncHelper.TrySetActive(m_goFlag, true);
        ExtendFuncHelper.TrySetActive(m_goBiaozhi, true);
        ExtendFuncHelper.TrySetActive(m_goEmpty, false);
        ExtendFuncHelper.TrySetActive(m_goAdd, false);

        if (m_data.corps_id > 0)
        {
            m_txtName.text = m_data.name;
            // The flag name is built as in the apply row: panel 1 and colour 4 give "f1_c4".
            string flag_name = "f" + m_data.logo_pannel + "_c" + m_data.logo_color;
            ExtendFuncHelper.SetSprite(m_imgFlag, ResourceManager.LoadSprite("Corps", flag_name));
            string biaozhi_name = "biaozhi_" + m_data.logo_icon;
            ExtendFuncHelper.SetSprite(m_imgBiaozhi, ResourceManager.LoadSprite("Corps", biaozhi_name));
        }
        else if (m_data.corps_id == 0)
        {
            m_txtName.text = "";
            ExtendFuncHelper.TrySetActive(m_goCheckMark, false);
            ExtendFuncHelper.TrySetActive(m_goFlag, false);
            ExtendFuncHelper.TrySetActive(m_goBiaozhi, false);
            ExtendFuncHelper.TrySetActive(m_goEmpty, true);

        }
        else if (m_data.corps_id == -1)
        {
            m_txtName.text = "";
            ExtendFuncHelper.TrySetActive(m_goBack, false);
            ExtendFuncHelper.TrySetActive(m_goCheckMark, false);
            ExtendFuncHelper.TrySetActive(m_goFlag, false);
            ExtendFuncHelper.TrySetActive(m_goBiaozhi, false);
            ExtendFuncHelper.TrySetActive(m_goAdd, true);
            UGUIClickHandler.Get(transform).onPointerClick += OnClkAdd;
            m_bClkAdd = true;
        }
    }

    protected void OnClkAdd(GameObject target, PointerEventData eventData)
    {
        // Clicks from anyone who is not the legion leader, checked by the current roleId, are
        // ignored.
        if (!LegionManager.IsLeader(PlayerSystem.roleId))
        {
            return;
        }
        // Opens PanelLegionEnlarge as a popup on the POP layer, with the PanelLegion panel passed
        // along and the other arguments as given.
        UIManager.PopPanel<PanelLegionEnlarge>(null, true, UIManager.GetPanel<PanelLegion>(), LayerType.POP, 0.75f);
    }
}
