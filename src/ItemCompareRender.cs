/*
 * Renders a weapon config line as a card: a background and bar coloured by rarity, the weapon
 * icon, and the display name in the rarity colour.
 */
using UnityEngine;
using UnityEngine.UI;

class ItemCompareRender : ItemRender
{
    Text m_txtName;
    Image m_imgItem;
    Image m_imgBg;
    Image m_imgBgBar;

    public override void Awake()
    {
        var selfTrans = this.transform;
        m_txtName = selfTrans.Find("txtEquipName").GetComponent<Text>();
        m_imgItem = selfTrans.Find("imgEquip").GetComponent<Image>();
        m_imgBg = selfTrans.Find("imgBg").GetComponent<Image>();
        m_imgBgBar = selfTrans.Find("imgBgBar").GetComponent<Image>();
    }

    protected override void OnSetData(object data)
    {
        var item = data as ConfigItemWeaponLine;

        // Both background sprite names come from the rarity colour name, one with it after a
        // prefix and one with it before a suffix.
        m_imgBg.SetSprite(ResourceManager.LoadSprite("Common", "itembg_" + ColorUtil.GetRareColorName(item.RareType)));
        m_imgBgBar.SetSprite(ResourceManager.LoadSprite("Common", ColorUtil.GetRareColorName(item.RareType) + "_bg"));
        // With no icon name, the icon Image is disabled rather than cleared.
        if (!string.IsNullOrEmpty(item.Icon))
        {
            m_imgItem.SetSprite(ResourceManager.LoadIcon(item.Icon),item.SubType);
            m_imgItem.SetNativeSize();
            m_imgItem.enabled = true;
        }
        else
        {
            m_imgItem.enabled = false;
        }

        // The name colour follows the rarity colour, matching the backgrounds.
        m_txtName.enabled = true;
        m_txtName.color = ColorUtil.GetRareColor(item.RareType);
        m_txtName.text = item.DispName;
    }
}
