/*
 * Plays a hit effect on the owning player when a weapon hit is reported. The main player gets a UI
 * overlay on the battle screen, and other players get a colour tint. Only one effect is current at
 * a time, and starting a new one stops the previous one. Stopped effects go back into a pool per
 * type and are reused by GetEffect before new ones are built. Update must be called each frame to
 * count effects down.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 由武器触发的受击效果管理
/// </summary>
public class WeaponHitEffectManager
{
    public const string TYPE_UI = "ui";
    public const string TYPE_BODY_COLOR = "bodyColor";

    BasePlayer m_ower;
    bool m_isMainPlayer;
    /// <summary>
    /// Idle effects by type. Reclaim adds to it, and GetEffect removes entries as it hands them
    /// out.
    /// </summary>
    Dictionary<string, List<WeaponHitEffect>> m_cache = new Dictionary<string, List<WeaponHitEffect>>();
    /// <summary>
    /// Effect driven by Update. It stays referenced after it stops, so a later Stop on it reaches
    /// Reclaim again.
    /// </summary>
    WeaponHitEffect m_curEffect;

    public WeaponHitEffectManager(BasePlayer player)
    {
        m_ower = player;
        m_isMainPlayer = player is MainPlayer;
    }

    public void Release()
    {
        foreach (var item in m_cache)
        {
            for (int i = 0; i < item.Value.Count; i++)
            {
                item.Value[i].Release();
            }
            item.Value.Clear();
        }
        m_cache.Clear();

        // The current effect is released separately, because it is only in the pool after it has
        // stopped.
        if(m_curEffect != null)
        {
            m_curEffect.Release();
        }
    }

    public void Update()
    {
        if(m_curEffect != null)
        {
            m_curEffect.Update();
        }
    }

    public void StopEffect()
    {
        if(m_curEffect != null)
        {
            m_curEffect.Stop();
        }
    }

    /// <summary>
    /// With an asset name, only a pooled effect with that same asset is reused. Without one, any
    /// pooled effect of the type is used. If nothing matches, a new one is built for the two known
    /// types. Any other type returns null.
    /// </summary>
    WeaponHitEffect GetEffect(string type, string assetName = "")
    {
        WeaponHitEffect result = null;

        List<WeaponHitEffect> effectList;
        m_cache.TryGetValue(type, out effectList);
        if(effectList == null)
        {
            effectList = new List<WeaponHitEffect>();
            m_cache.Add(type, effectList);
        }

        if (!ExtendFuncHelper.IsNullOrEmpty(assetName))
        {
            for (int i = 0; i < effectList.Count; i++)
            {
                if (effectList[i].assetName == assetName)
                {
                    result = effectList[i];
                    effectList.RemoveAt(i);
                    break;
                }
            }
        }
        else
        {
            if(effectList.Count > 0)
            {
                result = effectList[0];
                effectList.RemoveAt(0);
            }
        }

        if (result == null)
        {
            switch (type)
            {
                case TYPE_UI:
                    result = new WeaponHitEffect_UI();
                    result.Init(this, assetName);
                    break;
                case TYPE_BODY_COLOR:
                    result = new WeaponHitEffect_BodyColor();
                    result.Init(this);
                    break;
            }
        }

        return result;
    }

    internal void Reclaim(WeaponHitEffect effect)
    {
        List<WeaponHitEffect> effectList;
        m_cache.TryGetValue(effect.type, out effectList);
        if (effectList == null)
        {
            effectList = new List<WeaponHitEffect>();
            m_cache.Add(effect.type, effectList);
        }

        // Contains prevents duplicates when the same effect is stopped twice, for example by
        // StopEffect and then by a new hit.
        if (!effectList.Contains(effect))
        {
            effectList.Add(effect);
        }
    }

    public void BeHit(string weaponID)
    {
        int id = 0;
        // The weapon id arrives as text. Non-numeric ids and ids not in the config are ignored.
        if (!int.TryParse(weaponID, out id))
        {
            return;
        }

        var cfgWeapon = GlobalConfig.configWeapon.GetLine(id);
        if (cfgWeapon == null)
        {
            return;
        }

        if (m_isMainPlayer)
        {
            MPBeHit(cfgWeapon);
        }
        else
        {
            OPBeHit(cfgWeapon);
        }
    }

    void MPBeHit(ConfigItemWeaponLine configWeapon)
    {
        // The main player needs a non-empty asset name and a positive time.
        if (!ExtendFuncHelper.IsNullOrEmpty(configWeapon.MPHitEffect) && configWeapon.MPHitEffectTime > 0)
        {
            if (m_curEffect != null)
            {
                m_curEffect.Stop();
            }

            // Overlays are placed under the battle panel's screen-effect transform.
            var trans = UIManager.GetPanel<PanelBattle>().m_transScreenEffect;
            m_curEffect = GetEffect(TYPE_UI, configWeapon.MPHitEffect);
            m_curEffect.Show(trans, configWeapon.MPHitEffectTime);
        }
    }

    void OPBeHit(ConfigItemWeaponLine configWeapon)
    {
        // OPHitEffect holds at least three 0-255 colour values. For example, [255, 128, 0] becomes
        // (1, 0.502, 0) with full alpha.
        if (configWeapon.OPHitEffect.Length >= 3 && configWeapon.OPHitEffectTime > 0)
        {
            if (m_curEffect != null)
            {
                m_curEffect.Stop();
            }

            Color effectColor = new Color
            {
                r = configWeapon.OPHitEffect[0] / 255f,
                g = configWeapon.OPHitEffect[1] / 255f,
                b = configWeapon.OPHitEffect[2] / 255f,
                a = 1,
            };
            m_curEffect = GetEffect(TYPE_BODY_COLOR, "");
            m_curEffect.Show(effectColor, configWeapon.OPHitEffectTime);
        }
    }

    public BasePlayer player
    {
        get { return m_ower; }
    }
}
