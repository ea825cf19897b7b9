/*
 * Drives the bomb's first-person hands and third-person animation. SetGO binds the model's
 * Animation component to m_kAni and starts asynchronous loads of the switch, fire and idle clips.
 * WeaponSwitched then plays only those clips that have already arrived. In first-person view it
 * plays the switch clip with the plant clip queued behind it, or the plant clip alone; otherwise
 * it crossfades the first OPFireAni entry on the player. StopWeaponAni, JumpAni2End and Release
 * each call the base class first and then m_kAni. Once m_released is set, switch animations are no
 * longer started and late-arriving clips are dropped.
 */
using UnityEngine;

/// <summary>
/// The C4 bomb (weapon class 9) of the explode rule: held only while its carrier plants it
/// (BurstBehavior switches to it and back), so it never fires; switching to it plays the planting
/// motion on the hands and the model.
/// </summary>
public class WeaponBom : WeaponBase
{
    /// <summary>
    /// Created in the constructor, so it is never null; clips are added to it only by the load
    /// callbacks in LoadWeaponAni.
    /// </summary>
    protected FPSAnimation m_kAni;

    public WeaponBom()
    {
        m_kAni = new FPSAnimation();
    }

    public override void SetGO(GameObject go)
    {
        base.SetGO(go);
        Animation ani = GameObjectHelper.GetComponent<Animation>(go);
        // Turned off so the model does not start a default clip on its own; playback is left to
        // WeaponSwitched.
        ani.playAutomatically = false;
        m_kAni.SetAnimation(ani);
        LoadWeaponAni(m_kWL.SwitchAni);
        LoadWeaponAni(m_kWL.FireAni);
        LoadWeaponAni(m_kWL.IdleAni);
    }

    /// <summary>
    /// A bomb is planted through the plant button, never fired.
    /// </summary>
    public override string TestWeapon()
    {
        return WEAPON_TEST_UNKNOW;
    }

    public override void WeaponSwitched()
    {
        base.WeaponSwitched();
        // After Release the base switch still runs, but no animation or sound is started.
        if (m_released)
        {
            return;
        }
        if (isFPV)
        {
            string plant = First(m_kWL.FireAni);
            // A clip is null here while its load is still running or after it failed, so the
            // branches fall back from switch-then-plant, to plant alone, to nothing.
            if (m_kAni.GetClip(First(m_kWL.SwitchAni)) != null)
            {
                m_kAni.Play(First(m_kWL.SwitchAni));
                if (m_kAni.GetClip(plant) != null)
                {
                    m_kAni.PlayQueued(plant);
                }
            }
            else if (m_kAni.GetClip(plant) != null)
            {
                m_kAni.Play(plant);
            }
        }
        else if (m_kWL.OPFireAni != null && m_kWL.OPFireAni.Length > 0)
        {
            m_kPlayer.playerAniController.CrossFade(m_kWL.OPFireAni[0], FIRE_ANI_DEFAULT_LENGTH, 1);
        }
        // Only the MainPlayer hears these sounds, and the list needs at least three entries. Entry
        // 0 is skipped; the rest are read as delay and sound pairs.
        if (m_kWL.SwitchSound != null && m_kWL.SwitchSound.Length >= 3 && m_kPlayer is MainPlayer)
        {
            // With five entries, i takes 1 and 3: entry 2 plays after the delay in entry 1, and
            // entry 4 after the delay in entry 3. With four entries, entry 3 has no partner and is
            // skipped.
            for (int i = 1; i + 1 < m_kWL.SwitchSound.Length; i += 2)
            {
                DelayPlayOneShot(float.Parse(m_kWL.SwitchSound[i]), m_kWL.SwitchSound[i + 1]);
            }
        }
    }

    public override void StopWeaponAni()
    {
        base.StopWeaponAni();
        m_kAni.Stop();
    }

    public override void JumpAni2End()
    {
        base.JumpAni2End();
        m_kAni.Jump2End();
    }

    public override void Release()
    {
        base.Release();
        m_kAni.Release();
    }

    private void LoadWeaponAni(string[] names)
    {
        if (names == null)
        {
            return;
        }
        foreach (string aniName in names)
        {
            // Skips blank names and clips already registered. A clip still loading is not
            // registered yet, so a second call requests it again.
            if (string.IsNullOrEmpty(aniName) || m_kAni.GetClip(aniName) != null)
            {
                continue;
            }
            // The callback captures this copy and registers the clip under it.
            string name = aniName;
            ResourceManager.LoadAnimation(PathHelper.GetWeaponAni(name), (AnimationClip clip) =>
            {
                // Clips that arrive after Release are dropped, so nothing is added to a released
                // animation.
                if (clip != null && !m_released)
                {
                    m_kAni.AddClip(clip, name);
                }
            }, EResType.Battle, false);
        }
    }

    private static string First(string[] names)
    {
        // Returns null for a null or empty list instead of throwing.
        return names != null && names.Length > 0 ? names[0] : null;
    }
}
