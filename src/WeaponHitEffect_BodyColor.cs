/*
 * Tints the owning player with the given colour through FadeColor when shown, and fades back to
 * white when stopped. If the owner is not an OtherPlayer, only the base lifetime and pooling run.
 */
using UnityEngine;

class WeaponHitEffect_BodyColor : WeaponHitEffect
{
    OtherPlayer m_player;

    public WeaponHitEffect_BodyColor()
    {
        m_type = WeaponHitEffectManager.TYPE_BODY_COLOR;
    }

    public override void Init(WeaponHitEffectManager mgr)
    {
        base.Init(mgr);
        // Set only by this Init overload, which the manager uses for this type.
        m_player = mgr.player as OtherPlayer;
    }

    public override void Stop()
    {
        base.Stop();
        if (m_player != null)
        {
            m_player.FadeColor(false, Color.white);
        }
    }

    public override void Show(Color color, float time)
    {
        base.Show(color, time);

        if (m_player != null)
        {
            m_player.FadeColor(true, color);
        }
    }
}
