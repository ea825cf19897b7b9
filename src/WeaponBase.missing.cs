using UnityEngine;

/// <summary>WeaponBase: applies the weapon's awaken props (fire line colour, fire effect, awakened skill).</summary>
public partial class WeaponBase
{
    /// <summary>
    /// Reads the awaken props of the weapon's data; the main player's battle panel is told the
    /// awakened skill's prop id (-1 for none), which it shows in its weapon skill slot.
    /// </summary>
    protected void SetAwakenInfo()
    {
        m_bUseawakenFireLineColor = false;
        m_awakenFireLineColor = Color.white;
        m_awakenFireEffect = null;
        m_kActiveSkillAwakenId = -1;
        m_activeSkillIsRevive = false;

        int[] props = m_kLWD != null ? m_kLWD.awaken_props : null;
        ConfigWeaponAwakenProp config = ConfigManager.GetConfig<ConfigWeaponAwakenProp>();
        for (int i = 0; props != null && i < props.Length; i++)
        {
            TDWeaponAwakenProp prop = config.GetLine(props[i]);
            if (prop == null || string.IsNullOrEmpty(prop.Param))
                continue;
            switch (prop.Type)
            {
                case "skill":
                case "revive_skill":
                    m_kActiveSkillAwakenId = prop.Id;
                    m_activeSkillIsRevive = prop.Type == "revive_skill";
                    break;
                case "fire_line_color":
                    string[] rgb = prop.Param.Split(',');
                    float r, g, b;
                    if (rgb.Length >= 3 && float.TryParse(rgb[0], out r) && float.TryParse(rgb[1], out g) && float.TryParse(rgb[2], out b))
                    {
                        m_awakenFireLineColor = new Color(r / 255f, g / 255f, b / 255f);
                        m_bUseawakenFireLineColor = true;
                    }
                    break;
                case "fire_effect":
                    m_awakenFireEffect = prop.Param;
                    break;
            }
        }

        if (m_kPlayer is MainPlayer)
            GameDispatcher.Dispatch<int>("ui_update_weapon_skill", m_kActiveSkillAwakenId);
    }
}
