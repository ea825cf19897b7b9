/*
 * Implements a melee weapon: a key press or a server attack notice plays an attack animation,
 * sounds and slash effects, and then schedules a delayed ray sweep to find what the blade struck.
 * Input goes from OnFireKeyDown and OnFireKeyUp, or from Update calling OnFireUpdate while cdr is
 * set, into TryToFire and then DoFireReally. DoFireReally picks an animation index, which the same
 * attack reuses for sounds and mount effects and passes to DoRayTest through a timer. DoRayTest
 * collects the player roots that were hit, and DoDamage filters them by a per-player cooldown and
 * reports them in one network message. SetGO must run before any attack, because it supplies the
 * attack point and the animation component that the effects and clips use.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class WeaponKnife : WeaponBase
{
    /// <summary>
    /// Sideways spacing between neighbouring rays in the DoRayTest sweep, in the same units as
    /// DamageRange[0].
    /// </summary>
    private const float RAY_INTERVAL = 0.1f;

    /// <summary>
    /// Plays the weapon model's own clips; it is created in the constructor so SetGO and
    /// LoadWeaponAni can use it at once.
    /// </summary>
    protected FPSAnimation m_kAni;
    /// <summary>
    /// Id of the pending DoRayTest timer, or -1 when none is pending; WeaponSwitchOff uses it to
    /// cancel the timer.
    /// </summary>
    protected int m_iDamageTimer = 0;
    /// <summary>
    /// Entry of the fire animation arrays that the current attack uses; it stays -1 until the first
    /// attack picks one.
    /// </summary>
    private int m_iAniIndex = -1;
    /// <summary>
    /// Counts attacks since the last slash effect, so PlayAtkLineEffect shows one only every
    /// BulletEffectFrequency attacks.
    /// </summary>
    protected int m_iAtkLineTick = 0;
    /// <summary>
    /// The Slot_Fire child found in SetGO; slash effects start from it and take their roll
    /// correction from its up axis.
    /// </summary>
    protected Transform m_transAtkPoint = null;
    /// <summary>
    /// Maps a player id to the level time when this knife last counted a hit on that player, so
    /// DoDamage ignores repeat hits within DamageDuration.
    /// </summary>
    protected Dictionary<int, float> m_dicDamagePlayerInfo = new Dictionary<int, float>();

    public WeaponKnife()
    {
        m_kAni = new FPSAnimation();
    }

    public override void Reset()
    {
        base.Reset();

        // Clearing cdr stops Update from driving OnFireUpdate until the fire key goes down again.
        this.cdr = false;
        m_iDamageTimer = -1;
        m_iAtkLineTick = 0;
    }

    public override void Update()
    {
        base.Update();

        // cdr is set on key down and cleared on key up, so in fire mode 3 held attacks repeat only
        // while the key is held.
        if(this.cdr)
        {
            OnFireUpdate();
        }
    }

    public override void Release()
    {
        base.Release();

        if (m_kAni != null)
        {
            m_kAni.Release();
        }
        // Forgetting the hit times lets a reused knife damage every player again straight away.
        m_dicDamagePlayerInfo.Clear();
        
        m_iAtkLineTick = 0;
        m_transAtkPoint = null;

        m_iAniIndex = -1;
    }

    public override void SetGO(GameObject go)
    {
        base.SetGO(go);
        // The slash effects and the mount-effect angle read this transform, so attacks rely on the
        // model having a Slot_Fire child.
        m_transAtkPoint = GameObjectHelper.FindChildByTraverse(go.transform, "Slot_Fire");
        Animation ani = GameObjectHelper.GetComponent<Animation>(go);
        // Turned off so the model stays idle until m_kAni plays a clip on demand.
        ani.playAutomatically = false;
        m_kAni.SetAnimation(ani);

        // Clips load asynchronously; the GetClip checks in DoFireReally and WeaponSwitched keep
        // them from playing a clip that has not been added yet.
        LoadWeaponAni();
        InitCrossHair();
    }
    public override string TestWeapon()
    {
        return WEAPON_TEST_SUCCESS;
    }

    protected override void TryToFire()
    {
        base.TryToFire();

        // A fire interval below half a second is logged, and the attack is dropped before any
        // animation, sound or ray sweep.
        if (fireRate < 0.5)
        {
            Logger.Error(5 + " " + fireRate.ToString() + "," + atkType + "," + isSubWeapon + ","+m_kWL.ID);
            return;
        }

        
        DoFireReally();
    }

    protected override void DoFireReally()
    {
        m_kPlayer.status.fire = true;

        // Only the local player picks the index here; for a watched player, Atk has already set
        // m_iAniIndex from the server's firePose.
        if (isMainPlayer)
        {
            if (!m_bIsFireBefore)
            {
                m_iAniIndex = 0;
            }
            else
            {
                // Cycles through MPFireAni: with two entries, successive attacks use 0, 1, 0, 1.
                // After more than two idle seconds the cycle restarts at 0, because OnFireKeyDown
                // clears m_bIsFireBefore.
                m_iAniIndex = (m_iAniIndex == m_kWL.MPFireAni.Length - 1 ? 0 : m_iAniIndex + 1);
            }
        }

        m_kPlayer.playerAniController.Play(m_kWL.MPFireAni[m_iAniIndex]);

        if (m_kWL.FireSound != null && m_kWL.FireSound.Length >=2)
        {
            // FireSound is indexed one past the animation index, so animation 0 plays FireSound[1]
            // and animation 1 plays FireSound[2].
            m_kSP.PlayOneShot(m_kWL.FireSound[m_iAniIndex+1], AudioManager.FightSoundVolume);
        }

        string strFireAni = "";

        // With one FireAni entry, every attack uses it; with two, the entry follows the animation
        // index; any other length leaves the name empty.
        if(m_kWL.FireAni != null && m_kWL.FireAni.Length != 0)
        {
            if(1 == m_kWL.FireAni.Length)
            {
                strFireAni = m_kWL.FireAni[0];
            }
            else if(2 == m_kWL.FireAni.Length)
            {
                strFireAni = m_kWL.FireAni[m_iAniIndex];
            }
        }

        // Stopping first lets a quick follow-up attack restart the model animation from its
        // beginning.
        StopWeaponAni();

        if (null != m_kAni.GetClip(strFireAni))
        {
            m_kAni.Play(strFireAni);
        }

        PlayAtkLineEffect();
        PlayMPFireMountEffect();

        // Damage is judged DamageDelay after the swing starts; the animation index is passed along
        // so DoRayTest can pick the matching building-hit rotation.
        m_iDamageTimer = TimerManager.SetTimeOut(m_kWL.DamageDelay, DoRayTest,m_iAniIndex,false);

        if (isMainPlayer)
        {
            //notify to otherplayer
            tos_fight_atk toc = new tos_fight_atk();
            // firePose tells other clients which pose to play; Atk reads it back on their side.
            toc.firePose = m_iAniIndex;
            toc.atkType = atkType;
            toc.index = -1;
            NetLayer.Send(toc);
        }
    }

    /// <summary>
    /// another player atk notify by server
    /// </summary>
    /// <param name="arg"></param>
    internal override void Atk(toc_fight_atk arg)
    {
        // Ignores notices for a player that has no model or is dead.
        if(null == gameObject || false == m_kPlayer.alive)
        {
            return;
        }

        m_iAniIndex = arg.firePose;

        if(m_kPlayer is OtherPlayer)
        {
            // A moving remote player has its walk-waggle layer disabled before the attack
            // animation plays.
            if(m_bIsWalkWaggle && m_kPlayer.playerAniController.animator &&
                m_kPlayer.playerAniController.animator.GetBool("move"))
            {
                m_kPlayer.playerAniController.EnableWalkWaggleLayer(false);
            }

            // Falls back to the first OPFireAni entry when the received pose is past the end of
            // the array; for example, pose 1 with a single entry plays entry 0.
            m_kPlayer.playerAniController.Play(m_kWL.OPFireAni[m_iAniIndex < m_kWL.OPFireAni.Length ? m_iAniIndex : 0]);

            PlayOPFireMountEffect(m_iAniIndex);
            PlayAtkLineEffect();
        }
        else
        {
            // A player watched in first person replays the attack through TryToFire, so the
            // watcher gets the first-person animation, effects and ray sweep.
            if(true == m_kPlayer.isFPWatchPlayer)
            {
                TryToFire();
            }
        }
    }
    protected void PlayAtkLineEffect()
    {
        if (!GameSetting.enableGunFire)
        {
            return;
        }

        // Example: with BulletEffectFrequency 3, effects appear on the 3rd, 6th and 9th attacks; a
        // frequency of 0 or 1 shows one on every attack.
        m_iAtkLineTick++;

        if (m_iAtkLineTick >= m_kWL.BulletEffectFrequency)
        {
            m_iAtkLineTick = 0;

            // First-person view uses BulletEffect and third-person view uses BulletEffect2.
            string strBulletEffect = isFPV ? m_kWL.BulletEffect : m_kWL.BulletEffect2;
            
            if(false == string.IsNullOrEmpty(strBulletEffect))
            {
                //bullet effect dir and pos
                Vector3 vec3Dir = Vector3.zero;
                Vector3 vec3Pos = m_kPlayer.transform.position;
                float fDis = 0f;

                // An isAttachPlayer value of 0 launches a moving effect in world space, and 1
                // parents a timed effect to the camera or player; any other value shows nothing.
                if (m_kWL.isAttachPlayer == 0)
                {
                    if (isFPV)
                    {
                        fDis = m_kWL.BulletEffectSpeed * m_kWL.BulletEffectTime1;
                        int iScreenHeight = Screen.height;
                        int iScreenWidth = Screen.width;
                        // Aims at the world point at the screen centre, at the depth the effect
                        // would travel in BulletEffectTime1, so the slash heads from the attack
                        // point toward the crosshair; the distance is then measured again from
                        // that point.
                        Vector3 vec3Target = SceneCamera.singleton.ScreenToWorldPoint(new Vector3(iScreenWidth / 2, iScreenHeight / 2, fDis));

                        vec3Dir = vec3Target - m_transAtkPoint.position;
                        fDis = Vector3.Distance(m_transAtkPoint.position, vec3Target);
                    }
                    else
                    {
                        // Third-person effects fly straight along the player's facing for speed
                        // times BulletEffectTime2.
                        vec3Dir = m_kPlayer.transform.forward;
                        fDis = m_kWL.BulletEffectSpeed2 * m_kWL.BulletEffectTime2;
                    }
                    vec3Pos = m_transAtkPoint.position;
                    PlayAtkLineEffect(vec3Dir, vec3Pos, fDis, strBulletEffect);
                }
                else if (m_kWL.isAttachPlayer == 1)
                {
                    PlayAtkLineEffect(strBulletEffect);
                }
            }           
        }
    }

    protected void PlayAtkLineEffect(Vector3 vec3Dir, Vector3 vec3StartPos, float fDis, string strBulletEffect)
    {
        EffectManager.singleton.GetEffect<EffectMove>(strBulletEffect,
            (EffectMove kEffect) =>
            {
                // Effect loading can finish after the weapon is released; in that case the effect
                // is handed back instead of being attached.
                if (m_released)
                {
                    kEffect.Release();
                    return;
                }
                //如果子弹的旋转角和其父节点有偏差，则角度修正
                float fAngle = VectorHelper.Angle360(m_transAtkPoint.up, kEffect.transform.up);
                kEffect.Attach(vec3StartPos, vec3Dir,Space.World, null,0f,fAngle);
                kEffect.distance = fDis;
                kEffect.speed = isFPV ? m_kWL.BulletEffectSpeed : m_kWL.BulletEffectSpeed2;
                // The lifetime covers the flight plus 0.1 s: a distance of 10 at speed 20 gives
                // 0.6 s, and a speed of 0 or less gives a fixed 10 s.
                kEffect.timeOut = kEffect.speed > 0f ? fDis / kEffect.speed + 0.1f : 10f;
                kEffect.Play();
            });
    }

    protected void PlayAtkLineEffect(string strBulletEffect)
    {
        EffectManager.singleton.GetEffect<EffectTimeout>(strBulletEffect,
            (EffectTimeout kEffect) =>
            {
                if (m_released)
                {
                    kEffect.Release();
                    return;
                }
                // The parent is the camera in first person and the player otherwise, so the effect
                // follows that transform.
                Transform transParent = isFPV ? SceneCamera.singleton.camera.transform : m_kPlayer.transform;
                //如果子弹的旋转角和其父节点有偏差，则角度修正
                float fAngle = VectorHelper.Angle360(m_transAtkPoint.up, kEffect.transform.up);
                kEffect.Attach(m_transAtkPoint.position, transParent.forward, Space.World, transParent, 0f, fAngle);
                kEffect.Play();
            });
    }

    public override void StopFire()
    {
        base.StopFire();
    }

    private void DoRayTest(object arg)
    {
        // Marks the timer as fired, so WeaponSwitchOff does not try to remove it.
        m_iDamageTimer = -1;
        if (null == m_kPlayer)
        {
            return;
        }
        // The sweep is skipped if the owner died, or if this knife stopped being the active main
        // or sub weapon during the delay.
        if (false == m_kPlayer.alive || ((!isSubWeapon && m_kPlayer.weaponMgr.curWeapon != this) || (isSubWeapon && m_kPlayer.weaponMgr.subWeapon != this)))
        {
            return;
        }


        // DamageRange must hold exactly a sweep width and a ray length.
        if (m_kWL.DamageRange.Length != 2)
        {
            Logger.Error("ConfigWeapon.damageRange.Legnth != 2, " + m_kWL.ID);
            return;
        }

      

        float fWidth = m_kWL.DamageRange[0];
        float fLenth = m_kWL.DamageRange[1];

        /////////////////////////////////////
        //射线原点
        Vector3 vec3Pos = SceneCamera.singleton.position;
        //射线方向
        Vector3 vec3Rayforward = SceneCamera.singleton.forward;
        Vector3 vec3Right = SceneCamera.singleton.right;
        // Rays start from the camera shifted left by half the width and are spread to the right,
        // so the sweep is centred on the view.
        Vector3 vec3FirstRayPos = vec3Pos - vec3Right * fWidth * 0.5f;
        Ray kRay;
        kRay = new Ray();
        float fV = 0;
        Dictionary<int, RaycastHit> dictRaycastHit = new Dictionary<int, RaycastHit>();
        int iHitCount = 0;

        //射线碰撞到的点
        RaycastHit kRaycastHit;

        int iLayerMask = GameSetting.LAYER_MASK_OTHER_PLAYER_ENEMY | GameSetting.LAYER_MASK_BUILDING | GameSetting.LAYER_MASK_DMM_PLAYER | GameSetting.LAYER_MASK_OTHER_PLAYER_FRIEND;

        if (isMainPlayer)
        {
            // Body-part colliders are switched on only for the sweep and switched off again after
            // it.
            WorldManager.singleton.EnableRoleBodyPartCollider(true, true);
        }

        // Example with a width of 0.35: rays are cast at offsets 0, 0.1, 0.2 and 0.3; the offset
        // is then clamped to 0.35, and the next pass breaks before casting. A width of 0 casts no
        // ray at all.
        while (true)
        {
            kRay.origin = vec3FirstRayPos + vec3Right * fV;
            kRay.direction = vec3Rayforward;

            if (fV == fWidth)
            {
                break;
            }
            else
            {
                // Clamping makes fV land exactly on fWidth, which is the condition that ends the
                // loop.
                fV += RAY_INTERVAL;
                fV = (fV > fWidth ? fWidth : fV);
            }

            //检查射线是否有相交
            if (Physics.Raycast(kRay, out kRaycastHit, fLenth, iLayerMask))
            {
                if(true == LayerUtil.IsBuildLayer(kRaycastHit.collider.gameObject.layer))
                {
                    // A wall hit ends the whole sweep, so rays further to the right are not cast.
                    break;
                }
                else
                {
                    if(LayerUtil.IsFriendPlayerLayer(kRaycastHit.collider.gameObject.layer))
                    {
                        //对于友军：大头模式或dota模式开启时，可攻击
                        if (!WorldManager.singleton.isBigHeadModeOpen && !WorldManager.singleton.isDotaModeOpen)
                        {
                            // A friendly player is passed over unless big-head or dota mode is
                            // open, and the sweep moves on to the next ray.
                            continue;
                        }
                        
                    }

                    Transform transRoot = kRaycastHit.transform.root;
                    // Keyed by root instance id, so several rays striking parts of one character
                    // count only once.
                    if (!dictRaycastHit.ContainsKey(transRoot.GetInstanceID()))
                    {
                        dictRaycastHit.Add(transRoot.GetInstanceID(), kRaycastHit);

                        int iMaxHitCount = m_kPlayer.serverData.MaxHitCount(this.atkType);

                        // A MaxHitCount of 0 means no cap; otherwise the sweep stops once that
                        // many distinct targets are found, so a cap of 1 stops at the first
                        // target.
                        if( (++iHitCount) >= iMaxHitCount && iMaxHitCount != 0)
                        {
                            break;
                        }
                    }
                }

                
            }
        }

        // When no target was hit, one centre ray checks for a wall so the knife impact effect can
        // be shown there.
        if(iHitCount <= 0)
        {
            kRay.origin = vec3Pos;
            kRay.direction = vec3Rayforward;
            if (Physics.Raycast(kRay, out kRaycastHit, fLenth, GameSetting.LAYER_MASK_BUILDING))
            {
                //播放打建筑时候的效果
                int iMaterialType = SceneManager.GetMaterialType(kRaycastHit.collider.gameObject);
                // arg is the animation index passed by the timer from DoFireReally; it picks the
                // HitEffectRot roll, which defaults to 0 when the array is too short.
                int i = (int)arg;
                float fRotZ = 0;
                if(m_kWL.HitEffectRot.Length >= (i+1))
                {
                    fRotZ = m_kWL.HitEffectRot[i];
                }
                PlayHitBuildingEffect(kRaycastHit.point, kRaycastHit.normal, iMaterialType, "mat_effect_knife", fRotZ);
                if (this.isMainPlayer)
                {
                    GameDispatcher.Dispatch("mainplayer_wrong_atk");
                }
            }           
        }
        else
        {
            // Only the main player reports damage to the server.
            if (this.isMainPlayer)
            {
                DoDamage(dictRaycastHit);
            }              
        }

        if(isMainPlayer)
        {
            WorldManager.singleton.EnableRoleBodyPartCollider(false, true);
        }
        // The fire callback runs once per sweep and is then cleared.
        if (null != m_fireCallBack)
        {
            m_fireCallBack();
            m_fireCallBack = null;
        }

    }

    protected void DoDamage(Dictionary<int, RaycastHit> dictRH)
    {
        // Level time is used so it compares with the values stored in m_dicDamagePlayerInfo.
        float timeNow = Time.timeSinceLevelLoad;
        List<p_hit_info> lisHitInfo = new List<p_hit_info>();

        List<int> lisHitedId = new List<int>();
        Vector3 vec3HitPoint = Vector3.zero;
        foreach (RaycastHit kRaycastHit in dictRH.Values)
        {
            vec3HitPoint = kRaycastHit.point;
            GameObject kHitRoot = null;

            Transform kCollider = kRaycastHit.collider.transform;
            Transform transRoot = kCollider.root;
            if (null != transRoot)
            {
                kHitRoot = transRoot.gameObject;
            }
            else
            {
                kHitRoot = kRaycastHit.collider.gameObject;
            }
            GameObject kHitGO = kRaycastHit.collider.gameObject;

            //检查是否被射击的是玩家
            BasePlayer kHitPlayer = WorldManager.singleton.GetPlayerWithGOHash(kHitRoot.GetHashCode());
            if (null != kHitPlayer)
            {
                //作弊行为监测
                if (AntiCheatManager.CheatCollider(kHitPlayer, kRaycastHit.collider, kRaycastHit.point))
                {
                    continue;
                }
                if (!CanAttack(kHitPlayer))
                {
                    continue;
                }

                int iPlayerId = kHitPlayer.PlayerId;
                // A player already handled in this call is skipped.
                if (lisHitedId.IndexOf(iPlayerId) == -1)
                {
                    lisHitedId.Add(iPlayerId);

                    float fLastHitTime = 0f;
                    if (!m_dicDamagePlayerInfo.ContainsKey(iPlayerId))
                    {
                        m_dicDamagePlayerInfo.Add(iPlayerId, 0);
                    }
                    fLastHitTime = m_dicDamagePlayerInfo[iPlayerId];

                    // Per-player cooldown: with a DamageDuration of 0.5, hits at 10.0 s and 10.3 s
                    // count once, and a hit at 10.6 s counts again. A new entry starts at 0, so it
                    // counts once level time exceeds DamageDuration.
                    if (timeNow - fLastHitTime > m_kWL.DamageDuration)
                    {
                        m_dicDamagePlayerInfo[iPlayerId] = timeNow;

                        int bodyPartId = BasePlayer.GetBodyPartID(kHitGO.name);
                        //播放打到玩家时候的效果，敌人不播放打的效果
                        if (false == LayerUtil.IsOtherPlayerLayer(kRaycastHit.collider.gameObject.layer)
                            && false == LayerUtil.IsFriendPlayerLayer(kHitGO.layer))
                        {
                            PlayHitPlayerEffect(kHitPlayer, kRaycastHit.point, kRaycastHit.normal, bodyPartId, "mat_effect_knife");
                        }
                        p_hit_info kHitInfo = new p_hit_info();
                        kHitInfo.actorId = kHitPlayer.serverData.id;
                        kHitInfo.bodyPart = bodyPartId;
                        kHitInfo.pos = kHitPlayer.beShotPos;
                        lisHitInfo.Add(kHitInfo);
                    }
                }
            }           
        }

        // Nothing is sent when every hit was filtered out.
        if (lisHitInfo.Count > 0)
        {
            tos_fight_fire toc = new tos_fight_fire();
            // hitPos is the point 20 units from the camera toward the last hit visited in the
            // loop.
            toc.hitPos = SceneCamera.singleton.position + (vec3HitPoint - SceneCamera.singleton.position).normalized * 20;
            toc.hitList = new p_hit_info[][] { lisHitInfo.ToArray() };
            toc.bulletCount = -1;
            toc.relyBulletCount = 0;
            toc.weaponVer = m_kPlayer.serverData.weaponVer;
            // For a sub weapon, the attack type comes from the current main weapon's SubType.
            toc.atkType = WeaponAtkTypeUtil.GetWeaponAtkType(isSubWeapon ? m_kPlayer.curWeapon.weaponConfigLine.SubType : m_kWL.SubType,MainPlayer.singleton.useAdvAmmo,isSubWeapon);
            toc.firePos = m_kPlayer.position;
            // Angles are sent as shorts scaled by 50, so 30.5 degrees becomes 1525.
            toc.cameraRot = new short[] { (short)(50 * SceneCamera.singleton.localEulerAngles.x), (short)(50 * SceneCamera.singleton.localEulerAngles.y) };
            toc.timeStamp = Time.timeSinceLevelLoad;
            WorldManager.SendUdp(toc);
        }
    }

    public override void WeaponSwitched()
    {
        base.WeaponSwitched();

        // Switch animations and sounds play only for the main player, or for a watched player once
        // its view switch is done.
        if(isMainPlayer || (isFPWatchPlayer && (m_kPlayer as FPWatchPlayer).isSwitchViewDone) )
        {
            //mpview
            if (m_kWL.SwitchAni.Length > 0)
            {
                if (null != m_kAni.GetClip(m_kWL.SwitchAni[0]))
                {
                    m_kAni.Play(m_kWL.SwitchAni[0]);
                }
                // Two-handed slots also play the second switch clip when one exists.
                if (this.isBothHandSlot && m_kWL.SwitchAni.Length != 1 && null != m_kAni.GetClip(m_kWL.SwitchAni[1]))
                {
                    m_kAni.Play(m_kWL.SwitchAni[1]);
                }
            }
            if (m_kWL.SwitchSound != null && m_kWL.SwitchSound.Length >= 3)
            {
                // SwitchSound is read in pairs from index 1, as a delay and then a sound name; a
                // length of 5 schedules the pairs (1,2) and (3,4).
                for (int i = 1; i < m_kWL.SwitchSound.Length; i += 2)
                {
                    DelayPlayOneShot(float.Parse(m_kWL.SwitchSound[i]), m_kWL.SwitchSound[i + 1]);
                }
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

    public override void WeaponSwitchOff()
    {
        base.WeaponSwitchOff();
        m_kAni.Jump2End();
        m_kSP.EndGunFireSound();

        // Cancels the pending sweep, so a knife switched away during DamageDelay deals no damage.
        if(m_iDamageTimer != -1)
        {
            TimerManager.RemoveTimeOut(m_iDamageTimer);
        }
    }

    public override void OnFireKeyDown()
    {
        PlayerStatus kPlayerStatus = m_kPlayer.status;
        ConfigItemWeaponLine cfgLine = m_kWL;

        // Pressing while reloading or switching is ignored entirely, and cdr is not set.
        if (kPlayerStatus.reload || kPlayerStatus.switchWeapon)
            return;

        this.cdr = true;
        m_fFireKeyPressTime = Time.timeSinceLevelLoad;

        if (false == this.canFire)
        {
            return;
        }

        // More than two seconds since the last attack restarts the animation cycle at index 0.
        if (Time.timeSinceLevelLoad - this.lastFireTime > 2.0f)
        {
            m_bIsFireBefore = false;
        }

        // Modes 1 and 2 attack on the press itself, if the fire interval has passed.
        if (cfgLine.FireMode == 1 || cfgLine.FireMode == 2)
        {
            if (Time.timeSinceLevelLoad - this.lastFireTime >= this.fireRate)
            {
                this.m_fireType = 2;
                TryToFire();
                m_bIsFireBefore = true;
            }
        }
    }

    public override void OnFireKeyUp()
    {
        // A key release with no recorded press is ignored.
        if (false == cdr)
        {
            return;
        }
        cdr = false;

        PlayerStatus kPlayerStatus = m_kPlayer.status;
        if (false == m_kPlayer.alive || kPlayerStatus.reload || kPlayerStatus.switchWeapon || false == this.canFire)
        {
            return;
        }

        ConfigItemWeaponLine cfgLine = m_kWL;
        // Mode 3 treats a press shorter than FIRE_ONE_SHOT_INVERTAL_TIME as a tap and attacks on
        // release; longer holds are handled in OnFireUpdate.
        if (cfgLine.FireMode == 3)
        {
            float fPressTime = Time.timeSinceLevelLoad - m_fFireKeyPressTime;
            if (Time.timeSinceLevelLoad - this.lastFireTime >= this.fireRate && fPressTime < FIRE_ONE_SHOT_INVERTAL_TIME)
            {
                this.m_fireType = 2;
                TryToFire();
                m_bIsFireBefore = true;
            }
        }

        // Clears the firing status that DoFireReally set.
        if (kPlayerStatus.fire)
        {
            kPlayerStatus.fire = false;
            StopFire();
        }

        m_fFireKeyPressTime = 0f;
    }

    protected override void OnFireUpdate()
    {
        PlayerStatus kPlayerStatus = m_kPlayer.status;
        if (kPlayerStatus.reload || kPlayerStatus.switchWeapon || false == this.canFire)
        {
            return;
        }

        ConfigItemWeaponLine cfgLine = m_kWL;
        if (cfgLine.FireMode == 3)
        {
            float fPressTime = Time.timeSinceLevelLoad - m_fFireKeyPressTime;
            // Once the key is held past FIRE_ONE_SHOT_INVERTAL_TIME, attacks repeat at each fire
            // interval while it stays down.
            if (Time.timeSinceLevelLoad - lastFireTime >= fireRate && fPressTime > FIRE_ONE_SHOT_INVERTAL_TIME)
            {
                m_fireType = 3;
                TryToFire();

                m_bIsFireBefore = true;
            }
        }
    }

    /// <summary>
    /// Loads every clip named by the switch, reload, fire-begin, fire-end and fire animation
    /// settings.
    /// </summary>
    protected virtual void LoadWeaponAni()
    {
        LoadWeaponAni(m_kWL.SwitchAni);
        LoadWeaponAni(m_kWL.ReloadAni);
        LoadWeaponAni(m_kWL.FireBeginAni);
        LoadWeaponAni(m_kWL.FireEndAni);
        if(null != m_kWL.FireAni)
        {
            foreach(string strAni in m_kWL.FireAni)
            {
                LoadWeaponAni(strAni);
            }
        }
    }

    void LoadWeaponAni(string aniName)
    {
        // Empty names and clips already added are skipped; a clip is added under its configured
        // name when its load completes.
        if (!string.IsNullOrEmpty(aniName) && null == m_kAni.GetClip(aniName))
        {
            string strAni = PathHelper.GetWeaponAni(aniName);
            System.Action<AnimationClip> onLoad = (AnimationClip kAniClip) =>
                {
                    // A load that returns no clip adds nothing.
                    if (null != m_kAni && null != kAniClip)
                    {
                        m_kAni.AddClip(kAniClip, aniName);
                    }
                };
            ResourceManager.LoadAnimation(strAni, onLoad, EResType.Battle,false);
        }
    }

    private void LoadWeaponAni(string[] arrName)
    {
        if(null == arrName)
        {
            return;
        }

        foreach(string strAniName in arrName)
        {
            LoadWeaponAni(strAniName);
        }
    }

    public override void PlayMPFireMountEffect()
    {
        if (null != m_kWL.MPFireMountEffect && 0 != m_kWL.MPFireMountEffect.Length)
        {
            string strName = "";
            if (m_kWL.MPFireMountEffect.Length > m_iAniIndex)
            {
                strName = m_kWL.MPFireMountEffect[m_iAniIndex];
            }
            else if (m_kWL.MPFireMountEffect.Length > 0)
            {
                strName = m_kWL.MPFireMountEffect[0];
            }
            Transform transEffect = null;

            // Lookups are cached by name, including a null result, so a missing mount point is
            // searched for only once.
            if (false == m_fireModelMountEffect.TryGetValue(strName, out transEffect))
            {
                transEffect = m_kPlayer.transform.FindChild(strName);
                if (null == transEffect)
                {
                    // The second search looks under a child that has the player transform's own
                    // name.
                    transEffect = m_kPlayer.transform.FindChild(m_kPlayer.transform.name + "/" + strName);
                }
                m_fireModelMountEffect.Add(strName, transEffect);
            }

            if (null != transEffect)
            {
                EffectManager.PlayEffect(transEffect, true, true);
            }
        }
    }
}
