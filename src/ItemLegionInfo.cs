/*
 * Renders one legion list row from a BaseLegionData. Awake caches five Text fields by child path.
 * OnSetData fills them with the rank, name, leader, level text and member count.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ItemLegionInfo : ItemRender {

    BaseLegionData m_data;

    Text m_txtQueue;
    Text m_txtName;
    Text m_txtLvl;
    Text m_txtLeader;
    Text m_txtCapacity;
    
    public override void Awake()
    {
        m_txtQueue = transform.Find("queue").GetComponent<Text>();
        m_txtName = transform.Find("name").GetComponent<Text>();
        m_txtLvl = transform.Find("lvl").GetComponent<Text>();
        m_txtLeader = transform.Find("leader").GetComponent<Text>();
        m_txtCapacity = transform.Find("capacity").GetComponent<Text>();
    }
    protected override void OnSetData(object data)
    {
        m_data = data as BaseLegionData;
        m_txtQueue.text = m_data.m_iQueue.ToString();
        m_txtName.text = m_data.data.name;
        // The level label comes from the config line that LegionManager matches to the legion's
        // activeness, not from a stored level field.
        m_txtLvl.text = LegionManager.GetConfigLegionLevelLine(m_data.data.activeness).Disp;
        // The capacity text is the member count over capacity times 20, so capacity 2 with 31
        // members shows "31/40".
        m_txtLeader.text = m_data.data.leader_name
;        m_txtCapacity.text = m_data.data.member_cnt + "/" + (m_data.data.capacity * 20);
    }
}
