/*
 * Applies a flash bomb's blinding effect on each client to the local main player only, not to a
 * list of targets. The strength comes from the weapon config and depends on distance and on
 * whether the bomb is on screen and not behind buildings.
 */
using UnityEngine;

public class MonoBulletFlashBomb : MonoBulletBase
{
    protected override void DoDamage()
    {
        if (MainPlayer.singleton == null)
        {
            return;
        }
        ConfigItemWeaponLine wl = m_bullet.weaponConfig;
        float power = wl.Damage;
        float decayMax = wl.DamageDecayMax;
        float decayStartDis = wl.DamageDecayStartDis;
        float decayEndDis = wl.DamageDecayEndDis;

        float getpower = 0;

        Vector3 explorePoint = m_explorePoint;
        float dis = Vector3.Distance(MainPlayer.singleton.position, explorePoint);
        if (dis > decayEndDis)
        {
            return;
        }
        else if (dis <= decayStartDis && isPhysiclyVisible)
        {
            getpower = isInSight ? power : power * 0.6f;
        }
        else if (dis <= decayEndDis && isInSight && isPhysiclyVisible)
        {
            // Example: power 100, decayMax 20, start 5, end 25 and distance 15 give 100 - (10/20)
            // * 80 = 60.
            getpower = power - ((dis - decayStartDis) / (decayEndDis - decayStartDis)) * (power - decayMax);
        }
        // A zero strength shows no screen effect.
        if (getpower != 0 && ScreenEffectManager.singleton != null)
        {
            ScreenEffectManager.singleton.GetEffect("flash").Show(new object[]{getpower, wl.FlashBombScreenPic});
        }
    }
}
