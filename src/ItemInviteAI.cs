using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The invite seat of a stage room, shown below the last player; clicking it opens the friend invite list.
/// </summary>
public class ItemInviteAI : MonoBehaviour
{
    public int m_camp;

    private Image m_bg;
    private Image m_imgArmy;
    private Text m_txtName;

    private void Awake()
    {
        m_bg = transform.Find("imgBackground").GetComponent<Image>();
        m_imgArmy = transform.Find("imgArmy").GetComponent<Image>();
        m_txtName = transform.Find("txtName").GetComponent<Text>();
    }

    /// <summary>
    /// The seat takes the column of the room position it sits under: odd positions are camp 1, even ones camp 2.
    /// </summary>
    public void SetCamp(int pos)
    {
        m_camp = (pos - 1) % 2 + 1;
        m_bg.SetSprite(ResourceManager.LoadSprite("Common", "list_bg1"), "");
        if (m_camp == 2)
        {
            m_txtName.color = new Color(1, 1, 1);
        }
        else
        {
            m_txtName.color = new Color(0.99607843f, 0.8627451f, 0.7294118f);
        }
    }

    /// <summary>
    /// Shows the army badge of the lowest rank, since the seat has no player yet.
    /// </summary>
    public void SetNormalArmy()
    {
        m_imgArmy.SetSprite(ResourceManager.LoadArmyIcon(1), "");
        m_imgArmy.SetNativeSize();
    }
}
