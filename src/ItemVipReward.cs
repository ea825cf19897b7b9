/*
 * Shows one reward item of a VIP level. It looks the item up by id, then shows its icon at native
 * size, its count as "x" plus the number, and its display name.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One item of a VIP level's rewards in the privilege list: icon, count and name.
/// </summary>
public class ItemVipReward : ItemRender
{
    private Image m_imgIcon;
    private Text m_txtNum;
    private Text m_txtName;

    public override void Awake()
    {
        m_imgIcon = transform.Find("Image").GetComponent<Image>();
        m_txtNum = transform.Find("Num").GetComponent<Text>();
        m_txtName = transform.Find("Name").GetComponent<Text>();
    }

    protected override void OnSetData(object data)
    {
        ItemInfo info = data as ItemInfo;
        // Null data or an id without an item line hides the whole row instead of showing stale
        // text.
        ConfigItemLine line = info == null ? null : ItemDataManager.GetItem(info.ID);
        if (line == null)
        {
            ExtendFuncHelper.TrySetActive(gameObject, false);
            return;
        }
        // Reactivated on every valid set, so a row hidden for an unknown item shows again when it
        // is given a known one.
        ExtendFuncHelper.TrySetActive(gameObject, true);
        // The sprite is loaded from the line's icon name. SubType is passed along to SetSprite,
        // and SetNativeSize then sizes the image to that sprite.
        m_imgIcon.SetSprite(ResourceManager.LoadIcon(line.Icon), line.SubType);
        m_imgIcon.SetNativeSize();
        m_txtNum.text = string.Format("x{0}", info.cnt);
        m_txtName.text = line.DispName;
    }
}
