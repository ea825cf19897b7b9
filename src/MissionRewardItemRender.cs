/*
 * Renders one reward item: it finds the item's config line by ID, which supplies the icon sprite
 * and the display name, and shows the count prefixed with "x".
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionRewardItemRender : ItemRender
{
    private Image m_image;
    private ItemInfo m_itemInfo;
    private Text m_num;
    private Text m_name;

    public override void Awake()
    {
        m_image = transform.Find("Image").GetComponent<Image>();
        m_num = transform.Find("Num").GetComponent<Text>();

        m_name = transform.Find("Name").GetComponent<Text>();
    }

    protected override void OnSetData(object data)
    {
        // Expects an ItemInfo; the icon and the name both come from the config line looked up by
        // its ID.
        m_itemInfo = data as ItemInfo;
        ConfigItemLine line = ItemDataManager.GetItem(m_itemInfo.ID);
        m_image.SetSprite(ResourceManager.LoadSprite("Icon", line.Icon));
        m_image.SetNativeSize();
        // For example, cnt 5 is shown as "x5".
        m_num.text = string.Format("x{0}",m_itemInfo.cnt);

        m_name.text = line.DispName;
    }
}
