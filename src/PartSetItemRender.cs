using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A weapon's part slot: the fitted part (as UIItemRender shows it), a lock for a slot not yet
/// opened (item id -1) and the number of parts of its suit fitted, shown from two up.
/// </summary>
internal class PartSetItemRender : UIItemRender
{
    private const int SUIT_MIN = 2;

    private GameObject m_goLock;
    private GameObject m_goSuit;
    private Text m_txtSuit;

    public override void Awake()
    {
        base.Awake();
        m_goLock = transform.Find("Lock").gameObject;
        m_goSuit = transform.Find("Suit").gameObject;
        m_txtSuit = transform.Find("Suit/Text").GetComponent<Text>();
    }

    protected override void OnSetData(object data)
    {
        base.OnSetData(data);
        CDItemData item = data as CDItemData;
        m_goLock.TrySetActive(item != null && item.sdata != null && item.sdata.item_id == -1);
    }

    public void PlaySuitEffect(int suitCount)
    {
        bool show = suitCount >= SUIT_MIN;
        m_goSuit.TrySetActive(show);
        m_txtSuit.text = show ? suitCount.ToString() : "";
    }
}
