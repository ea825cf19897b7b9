/*
 * Renders one team member row of a fight record. A null entry blanks the row, and a p_team_role
 * fills in the icon, corps, name and level.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamMemberItem : ItemRender
{
    private Text m_playerNameText;
    private Text m_corpsNameText;
    private Text m_levelText;
    private Image m_headIcon;
    private Image m_levelIcon;
    private Image m_bg;

    public override void Awake()
    {
        m_playerNameText = transform.Find("name").GetComponent<Text>();
        m_corpsNameText = transform.Find("corpName").GetComponent<Text>();
        m_levelText = transform.Find("level/Text").GetComponent<Text>();
        m_headIcon = transform.Find("Head/icon").GetComponent<Image>();
        m_levelIcon = transform.Find("level/imgArmy").GetComponent<Image>();
        m_bg = transform.GetComponent<Image>();
    }

    protected override void OnSetData(object data)
    {
        // For an empty slot, the icons are disabled rather than cleared, and the background uses
        // honor_0, the same sprite as a zero range.
        if (data == null)
        {
            m_headIcon.enabled = false;
            m_corpsNameText.text = "";
            m_playerNameText.text = "";
            m_levelIcon.enabled = false;
            m_levelText.text = "";
            m_bg.SetSprite(ResourceManager.LoadSprite("FightVideo", "honor_0"));

        }
        else
        {
            m_headIcon.enabled = true;
            m_levelIcon.enabled = true;
            var d = data as p_team_role;
            m_headIcon.SetSprite(ResourceManager.LoadRoleIcon(d.icon));
            m_headIcon.SetNativeSize();
            m_corpsNameText.text = d.corps_name;
            m_playerNameText.text = d.name;
            m_levelIcon.SetSprite(ResourceManager.LoadArmyIcon(d.level));
            m_levelText.text = string.Format("{0} ур", d.level);
            // The honor config takes no member argument, so every filled row gets the same
            // background. For example, range 3 picks "honor_3", and when there is no config the
            // range is 0.
            int range = FightVideoManager.GetHonorConfig() == null ? 0 : FightVideoManager.GetHonorConfig().range;
            m_bg.SetSprite(ResourceManager.LoadSprite("FightVideo", "honor_" + range));
        }
    }
}
