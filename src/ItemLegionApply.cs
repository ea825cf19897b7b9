/*
 * Renders one legion application row from a p_legion_apply_toc record. Awake caches the child
 * Image and Text components by their paths and attaches the agree and refuse click handlers.
 * OnSetData then stores the record, loads the flag and emblem sprites and fills the text fields.
 * Each button sends a network request built from the stored record, so Awake must run before
 * OnSetData, and OnSetData must run before any click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ItemLegionApply : ItemRender
{
    p_legion_apply_toc m_data;

    Image m_imgFlag;
    Image m_imgBiaozhi;
    Text m_txtCorpsName;
    Text m_txtLeaderName;
    Text m_txtConstruction;
    Text m_txtCapacity;

    public override void Awake()
    {
        m_imgFlag = transform.Find("flag").GetComponent<Image>();
        m_imgBiaozhi = transform.Find("biaozhi").GetComponent<Image>();
        m_txtCorpsName = transform.Find("corps_name").GetComponent<Text>();
        m_txtLeaderName = transform.Find("leader/leader_name").GetComponent<Text>();
        m_txtConstruction = transform.Find("construction/value").GetComponent<Text>();
        m_txtCapacity = transform.Find("capacity").GetComponent<Text>();

        GameObject go;
        go = transform.Find("agree").gameObject;
        UGUIClickHandler.Get(go).onPointerClick += OnClkAgree;

        go = transform.Find("refuse").gameObject;
        UGUIClickHandler.Get(go).onPointerClick += OnRefuse;
        
    }

    protected override void OnSetData(object data)
    {
        m_data = data as p_legion_apply_toc;

        // The flag sprite name joins panel and colour: logo_pannel 3 and logo_color 2 give
        // "f3_c2", loaded from the "Corps" sprites.
        string flag_name = "f" + m_data.logo_pannel + "_c" + m_data.logo_color;
        ExtendFuncHelper.SetSprite(m_imgFlag, ResourceManager.LoadSprite("Corps", flag_name));

        string biaozhi_name = "biaozhi_" + m_data.logo_icon;
        ExtendFuncHelper.SetSprite(m_imgBiaozhi, ResourceManager.LoadSprite("Corps", biaozhi_name));

        m_txtCorpsName.text = m_data.name;
        m_txtLeaderName.text = m_data.leader_name;
        m_txtConstruction.text = m_data.fighting.ToString();
        // The member count is shown over a fixed 20, so 7 members reads "7/20".
        m_txtCapacity.text = m_data.member_cnt + "/" + 20;
    }

    #region UI事件
    protected void OnClkAgree(GameObject target, PointerEventData eventData)
    {
        // apply_id is filled from the stored record's corps_id. This handler changes nothing
        // locally.
        NetLayer.Send(new tos_legion_agree_apply()
        {
            apply_id = m_data.corps_id
        });

    }

    protected void OnRefuse(GameObject target, PointerEventData eventData)
    {
        NetLayer.Send(new tos_legion_refuse_apply()
        {
            apply_id = m_data.corps_id
        });
    }
    #endregion

    #region 逻辑事件
    // 移除军团申请记录
    protected void OnRemoveApply()
    {
        // RemoveApply is passed the same corps_id. If PanelLegionApply is not open, the call does
        // nothing.
        if (UIManager.IsOpen<PanelLegionApply>())
        {
            UIManager.GetPanel<PanelLegionApply>().RemoveApply(m_data.corps_id);
        }
    }
    #endregion
}
