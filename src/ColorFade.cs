/*
 * Tints every material under this object that has the COLOR_PROPERTY, fading it toward a target
 * colour and back. The first Run collects those materials together with their starting colours.
 * Each Update then moves one shared progress value toward 1 or 0 over FADE_TIME seconds and lerps
 * every material from its own start colour to the target. Release restores the start colours and
 * empties the lists, so the next Run collects afresh.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tints a player's model: Run(true, c) fades the materials' colour to c, Run(false, c) fades it back
/// to what it was; Release puts the original colours back at once.
/// </summary>
public class ColorFade : MonoBehaviour
{
    private const float FADE_TIME = 0.3f;
    private const string COLOR_PROPERTY = "_Color";

    /// <summary>
    /// Parallel lists: m_originColors[i] is the colour m_materials[i] had when it was collected.
    /// </summary>
    private readonly List<Material> m_materials = new List<Material>();
    private readonly List<Color> m_originColors = new List<Color>();
    private Color m_targetColor;
    private bool m_toTarget;
    private float m_progress;
    private bool m_running;

    public void Run(bool value, Color color)
    {
        if (m_materials.Count == 0)
        {
            CollectMaterials();
        }
        m_targetColor = color;
        m_toTarget = value;
        m_running = true;
    }

    public void Release()
    {
        for (int i = 0; i < m_materials.Count; i++)
        {
            if (m_materials[i] != null)
            {
                m_materials[i].SetColor(COLOR_PROPERTY, m_originColors[i]);
            }
        }
        m_materials.Clear();
        m_originColors.Clear();
        m_progress = 0f;
        m_running = false;
    }

    private void CollectMaterials()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            // Renderer.materials hands back per-renderer copies, so the tint leaves shared
            // material assets untouched.
            Material[] mats = renderers[i].materials;
            for (int j = 0; j < mats.Length; j++)
            {
                if (mats[j] != null && mats[j].HasProperty(COLOR_PROPERTY))
                {
                    m_materials.Add(mats[j]);
                    m_originColors.Add(mats[j].GetColor(COLOR_PROPERTY));
                }
            }
        }
    }

    private void Update()
    {
        if (!m_running)
        {
            return;
        }
        float step = Time.deltaTime / FADE_TIME;
        // Progress stays within 0..1; at 60 fps one frame adds about 0.0167 / 0.3 ≈ 0.056, so a
        // full fade takes about 18 frames.
        m_progress = Mathf.Clamp01(m_progress + (m_toTarget ? step : -step));
        for (int i = 0; i < m_materials.Count; i++)
        {
            if (m_materials[i] != null)
            {
                m_materials[i].SetColor(COLOR_PROPERTY, Color.Lerp(m_originColors[i], m_targetColor, m_progress));
            }
        }
        if (m_progress <= 0f || m_progress >= 1f)
        {
            m_running = false;
        }
    }
}
