using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An empty seat of a custom room that the host clicks to add a robot; pos is the seat's 1-based room position.
/// </summary>
public class ItemRobotSelect : MonoBehaviour
{
    public int m_camp;
    public int pos;

    private Image m_bg;
    private Text m_txtName;

    private void Awake()
    {
        m_bg = transform.Find("imgBackground").GetComponent<Image>();
        m_txtName = transform.Find("txtName").GetComponent<Text>();
    }

    /// <summary>
    /// Camp 2 gets the white label, every other camp the warm one, as the room's player rows do.
    /// </summary>
    public void SetCampColor(int camp)
    {
        m_bg.SetSprite(ResourceManager.LoadSprite("Common", "list_bg1"), "");
        if (camp == 2)
        {
            m_txtName.color = new Color(1, 1, 1);
        }
        else
        {
            m_txtName.color = new Color(0.99607843f, 0.8627451f, 0.7294118f);
        }
    }
}
