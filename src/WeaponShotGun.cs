/*
 * Fires a shotgun: any pending reload timer is cancelled, then one ray test runs per pellet. All
 * pellets share one spread value, and their hit lists are merged into the first test's packet.
 * That packet goes out as a single UDP message. The animation override picks the fire animation.
 */
using UnityEngine;
using System.Collections.Generic;
using Norvivan.Vt_;
public class WeaponShotGun : WeaponGun {

	protected override void DoFireReally() {
		// -1 marks that no reload timer is pending.
		if (m_iReloadTimer != -1)
		{
		    TimerManager.RemoveTimeOut(m_iReloadTimer);
		}
		m_iReloadTimer = -1;
		m_kPlayer.status.reload = false;
		base.DoFireReally();
	}

    protected override void DoWeaponFireLogic() {
		if(m_kEffectGunFire!=null){
			m_kEffectGunFire.Play();
		}
		if(m_kEffectGunFire2!=null){
			m_kEffectGunFire2.Play();
		}
        AttachAndPlayCartridgeEffect();

		//音效
		if (m_kWL.FireSound != null && m_kWL.FireSound.Length >= 2)
            m_kSP.BeginGunFireSound(new string[1] { m_kWL.FireSound[1] }, m_kWL.FireSoundProbability,
                m_kWL.FireSoundSpawn[0], m_kWL.FireSoundSpawn[1], AudioManager.FightSoundVolume);

		int pellets = m_kWL.Pellets;
		// Zero or negative Pellets counts as 1; with 8, the first test plus 7 loop passes give 8
		// rays.
		pellets = pellets <= 0 ? 1 : pellets;

		ReduceAmmoNum();

		int hitBulletCnt = protoBulletCnt;

        // Body part colliders are on only around the ray tests and are switched off again below.
        WorldManager.singleton.EnableRoleBodyPartCollider( true, true );
	
		bool testResult;
		bool hitAtLeastOnce;
        float spreadVector = m_kSpread.ApplySpread();
		tos_fight_fire sendPack = DoMainPlayerRayTest( spreadVector, hitBulletCnt, true, out hitAtLeastOnce );

		List<p_hit_info[]> hitList = new List<p_hit_info[]>();
		hitList.AddRange( sendPack.hitList );

		for( int i = 1; i < pellets; ++i )
		{
			// The third argument stays true until some pellet has hit.
			tos_fight_fire hitInfo = DoMainPlayerRayTest( spreadVector, hitBulletCnt, !hitAtLeastOnce, out testResult );
			
			if (!hitAtLeastOnce)
			{
				if (testResult)
					hitAtLeastOnce = true;
			
			}
			hitList.AddRange( hitInfo.hitList );
		}

        WorldManager.singleton.EnableRoleBodyPartCollider( false, true );

		if( null != m_fireCallBack )
		{
			m_fireCallBack();
			// Cleared after the call, so the callback runs once per assignment.
			m_fireCallBack = null;
		}

		sendPack.hitList = hitList.ToArray();
		sendPack.timeStamp = Time.timeSinceLevelLoad;

        WorldManager.SendUdp( sendPack );

        // Dispatched only when no pellet hit.
        if( hitAtLeastOnce  == false )
            GameDispatcher.Dispatch( "mainplayer_wrong_atk" );

		UpdateAmmoInfo();
		if (m_kWL.FireAni.Length >= 1 && null != m_kAni.GetClip(m_kWL.FireAni[0]))
			m_kAni.Play(m_kWL.FireAni[0]);
	}

	/// <summary>
	/// 鼠标点击发射，只有一个动作。
	/// </summary>
	protected override string GetMPWeaponFireAni(int fireType) {
		if (isBothHandSlot)
		{
			// Both-hand slots cycle through MPFireAni; with 3 entries, index 2 wraps to 0.
			m_iAniIndex = m_iAniIndex == m_kWL.MPFireAni.Length - 1 ? 0 : m_iAniIndex + 1;
			return m_kWL.MPFireAni[m_iAniIndex];
		}
		
		// Otherwise this is always the first entry, or "" when the list is empty.
		m_iAniIndex = -1;
		if (null != m_kWL && m_kWL.MPFireAni.Length  >= 1)
		{
			m_iAniIndex = 0;
		}

		if (m_iAniIndex != -1) 
		{
			return m_kWL.MPFireAni[m_iAniIndex];
		}
		else 
		{
			return "";
		}
	}

}
