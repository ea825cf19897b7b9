/*
 * Renders one bag slot from a BagRenderInfo. Awake caches the toggle, lock image and label, and
 * OnSetData switches them between the unlocked, locked and locked-but-buyable states.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemBagRender : ItemRender
{
    private Image m_imgLock;
    private Text m_txtBagNo;
    private Toggle m_toggle;

    public override void Awake()
    {
        Transform trans = transform;
        m_toggle = GetComponent<Toggle>();
        m_imgLock = trans.Find("lock").GetComponent<Image>();
        m_txtBagNo = trans.Find("Text").GetComponent<Text>();
    }

    protected override void OnSetData(object data)
    {
        m_renderData = data;
        BagRenderInfo info = data as BagRenderInfo;

        if (info == null) { return; }

        // Locked slots cannot be toggled, even when they can be bought.
        m_toggle.interactable = !info.isLock;

        // 锁住的  可以购买
        m_imgLock.enabled = info.isLock && !info.isCanBuy;
        // This condition is the exact negation of the lock image's, so exactly one of the two is
        // ever visible.
        m_txtBagNo.enabled = !info.isLock || info.isCanBuy;
        // A locked slot that is visible here must be buyable and shows "+". fontSize depends only
        // on isCanBuy, so any buyable slot uses 40 and every other slot uses 22.
        m_txtBagNo.text = !info.isLock? info.label : "+";
        m_txtBagNo.fontSize = info.isCanBuy ? 40 : 22;
    }
}
