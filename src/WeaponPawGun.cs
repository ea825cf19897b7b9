/*
 * Gun that fires from the player's hand slots. For local firing, TryToFire tests the weapon and on
 * success calls DoFireReally, which plays the body animation and reports the attack. It then runs
 * DoWeaponFireLogic, either at once or after the config FireDelay when skill fire is active.
 * DoWeaponFireLogic schedules one timer per burst bullet; each spends ammo, casts one spread ray
 * per pellet through DoMainPlayerRayTest and merges the hits into one message, sent over UDP for
 * the main player. Fire2 replays a received shot, and both of its branches end in a throttled ray
 * test for building-hit effects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WeaponPawGun : WeaponGun
{
    public override void LoadRes(Action<WeaponBase, bool> funLoaded, string emptyGOName = null)
    {
        base.LoadRes(funLoaded, "PawGun");
    }

    /// <summary>
    /// After the base setup, the muzzle-flash and cartridge points become the right and left hand
    /// slots; a missing slot is logged and leaves the field null.
    /// </summary>
    public override void SetGO(GameObject go)
    {
        base.SetGO(go);

        m_transFirePoint = m_kPlayer.rightHandSlot;
        if (m_transFirePoint == null)
        {
            Logger.Error("找不到枪口火花挂接点!");
        }

        m_transCartridge = m_kPlayer.leftHandSlot;
        if (m_transCartridge == null)
        {
            Logger.Error("找不到弹壳挂接点!");
        }
    }

    protected override void TryToFire()
    {
        base.TryToFire();

        string validResult = TestWeapon();
        // Any result other than success stops firing first; then success fires, no ammo plays the
        // empty sound, need-reload reloads, and other results do nothing more.
        if (validResult != WEAPON_TEST_SUCCESS)
        {
            StopFire();
        }

		switch (validResult)
		{
		case WEAPON_TEST_SUCCESS:
			{
				DoFireReally();
				break;
			}
		case WEAPON_TEST_NO_AMMO:
			{
				PlayFireEmptySound();
				break;
			}
		case WEAPON_TEST_NEED_RELOAD:
			{
				ReloadAmmo();
				break;
			}
		default:
			break;
		}
    }

    protected override void DoFireReally()
    {
        m_kPlayer.status.fire = true;
        // The aim is captured once here, and DoMainPlayerRayTest reads it later, so delayed burst
        // bullets use this aim unless a newer shot replaces it.
        m_aimRay = AutoAim.CurAimRay;

        PlayerAniBaseController aniController = m_kPlayer.playerAniController;
        string fireAni = GetMPWeaponFireAni((int)m_fireType);

        //停止当前武器动画
        StopWeaponAni();
        //播放动作
        if (m_fireType == FireType.FIRE_NORMAL)
        {
            aniController.Play(fireAni, 0, 0.0f); //强制开火则从头开始播放开火动画
        }
        else if (m_fireType == FireType.FIRE_CONTINUOUS)
        {
            // Continuous fire cross-fades only when the fire animation is not already playing, so
            // holding fire does not restart it each shot.
            if (!aniController.IsCurrentAni(fireAni, 0))
            {
                aniController.CrossFade(fireAni, FIRE_ANI_DEFAULT_LENGTH, -1);
            }
            aniController.SetBool("strafeFire", true);
            m_kPlayer.cameraShaker.apply = true;
        }

        if (isMainPlayer)
        {
            // Only the main player reports the attack, before any bullet logic runs.
            NetLayer.Send(new tos_fight_atk()
            {
                atkType = this.atkType,
                index = -1
            });
        }

        // With skill fire and a FireDelay, the bullets wait; the stored timer ID returns to -1
        // when the timer fires, and nothing fires if the player has switched weapon.
        if (m_skillState == SkillState.SkillFire && m_kWL.FireDelay > 0)
        {
            m_iFireSkillTimerId = TimerManager.SetTimeOut(m_kWL.FireDelay, () =>
            {
                m_iFireSkillTimerId = -1;
                if (m_kPlayer.curWeapon == this)
                {
                    DoWeaponFireLogic();
                }
            });
        }
        else
        {
            DoWeaponFireLogic();
        }

        // Empty clip with reserve ammo: reload after one fireRate interval, unless by then the
        // player is gone, dead or holding another weapon.
        if (ammoNumInClip == 0 && hasAmmo)
        {
            TimerManager.SetTimeOut(fireRate, () =>
            {
                if (m_kPlayer == null || !m_kPlayer.serverData.alive || this != m_kPlayer.curWeapon)
                {
                    return;
                }

                ReloadAmmo();
            });
        }
    }

    protected virtual void DoWeaponFireLogic()
    {
        // Each trigger fires one bullet, or in burst mode up to 3, limited by the ammo left in the
        // clip in use.
        int bulletNum = 1;
        float burstInterval = 0;
        if (m_kWL.FireMode == FireMode.FIREMODE_BURST)//连发时可以用子弹数量来控制射击子弹数量
        {
            int ammo = (int)(isSubWeapon ? m_kLWD.subAmmoNum : m_kLWD.curClipAmmoNum);//连发时不会出现减到负数的情况，此处负数判断忽略
            // e.g. 5 rounds gives 3 bullets, 2 rounds gives 2.
            bulletNum = ammo >= 3 ? 3 : ammo;

            if (m_kWL.BurstRate <= 0)//过滤射速为0的情况
            {
                Logger.Warning("BurstRate <= 0 " + m_kWL.ID);
            }
            else
            {
                // e.g. BurstRate 600 gives 0.1 s, so three bullets fire at 0, 0.1 and 0.2; a
                // non-positive rate fires them all at 0.
                burstInterval = (float)60 / m_kWL.BurstRate;
            }
        }

        //发子弹音效，需要限制数量（暂时缩减减少，不用limit机制了）
        if (m_kWL.FireSound != null && m_kWL.FireSound.Length >= 2)
            m_kSP.BeginGunFireSound(new string[] { m_kWL.FireSound[1] }, m_kWL.FireSoundProbability, m_kWL.FireSoundSpawn[0], m_kWL.FireSoundSpawn[1], AudioManager.FightSoundVolume);

        //播指定的武器Ani
        string weaponAni = "";
        // One entry serves every fire type; two entries pick by normal or continuous fire; any
        // other length leaves the name empty.
        if (m_kWL.FireAni != null)
        {
            if (m_kWL.FireAni.Length == 1)
            {
                weaponAni = m_kWL.FireAni[0];
            }
            else if (m_kWL.FireAni.Length == 2)
            {
                weaponAni = m_fireType == FireType.FIRE_NORMAL ? m_kWL.FireAni[0] : m_kWL.FireAni[1];
            }
        }

        // The weapon animation plays only if the clip exists on this weapon's animation component.
        if (m_kAni.GetClip(weaponAni) != null)
        {
            m_kAni.Stop();
            m_kAni.Play(weaponAni);
        }

        // Body-part colliders are on while this method runs, and each shot turns them on again
        // while its rays are cast, so shots delayed by the timer can still hit body parts.
        WorldManager.singleton.EnableRoleBodyPartCollider(true);
        for (int i = 0; i < bulletNum; ++i)
        {
            float burstTick = i * burstInterval;
            // The index i is the timer argument. Each timer rechecks that the player is alive and
            // still holds this weapon, so switching mid-burst drops the remaining bullets.
            TimerManager.SetTimeOut(burstTick, delegate (object arg)
            {
                if (!m_kPlayer.serverData.alive || this != m_kPlayer.curWeapon)
                {
                    return;
                }

                //播放枪口特效
                if (GameSetting.enableGunFire)
                {
                    if (m_kEffectGunFire != null)
                    {
                        m_kEffectGunFire.Play();
                    }

                    if (m_kEffectGunFire2 != null)
                    {
                        m_kEffectGunFire2.Play();
                    }

                    AttachAndPlayCartridgeEffect();
                }

                // Ammo is spent once per bullet, not once per pellet.
                ReduceAmmoNum();

                // Pellet counts below 1 count as 1; e.g. Pellets 8 casts 8 rays for this bullet.
                int pellets = m_kWL.Pellets <= 0 ? 1 : m_kWL.Pellets;
                int bulletCnt = protoBulletCnt;
                bool isHitEnemy = false;

                WorldManager.singleton.EnableRoleBodyPartCollider(true);
                // Without a spread object no ray is cast and no message is sent, and isHitEnemy
                // stays false.
                if (m_kSpread != null)
                {
                    tos_fight_fire fireMsg = DoMainPlayerRayTest(m_kSpread.ApplySpread(), bulletCnt, true, out isHitEnemy);
                    List<p_hit_info[]> lstPelletHits = new List<p_hit_info[]>(fireMsg.hitList);

                    for (int j = 1; j < pellets; j++)
                    {
                        bool pelletHitEnemy;
                        // Later pellets play hit effects only while no enemy has been hit yet;
                        // each pellet adds its own inner hit array to the message.
                        tos_fight_fire pelletMsg = DoMainPlayerRayTest(m_kSpread.ApplySpread(), bulletCnt, !isHitEnemy, out pelletHitEnemy);
                        lstPelletHits.AddRange(pelletMsg.hitList);
                        if (!isHitEnemy && pelletHitEnemy)
                        {
                            isHitEnemy = true;
                        }
                    }

                    fireMsg.hitList = lstPelletHits.ToArray();
                    fireMsg.timeStamp = Time.timeSinceLevelLoad;
                    if (isMainPlayer)
                    {
                        WorldManager.SendUdp(fireMsg);
                    }
                }
                WorldManager.singleton.EnableRoleBodyPartCollider(false);

                // Dispatched for every bullet whose pellets hit no enemy.
                if (!isHitEnemy)
                {
                    GameDispatcher.Dispatch("mainplayer_wrong_atk");
                }

                UpdateAmmoInfo();
            }, i);
        }
        WorldManager.singleton.EnableRoleBodyPartCollider(false);

        // The callback runs once, after FireAfterDelay if positive or at once; the delay counts
        // from scheduling, not from the last burst bullet.
        if (m_fireCallBack != null)
        {
            Action tmpFunc = delegate ()
            {
                m_fireCallBack();
                m_fireCallBack = null;
                m_iFireSkillTimerId = -1;
            };
            float fireAfterDelay = m_kWL.FireAfterDelay;
            if (fireAfterDelay > 0)
            {
                m_iFireSkillTimerId = TimerManager.SetTimeOut(fireAfterDelay, tmpFunc);
            }
            else
            {
                tmpFunc();
            }
        }
    }

    internal virtual tos_fight_fire DoMainPlayerRayTest(float spread, int bulletCnt, bool isPlayHit, out bool isHitEnemy)
    {
        isHitEnemy = false;
        // Only buildings, enemy players and DMM players can be hit.
        int layer = GameSetting.LAYER_MASK_BUILDING | GameSetting.LAYER_MASK_OTHER_PLAYER_ENEMY | GameSetting.LAYER_MASK_DMM_PLAYER;
        if (isZoomOrOut)
        {
            // When zoomed, the spread is scaled by the server's sight factor for this attack type.
            spread *= m_kPlayer.serverData.SpreadSightsFactor(atkType);
        }
        Ray aimRay = m_aimRay;
        // e.g. spread 2 with StandSpreadMinFactor 0.5 gives a random factor from 1 to 2, which
        // SpreadYawFactor then scales into a yaw angle.
        float factor = UnityEngine.Random.Range(spread * m_kWL.StandSpreadMinFactor, spread);
        float yawFactor = factor * m_kWL.SpreadYawFactor;
        Vector3 dir = Quaternion.AngleAxis(yawFactor, Vector3.up) * Vector3.forward;
        // The yaw offset is spun about forward by a random whole angle from 0 to 359, then its
        // vertical part is scaled by the pitch-to-yaw ratio; a zero yaw keeps the ray level.
        dir = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.forward) * dir;
        if (yawFactor == 0)
        {
            dir.y = 0;
        }
        else
        {
            dir.y = dir.y * (m_kWL.SpreadPitchFactor / m_kWL.SpreadYawFactor);
        }
        // The offset is applied in the aim ray's frame, so the cone is centred on the aim
        // direction.
        aimRay.direction = Quaternion.LookRotation(m_aimRay.direction) * dir;

        RaycastHit[] hits = Physics.RaycastAll(aimRay, 1000, layer);
        List<RaycastHit> lstHits = new List<RaycastHit>(hits);
        // RaycastAll gives hits in no set order, so they are sorted nearest first.
        lstHits.Sort(delegate (RaycastHit kRH1, RaycastHit kRH2) { return (kRH1.distance - kRH2.distance) >= 0f ? 1 : -1; });

        List<p_hit_info> lstHitInfos = new List<p_hit_info>();

        bool first = true;
        int hitCnt = lstHits.Count;
        // Only the nearest 3 hits count for shotguns and the nearest 10 for other guns; skipped
        // hits still count toward the cap.
        if (isShotGun)
        {
            hitCnt = hitCnt > 3 ? 3 : hitCnt;
        }
        else
        {
            hitCnt = hitCnt > 10 ? 10 : hitCnt;
        }

        RaycastHit hit;
        List<BasePlayer> lstEnemy = new List<BasePlayer>();
        bool hasPlayWallSound = false;
        for (int i = 0; i < hitCnt; ++i)
        {
            hit = lstHits[i];

            GameObject go = hit.collider.gameObject;
            Transform transform = go.transform;

            //建筑物击中时特效
            if (i == 0)
            {
                // Only the nearest hit can play the building effect, and only when its material
                // type is non-zero.
                if (!hasPlayWallSound && LayerUtil.IsBuildLayer(go.layer))
                {
                    int matEffectType = SceneManager.GetMaterialType(go);
                    if (matEffectType != 0)
                    {
                        hasPlayWallSound = true;
                        PlayHitBuildingEffect(hit.point, hit.normal, matEffectType, "mat_effect_gun");
                    }
                }
            }

            p_hit_info info = null;
            if (LayerUtil.IsBuildLayer(go.layer))  //击中建筑
            {
                // Buildings with material type 0 add no hit info.
                int matEffectType = SceneManager.GetMaterialType(go);
                if (matEffectType != 0)
                {
                    info = new p_hit_info()
                    {
                        matType = matEffectType,
                    };
                }
            }
            else if (LayerUtil.IsEnemyPlayerLayer(go.layer))  //击中玩家
            {
                GameObject rootGO = null;
                Transform root = transform.root;
                if (root != null)
                {
                    rootGO = root.gameObject;
                }
                else
                {
                    rootGO = go;
                }

                // The player is found through the hash of the hit collider's root object. It is
                // skipped if missing, already hit by this ray, not attackable or flagged by
                // CheatCollider, so each player counts once per ray.
                BasePlayer player = WorldManager.singleton.GetPlayerWithGOHash(rootGO.GetHashCode());
                if (player == null || lstEnemy.Contains(player) || (!WeaponBase.CanAttack(player)) || AntiCheatManager.CheatCollider(player, hit.collider, hit.point))
                {
                    continue;
                }
                lstEnemy.Add(player);

                info = new p_hit_info()
                {
                    matType = SceneManager.GetMaterialType(go),
                    bodyPart = BasePlayer.GetBodyPartID(go.name),
                    actorId = player.serverData.id,
                    pos = player.beShotPos,
                };

                // The hit-player effect plays only when that player is the nearest hit and
                // isPlayHit is set; the hit sound plays for each accepted player.
                if (i == 0 && isPlayHit)
                {
                    if (first)
                    {
                        PlayHitPlayerEffect(player, hit.point, hit.normal, info.bodyPart, "mat_effect_gun");
                        first = false;
                    }
                }
                PlayerHitSound(m_kPlayer.position, info.bodyPart, "mat_effect_gun");

                isHitEnemy = true;
            }

            if (info != null)
            {
                lstHitInfos.Add(info);
            }
        }

        // hitPos lies 20 units from the camera along the ray, hitList holds one inner array, and
        // camera angles are multiplied by 50 and cast to short.
        return new tos_fight_fire()
        {
            hitPos = SceneCamera.singleton.position + aimRay.direction * 20,
            hitList = new p_hit_info[][] { lstHitInfos.ToArray() },
            bulletCount = bulletCount,
            weaponVer = m_kPlayer.serverData.weaponVer,
            isZoom = isZoomOrOut,
            relyBulletCount = relyBulletCount,
            atkType = WeaponAtkTypeUtil.GetWeaponAtkType(isSubWeapon ? m_kPlayer.curWeapon.weaponConfigLine.SubType : m_kWL.SubType, MainPlayer.singleton.useAdvAmmo, isSubWeapon),
            firePos = m_kPlayer.position,
            cameraRot = new short[] { (short)(50f * SceneCamera.singleton.localEulerAngles.x), (short)(50f * SceneCamera.singleton.localEulerAngles.y) },
        };
    }

    internal override void Fire2(toc_fight_fire arg)
    {
        if(gameObject == null || !m_kPlayer.alive)
        {
            return;
        }
        if(m_kPlayer is OtherPlayer)
        {
            // The low bit of notPlayAni suppresses animation, flash and sound; the animation index
            // is (notPlayAni >> 1) & 6, e.g. 4 gives index 2, falling back to 0 past the end of
            // OPFireAni.
            bool noAni = (arg.notPlayAni & 1) == 1;
            int type = ((arg.notPlayAni >> 1) & 6);

            if (!noAni)
            {
                // The walk-waggle layer is turned off while moving, before the fire animation
                // plays.
                if (m_bIsWalkWaggle && m_kPlayer.playerAniController.animator != null && m_kPlayer.playerAniController.animator.GetBool("move"))
                {
                    m_kPlayer.playerAniController.EnableWalkWaggleLayer(false);
                }

                type = type < m_kWL.OPFireAni.Length ? type : 0;
                m_kPlayer.playerAniController.Play(m_kWL.OPFireAni[type]);
                if (GameSetting.enableGunFire && m_kPlayer.isRendererVisible)
                {
                    if (!isBothHandSlot || type % 2 == 0)
                    {
                        if(m_kEffectGunFire != null)
                            m_kEffectGunFire.Play();
                    }
                    else
                    {
                        if(m_kEffectGunFire2 != null)
                            m_kEffectGunFire2.Play();
                    }
                }
                if(m_kWL.FireSound != null && m_kWL.FireSound.Length >= 2 && GameSetting.enableSound)
                    m_kSP.PlayOneShot(m_kWL.FireSound[1], AudioManager.FightSoundVolume);
            }

            // The tracer is drawn to hitPos even when the animation is suppressed.
            PlayOPFireLineEffect(arg.hitPos);
        }
        else
        {
            // Local player: no ammo is spent and no hit message is built here, only animation,
            // sound and effects.
            m_kPlayer.status.fire = true;
            m_kPlayer.status.reload = false;
            m_aimRay = AutoAim.CurAimRay;

            PlayerAniBaseController aniController = m_kPlayer.playerAniController;
            int fireType = 2;
            string fireAni = GetMPWeaponFireAni(fireType);

            //停止当前武器动画
            StopWeaponAni();
            aniController.Play(fireAni, 0, 0.0f); //强制开火则从头开始播放开火动画


            //发子弹音效，需要限制数量
            if (m_kWL.FireSound != null && m_kWL.FireSound.Length >= 2)
                m_kSP.BeginGunFireSound(new string[] { m_kWL.FireSound[1] }, m_kWL.FireSoundProbability, m_kWL.FireSoundSpawn[0], m_kWL.FireSoundSpawn[1], AudioManager.FightSoundVolume);

            //播指定的武器Ani
            string weaponAni = "";
            if (m_kWL.FireAni != null)
            {
                if (m_kWL.FireAni.Length == 1)
                {
                    weaponAni = m_kWL.FireAni[0];
                }
                else if (m_kWL.FireAni.Length == 2)
                {
                    weaponAni = m_fireType == FireType.FIRE_NORMAL ? m_kWL.FireAni[0] : m_kWL.FireAni[1];
                }
            }
            if (m_kAni.GetClip(weaponAni) != null)
            {
                m_kAni.Stop();
                m_kAni.Play(weaponAni);
            }

            float burstInterval = 0;
            if (m_kWL.FireMode == FireMode.FIREMODE_BURST)//连发时可以用子弹数量来控制射击子弹数量
            {
                if (m_kWL.BurstRate <= 0)//过滤射速为0的情况
                {
                    Logger.Warning("BurstRate <= 0 " + m_kWL.ID);
                    burstInterval = 0;
                }
                else
                {
                    burstInterval = (float)60 / m_kWL.BurstRate;
                }
            }

            //--------------------开火特效---------------------------
            float effTime = burstInterval;
            // Effects wait one burst interval (0 outside burst mode) and are skipped if the player
            // has died or switched weapon.
            TimerManager.SetTimeOut(effTime, () =>
            {
                if (!m_kPlayer.serverData.alive || this != m_kPlayer.curWeapon)
                {
                    return;
                }

                if (GameSetting.enableGunFire)
                {
                    if (m_kEffectGunFire != null)
                    {
                        m_kEffectGunFire.Play();
                    }

                    if (m_kEffectGunFire2 != null)
                    {
                        m_kEffectGunFire2.Play();
                    }

                    AttachAndPlayCartridgeEffect();
                }
            });
        }

        // Both branches cast from firePoint toward hitPos, only for building-hit effects.
        DoOtherPlayerRayTest(firePoint, Vector3.Normalize(arg.hitPos - firePoint), "mat_effect_gun");
    }

    protected override void DoOtherPlayerRayTest(Vector3 rayPos, Vector3 rayDir, string matEffectType)
    {
        // Throttled: a ray is cast on every call in watch view, otherwise only when the counter
        // reaches OPHitBuildingInterval, e.g. every third call for 3.
        m_hitBuildingTick++;
        if (isFPWatchPlayer || m_hitBuildingTick >= GlobalConfig.gameSetting.OPHitBuildingInterval)
        {
            m_hitBuildingTick = 0;
            //ray test
            RaycastHit hit;
            if (Physics.Raycast(rayPos, rayDir, out hit, 1000, GameSetting.LAYER_MASK_BUILDING))
            {
                // The effect plays in watch view, in battle view mode, or while a main player
                // exists and is dead or within HitBuildingEffectDis of the hit; the distance is
                // compared squared.
                if (isFPWatchPlayer || WorldManager.singleton.isViewBattleModel || (MainPlayer.singleton != null && (!MainPlayer.singleton.isAlive || (hit.point - MainPlayer.singleton.position).sqrMagnitude <= Mathf.Pow(GlobalConfig.gameSetting.HitBuildingEffectDis, 2))))
                {
                    int matEffectType2 = SceneManager.GetMaterialType(hit.collider.gameObject);
                    PlayHitBuildingEffect(hit.point, hit.normal, matEffectType2, matEffectType, 0, rayDir, rayPos, false);
                }
            }
        }
    }
}
