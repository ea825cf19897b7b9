/*
 * List item that shows one achievement badge: Awake caches the child "badge" Image, then each data
 * set loads its sprite and resizes the image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemAchieveBadge : ItemRender
{
    public override void Awake()
    {
        m_imgBadge = transform.Find("badge").GetComponent<Image>();
    }

    protected override void OnSetData(object data)
    {
        m_data = data as AchieveBadge;
        m_imgBadge.SetSprite(ResourceManager.LoadSprite("Achievement", m_data.badge));
        m_imgBadge.SetNativeSize();
    }

    AchieveBadge m_data;
    Image m_imgBadge;
}
