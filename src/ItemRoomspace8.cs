/*
 * 8v8 variant of the empty room slot that repeats the base Awake lookup and camp-based sprite
 * setting; its SetCampColor hides the base method rather than overriding it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemRoomspace8 : ItemRoomspace
{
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
        // Only camp 2 is branched on; all other values take the else branch.
        if (camp == 2)
        {
            m_bound.SetSprite(ResourceManager.LoadSprite("Common", "list_bg1"),"");
        }
        else
        {
            m_bound.SetSprite(ResourceManager.LoadSprite("Common", "list_bg1"),"");
        }
    }
    #endregion
}
