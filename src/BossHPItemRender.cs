/*
 * Draws a boss health bar made of stacked coloured layers, with an optional remaining-layer
 * counter. OnSetData picks how many layers the bar has from the world's game tags, resets both
 * fill images, and either loads the boss icon or greys it out when no boss is given. Update then
 * recomputes the bar from the boss's current and max HP. It swaps the front and back sprites
 * through a red, yellow and green cycle, sets the front fill and writes the counter.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BossHPItemRender : ItemRender
{
    private const string greenHp = "greenhpFG";

    private const string yelloHp = "yellowhpFG";

    private const string redHp = "redhpFG";

    private OtherPlayer m_boss;

    private Image m_icon;

    private Image m_fg;

    private Image m_hpBg;

    private Text m_count;

    private int m_leftBarCount;

    private bool needSetGray;

    /// <summary>
    /// Number of layers the full HP is divided into: 30, 10 or 3, as set in OnSetData. One red,
    /// yellow and green colour cycle spans three of these layers.
    /// </summary>
    private int m_hpBarCount = 3;

    /// <summary>
    /// Fraction of full HP that one layer represents, 1 / m_hpBarCount; for example 30 layers gives
    /// 1/30.
    /// </summary>
    private float m_singleHpCount;

    public override void Awake()
    {
        m_icon = ((Component)((Component)this).transform.Find("icon")).gameObject.GetComponent<Image>();
        m_fg = ((Component)((Component)this).transform.Find("fg")).gameObject.GetComponent<Image>();
        m_hpBg = ((Component)((Component)this).transform.Find("bg")).gameObject.GetComponent<Image>();
        m_count = ((Component)((Component)this).transform.Find("count")).GetComponent<Text>();
    }

    protected override void OnSetData(object data)
    {
        if (WorldManager.singleton.CheckGameTags(new string[1]
        {
            "world_boss"
        }))
        {
            // World-boss fights use 30 layers and show the "xN" counter, boss4newer uses 10 layers
            // with the counter, and anything else uses 3 layers with the counter hidden.
            m_hpBarCount = 30;
            ExtendFuncHelper.TrySetActive(((Component)m_count).gameObject, true);
        }
        else if (WorldManager.singleton.CheckGameTags(new string[1]
        {
            "boss4newer"
        }))
        {
            m_hpBarCount = 10;
            ExtendFuncHelper.TrySetActive(((Component)m_count).gameObject, true);
        }
        else
        {
            m_hpBarCount = 3;
            ExtendFuncHelper.TrySetActive(((Component)m_count).gameObject, false);
        }
        // Starts at the full layer count; Update overwrites it from live HP.
        m_leftBarCount = m_hpBarCount;
        m_singleHpCount = 1f / (float)m_hpBarCount;
        m_boss = (data as OtherPlayer);
        // The back image starts full and the front empty until Update computes real values.
        m_hpBg.fillAmount = 1f;
        m_fg.fillAmount = 0f;
        if (m_boss == null)
        {
            Util.SetGoGrayShader(((Component)m_icon).gameObject, true);
            return;
        }
        Util.SetGoGrayShader(((Component)m_icon).gameObject, false);
        ExtendFuncHelper.SetSprite(m_icon, ResourceManager.LoadSprite("Survival", m_boss.configData.SmallIcon), "");
    }

    private void Update()
    {
        float num3;
        // A MaxHp of zero would divide by zero, so a missing boss or an unknown max shows an empty
        // bar.
        if (m_boss == null || m_boss.MaxHp == 0)
        {
            m_fg.fillAmount = 0f;
            m_hpBg.fillAmount = 0f;
        }
        else
        {
            num3 = (float)m_boss.CurHp * 1f / ((float)m_boss.MaxHp * 1f);
            float num4 = num3;
            // Layers still holding HP, ceil(ratio * N); for example, 30 layers at 55% HP gives
            // ceil(16.5) = 17.
            m_leftBarCount = Mathf.CeilToInt(num3 / m_singleHpCount);
            // Position inside the current three-layer colour cycle, from 0 to 1, where one cycle
            // covers 3/N of total HP. For example, with 30 layers and ratio 0.55: 0.55 % 0.1 =
            // 0.05, and 0.05 * 10 = 0.5.
            num3 = num3 % (1f / ((float)m_hpBarCount / 3f)) * ((float)m_hpBarCount / 3f);
            // The lowest third of the cycle shows red in front. The back shows the green of the
            // cycle below, or nothing once the ratio drops under one layer (1/N), because no layer
            // lies underneath.
            if (num3 < 0.33333334f)
            {
                if (((UnityEngine.Object)m_fg.sprite).name != "redhpFG")
                {
                    ExtendFuncHelper.SetSprite(m_fg, ResourceManager.LoadSprite("Survival", "redhpFG"), "");
                }
                if (num4 < 1f / (float)m_hpBarCount * 3f * 1f / 3f)
                {
                    m_hpBg.fillAmount = 0f;
                }
                else
                {
                    ExtendFuncHelper.SetSprite(m_hpBg, ResourceManager.LoadSprite("Survival", "greenhpFG"), "");
                }
                // Rescales the third to a 0 to 1 front fill.
                num3 /= 0.33333334f;
            }
            else if (num3 < 0.6666667f)
            {
                // Middle third: yellow over red. For a cycle position of 0.5, the fill is (0.5 -
                // 1/3) / (1/3) = 0.5.
                if (((UnityEngine.Object)m_fg.sprite).name != "yellowhpFG")
                {
                    ExtendFuncHelper.SetSprite(m_fg, ResourceManager.LoadSprite("Survival", "yellowhpFG"), "");
                }
                if (((UnityEngine.Object)m_hpBg.sprite).name != "redhpFG")
                {
                    ExtendFuncHelper.SetSprite(m_hpBg, ResourceManager.LoadSprite("Survival", "redhpFG"), "");
                }
                num3 = (num3 - 0.33333334f) / 0.33333334f;
            }
            else
            {
                // Top third: green over yellow, filled the same way from the two-thirds mark.
                if (((UnityEngine.Object)m_fg.sprite).name != "greenhpFG")
                {
                    ExtendFuncHelper.SetSprite(m_fg, ResourceManager.LoadSprite("Survival", "greenhpFG"), "");
                }
                if (((UnityEngine.Object)m_hpBg.sprite).name != "yellowhpFG")
                {
                    ExtendFuncHelper.SetSprite(m_hpBg, ResourceManager.LoadSprite("Survival", "yellowhpFG"), "");
                }
                num3 = (num3 - 0.6666667f) / 0.33333334f;
            }
            m_fg.fillAmount = num3;
            // Counter text, for example "x17"; it is only visible for the 30- and 10-layer bars.
            m_count.text = "x" + m_leftBarCount.ToString();
        }
    }
}
