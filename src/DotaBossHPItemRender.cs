/*
 * Draws a boss health bar split into several stacked bars. OnSetData picks the bar count from the
 * world's game tags, resets the counters and sets the boss icon, graying it when no boss is given.
 * Update then recomputes the remaining bar count and the front bar's fill each frame. It cycles
 * the foreground and background sprites through three segments, so the background shows the
 * segment beneath the current one.
 */
using UnityEngine;
using UnityEngine.UI;

public class DotaBossHPItemRender : ItemRender
{
    const string greenHp = "boss_hp_bar_filled";
    const string yelloHp = "boss_hp_bar_filled";
    const string redHp = "boss_hp_bar_filled";
    OtherPlayer m_boss;
    Image m_icon;
    Image m_fg;
    Image m_hpBg;
    Text m_count;

    /// <summary>
    /// Bars that still hold health. Update recomputes this every frame and shows it as "x" followed
    /// by the number.
    /// </summary>
    int m_leftBarCount = 0;

    int m_hpBarCount = 3;//一周有几格

    bool needSetGray;
    /// <summary>
    /// Fraction of total health that one bar represents, 1 / m_hpBarCount; Update divides by it to
    /// count the remaining bars.
    /// </summary>
    float m_singleHpCount;

    public override void Awake()
    {
        m_icon = transform.Find("icon").GetComponent<Image>();
        m_fg = transform.Find("fg").GetComponent<Image>();
        m_hpBg = transform.Find("bg").GetComponent<Image>();
        m_count = transform.Find("count").GetComponent<Text>();
    }

    protected override void OnSetData(object data)
    {
        //设置血条数量
        if (WorldManager.singleton.CheckGameTags("world_boss"))
        {
            m_hpBarCount = 30;
            m_count.gameObject.TrySetActive(true);
        }
        else if (WorldManager.singleton.CheckGameTags("boss4newer"))
        {
            m_hpBarCount = 10;
            m_count.gameObject.TrySetActive(true);
        }
        else
        {
            m_hpBarCount = 1;
            m_count.gameObject.TrySetActive(false);
        }
        m_leftBarCount = m_hpBarCount;
        m_singleHpCount = 1.0f / m_hpBarCount;

        m_boss = data as OtherPlayer;
        // Restores the background fill, which Update sets to zero when there is no boss or when
        // only the last bar remains.
        m_hpBg.fillAmount = 1;

        if (m_boss == null)
        {
            Util.SetGoGrayShader(m_icon.gameObject, true);
            return;
        }
        Util.SetGoGrayShader(m_icon.gameObject, false);
        m_icon.SetSprite(ResourceManager.LoadSprite("Survival", m_boss.configData.SmallIcon));
    }

    void Update()
    {
        // Empties both images when there is no boss; the MaxHp check also keeps the ratio below
        // from being divided by zero.
        if (m_boss == null || m_boss.MaxHp == 0)
        {
            m_fg.fillAmount = 0;
            m_hpBg.fillAmount = 0;
            return;
        }

        float hp1 = ((float)m_boss.CurHp) / (m_boss.MaxHp * 1f);
        var curHp = hp1;
        // Rounds up so a partly drained bar still counts: with 30 bars and 47% health, 0.47 /
        // (1/30) = 14.1 gives 15.
        m_leftBarCount = Mathf.CeilToInt(hp1/ m_singleHpCount);

        // Maps health to its position inside the current group of three bars, scaled to 0..1. With
        // 30 bars a group spans 0.1 of health, so 0.47 % 0.1 = 0.07, times 10 = 0.7. With one bar,
        // 1 / (1/3) = 3, so the modulo has no effect and the result is health / 3, which always
        // lands in the first segment.
        hp1 = hp1 % (1.0f / (m_hpBarCount / 3f)) * (m_hpBarCount / 3f);

        if (hp1 < (1.0f / 3))
        {
            if (m_fg.sprite.name != greenHp)
            {
                m_fg.SetSprite(ResourceManager.LoadSprite("Survival", greenHp));
            }
            // (3 / count) * (1/3) equals 1 / count, so below that the boss is on its last bar and
            // the background is emptied instead of showing another bar.
            if (curHp < (1.0f / m_hpBarCount * 3) * (1.0f / 3))
            {
                m_hpBg.fillAmount = 0;
            }
            else
            {
                m_hpBg.SetSprite(ResourceManager.LoadSprite("Survival", redHp));
            }

            hp1 = hp1 / (1.0f / 3);
        }
        else if (hp1 < (2.0f / 3))
        {
            if (m_fg.sprite.name != yelloHp)
            {
                m_fg.SetSprite(ResourceManager.LoadSprite("Survival", yelloHp));
            }
            if (m_hpBg.sprite.name != greenHp)
            {
                m_hpBg.SetSprite(ResourceManager.LoadSprite("Survival", greenHp));
            }
            hp1 = (hp1 - (1.0f / 3)) / (1.0f / 3);
        }
        else
        {
            if (m_fg.sprite.name != redHp)
            {
                m_fg.SetSprite(ResourceManager.LoadSprite("Survival", redHp));
            }
            if (m_hpBg.sprite.name != yelloHp)
            {
                m_hpBg.SetSprite(ResourceManager.LoadSprite("Survival", yelloHp));
            }
            // Rescales the top segment to 0..1 for the fill; 0.7 gives (0.7 - 2/3) * 3 ≈ 0.1.
            hp1 = (hp1 - (2.0f / 3)) / (1.0f / 3);
        }

        m_fg.fillAmount = hp1;
        m_count.text = "x" + m_leftBarCount;
    }
}
