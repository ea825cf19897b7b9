/*
 * Item renderer that takes a p_item, looks up its config line and shows the icon and display name.
 * Both are blanked when the lookup fails.
 */
using UnityEngine.UI;

/// <summary>
/// A weapon the player can send to training: its icon and name.
/// </summary>
public class TrainItemSelectRender : ItemRender
{
    private Image m_imgIcon;
    private Text m_txtName;

    public override void Awake()
    {
        // Children named "icon" and "name" with an Image and a Text must exist; otherwise Awake
        // throws.
        m_imgIcon = transform.Find("icon").GetComponent<Image>();
        m_txtName = transform.Find("name").GetComponent<Text>();
    }

    protected override void OnSetData(object data)
    {
        p_item item = data as p_item;
        // Data that is not a p_item, or an item id with no config line, ends in the blank branch.
        ConfigItemLine line = item != null ? ItemDataManager.GetItem((int)item.item_id) : null;
        if (line == null)
        {
            m_imgIcon.SetSprite(null);
            m_txtName.text = "";
            return;
        }
        m_imgIcon.SetSprite(ResourceManager.LoadIcon(line.Icon), line.SubType);
        m_txtName.text = line.DispName;
    }
}
