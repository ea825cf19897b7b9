/*
 * Represents an empty slot in a room list: Awake caches the background image, and SetCampColor
 * then assigns that image's sprite according to camp.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemRoomspace : MonoBehaviour
{
    public int m_camp;

    public Image m_bound;

    #region CODE RELATED

    private void Awake()
    {
        Transform tsf = transform;
        m_bound = tsf.Find("imgBackground").GetComponent<Image>();
    }

    /// <summary>
    /// 根据阵营改变颜色
    /// </summary>
    /// <param name="camp"></param>
    public void SetCampColor(int camp)
    {
        // Only camp 2 takes its own branch; every other value falls to the else.
        if (camp == 2)
        {
            m_bound.SetSprite(ResourceManager.LoadSprite("Common", "list_bg1"),"");
        }
        else
        {
            m_bound.SetSprite(ResourceManager.LoadSprite("Common","list_bg1"),"");
        }
    }
    #endregion
}
