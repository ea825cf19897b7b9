/*
 * Holds plain data records for item slots and bag entries, and renders one slot by item.
 * ItemEquipSlotRenderByItem takes a SlotRenderInfoByItem and looks the item up by id. If the item
 * is found, it shows that item's icon at the original scale; if not, it hides the icon and shows
 * the plus marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotRenderInfoByItem
{
    public int itemid;
    public string bgSpriteName;
    public string type;      
    public string subType;   
    public string togglePath;
}
public class ItemEquipSlotRenderByItem : ItemRender
{
    private Image m_imgEquip;
    private Image m_imgPlus;
    private Vector2 m_originScale;

    public override void Awake()
    {
        Transform trans = transform;
        m_imgEquip = trans.Find("Image").GetComponent<Image>();
        m_originScale = m_imgEquip.rectTransform.localScale;
        // The plus marker is optional: m_imgPlus stays null when the child is absent, and
        // OnSetData checks it before use.
        if (trans.Find("imgPlus"))
        {
            m_imgPlus = trans.Find("imgPlus").GetComponent<Image>();
        }
    }

    protected override void OnSetData(object data)
    {
        var d = data as SlotRenderInfoByItem;
        if (d == null)
        {
            return;
        }

        // An itemid of zero or below skips the lookup and is drawn as an empty slot, the same as
        // an id with no item.
        var item = d.itemid > 0 ? ItemDataManager.GetItem(d.itemid) : null;
        if (item != null)
        {
            ExtendFuncHelper.SetSprite(m_imgEquip, ResourceManager.LoadIcon(item.Icon), "");
            m_imgEquip.rectTransform.localScale = m_originScale;
            ExtendFuncHelper.TrySetActive(m_imgEquip.gameObject, true);
        }
        else
        {
            ExtendFuncHelper.TrySetActive(m_imgEquip.gameObject, false);
        }
        if (m_imgPlus)
        {
            m_imgPlus.enabled = (item == null);
        }

        m_imgEquip.SetNativeSize();
    }
}



public class BagRenderInfo
{
    public bool isLock;
    public bool isCanBuy;
    public int bagId;
    public string label;
}
