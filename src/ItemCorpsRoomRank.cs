/*
 * Fills one row of the damage ranking. Its place comes from its position in the owner grid's data,
 * and its name comes from the corps member list.
 */
using UnityEngine.UI;

/// <summary>A row of PanelCorpsRoomRank: place, the member's name and his damage.</summary>
public class ItemCorpsRoomRank : ItemRender
{
    Text m_txtRank;
    Text m_txtName;
    Text m_txtHurt;

    public override void Awake()
    {
        m_txtRank = transform.Find("rank").GetComponent<Text>();
        m_txtName = transform.Find("name").GetComponent<Text>();
        m_txtHurt = transform.Find("hurt").GetComponent<Text>();
    }

    protected override void OnSetData(object data)
    {
        toc_corps_get_hurt_list.p_hurt_info info = data as toc_corps_get_hurt_list.p_hurt_info;
        // The place is the row's index in its grid's Data array plus one; the third entry shows 3.
        // Data not found in that array gives an index of -1, so the row shows 0.
        m_txtRank.text = (System.Array.IndexOf(m_owner.Data, data) + 1).ToString();
        // The player id is the fallback name when no member matches. If several members match, the
        // last one wins because the loop does not stop early.
        m_txtName.text = info.player_id.ToString();
        p_corps_member_toc[] members = CorpsDataManager.m_corpsData.member_list;
        for (int i = 0; members != null && i < members.Length; i++)
        {
            if (members[i].id == info.player_id)
            {
                m_txtName.text = members[i].name;
            }
        }
        m_txtHurt.text = info.hurt.ToString();
    }
}
