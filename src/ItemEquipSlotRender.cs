/*
 * Shows one equipment slot from a SlotRenderInfo. An equipped item's icon appears at the image's
 * original scale; an empty slot shows its placeholder sprite from "Package" at scale 1, plus an
 * optional plus marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotRenderInfo
{
    public int uid;
    public string bgSpriteName;
    public string type;
    public string subType;
    public string togglePath;    
}

public class ItemEquipSlotRender : ItemRender
{
    private Image m_imgEquip;
    private Image m_imgPlus;
    private Vector2 m_originScale;
    public override void Awake()
    {
        var trans = transform;
        m_imgEquip = trans.Find("Image").GetComponent<Image>();
        // Keeps the prefab's scale so it can be restored whenever an item icon replaces the
        // placeholder.
        m_originScale = m_imgEquip.rectTransform.localScale;

        // imgPlus is optional; when it is absent, m_imgPlus stays null and is checked before use.
        if (trans.Find("imgPlus"))
            m_imgPlus = trans.Find("imgPlus").GetComponent<Image>();
    }

    protected override void OnSetData(object data)
    {
        var info = data as SlotRenderInfo;
        if (info == null)
        {
            return;
        }

        // A uid of 0 or below counts as an empty slot, and no lookup is made.
        var item = info.uid > 0 ? ItemDataManager.GetItemByUid(info.uid) : null;
        if (item != null)
        {
            m_imgEquip.SetSprite(ResourceManager.LoadIcon(item.Icon));
            m_imgEquip.rectTransform.localScale = m_originScale;
        }
        else
        {
            m_imgEquip.SetSprite(ResourceManager.LoadSprite("Package", info.bgSpriteName));
            m_imgEquip.rectTransform.localScale = Vector2.one;
        }

        if (m_imgPlus)
            m_imgPlus.enabled = item == null;

        // Native size is applied after either sprite, so the rect always matches the sprite that
        // is currently set.
        m_imgEquip.SetNativeSize();
    }
}
