/*
 * Keeps one screen effect per name, built on the first GetEffect under the root given to the
 * constructor. The owner drives the effects each frame with Update and tears them down with
 * Release. Each effect is a hidden, full-screen Image child of that root. The flash holds opaque
 * white for a time scaled by its power, then fades out and hides itself. The constructor makes
 * this manager the static singleton, and Release clears it only if it still points here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen effects over the battle view, made on first use under the battle panel: "flash", the
/// white-out of a flash bomb (Show with its power in percent and an optional picture).
/// </summary>
public class ScreenEffectManager
{
    public static ScreenEffectManager singleton;

    public const string EFFECT_FLASH = "flash";

    private Transform m_root;
    /// <summary>
    /// Each name is built once, so later GetEffect calls return the same object with its timing
    /// state.
    /// </summary>
    private readonly Dictionary<string, ScreenEffect> m_effects = new Dictionary<string, ScreenEffect>();

    public ScreenEffectManager(Transform root)
    {
        m_root = root;
        singleton = this;
    }

    /// <summary>
    /// The effect of that name, made the first time; null for a name it does not know.
    /// </summary>
    public ScreenEffect GetEffect(string name)
    {
        ScreenEffect effect;
        if (m_effects.TryGetValue(name, out effect))
        {
            return effect;
        }
        // Only EFFECT_FLASH is known; other names are not cached, so each call logs again and
        // returns null.
        switch (name)
        {
            case EFFECT_FLASH:
                effect = new FlashEffect(m_root);
                break;
            default:
                Logger.Error("ScreenEffectManager: no screen effect " + name);
                return null;
        }
        m_effects.Add(name, effect);
        return effect;
    }

    public void HideAllEffect()
    {
        foreach (ScreenEffect effect in m_effects.Values)
        {
            effect.Hide();
        }
    }

    public void Update()
    {
        foreach (ScreenEffect effect in m_effects.Values)
        {
            effect.Update();
        }
    }

    public void Release()
    {
        foreach (ScreenEffect effect in m_effects.Values)
        {
            effect.Release();
        }
        m_effects.Clear();
        m_root = null;
        if (singleton == this)
        {
            singleton = null;
        }
    }

    /// <summary>
    /// One full-screen picture over the view.
    /// </summary>
    public abstract class ScreenEffect
    {
        protected GameObject m_go;
        protected Image m_image;

        protected ScreenEffect(Transform root, string name)
        {
            m_go = new GameObject("ScreenEffect_" + name);
            // Anchors 0 to 1 with a zero sizeDelta stretch the image to fill the root exactly.
            RectTransform rt = m_go.AddComponent<RectTransform>();
            rt.SetParent(root, false);
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.sizeDelta = Vector2.zero;
            rt.anchoredPosition = Vector2.zero;
            m_image = m_go.AddComponent<Image>();
            // Not a raycast target, so the overlay does not swallow touches meant for the UI
            // beneath it.
            m_image.raycastTarget = false;
            m_go.SetActive(false);
        }

        public bool isShowing
        {
            get { return m_go != null && m_go.activeSelf; }
        }

        public abstract void Show(object[] args);

        public virtual void Hide()
        {
            if (m_go != null)
            {
                m_go.SetActive(false);
            }
        }

        public abstract void Update();

        public void Release()
        {
            if (m_go != null)
            {
                Object.Destroy(m_go);
            }
            m_go = null;
            m_image = null;
        }
    }

    /// <summary>
    /// A flash bomb's white-out: full for power/100 of FULL_TIME, then fading over FADE_TIME.
    /// </summary>
    private class FlashEffect : ScreenEffect
    {
        public const float FULL_TIME = 2f;
        public const float FADE_TIME = 1.5f;

        private float m_fullTime;
        private float m_tick;

        public FlashEffect(Transform root) : base(root, EFFECT_FLASH)
        {
        }

        public override void Show(object[] args)
        {
            if (m_go == null)
            {
                return;
            }
            // A missing or non-float first argument (even a boxed int) means power 100; for
            // example {50f} gives full = 0.5 × 2 = 1 second.
            float power = args != null && args.Length > 0 && args[0] is float ? (float)args[0] : 100f;
            string picture = args != null && args.Length > 1 ? args[1] as string : null;
            m_image.sprite = string.IsNullOrEmpty(picture) ? null : ResourceManager.LoadSprite(AtlasName.Battle, picture);
            float full = Mathf.Clamp(power, 0f, 100f) / 100f * FULL_TIME;
            // A weaker flash in the middle of a stronger one does not shorten it.
            if (!isShowing || full > m_fullTime - m_tick)
            {
                // Example: with 0.5 s of full time left, power 50 (1 s) restarts the timing, but
                // power 20 (0.4 s) keeps it.
                m_fullTime = full;
                m_tick = 0f;
            }
            // Colour returns to opaque white even when the timing is kept, so a fading flash jumps
            // back to full.
            m_image.color = Color.white;
            m_go.SetActive(true);
        }

        public override void Update()
        {
            if (!isShowing)
            {
                return;
            }
            m_tick += Time.deltaTime;
            // During the full time the colour stays as Show set it.
            if (m_tick <= m_fullTime)
            {
                return;
            }
            // Example: with m_fullTime 1 and m_tick 1.75, alpha = 1 − 0.75 / 1.5 = 0.5.
            float alpha = 1f - (m_tick - m_fullTime) / FADE_TIME;
            if (alpha <= 0f)
            {
                // m_tick is not reset here; the next Show resets it because isShowing is then
                // false.
                Hide();
                return;
            }
            m_image.color = new Color(1f, 1f, 1f, alpha);
        }
    }
}
