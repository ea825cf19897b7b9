/*
 * Drives the local player from input and game events each frame. BindPlayer subscribes handlers
 * through GameDispatcher, and those handlers record key states in a string-keyed mark dictionary
 * and set jump state. Update then applies gravity, flying, jumping, rushing, knockback and
 * held-key movement, all through MainPlayer.Move, in a fixed order. Update also keeps a bounded
 * history of recent positions, which CheckPlayerPenetrate and UpdateGravity use to pull the player
 * back after overlapping building colliders or losing the ground below. Abnormal speed, jump and
 * position values are reported to AntiCheatManager, and Release must undo the subscriptions
 * BindPlayer made.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainPlayerController : BasePlayerController {
    /// <summary>
    /// The three order strings are only compared with each other. UNKNOWN is the state outside a
    /// jump. While jumping, either of the other two lets OnMoveKeyPressUpdate apply the held-move
    /// offset, so an airborne player left at UNKNOWN gets no horizontal input movement.
    /// </summary>
    const string JUMP_MOVE_ORDER_JUMP_FIRST = "jump_move_order_jump_first";
    const string JUMP_MOVE_ORDER_MOVE_FIRST = "jump_move_order_move_first";
    const string JUMP_MOVE_ORDER_UNKNOWN = "jump_move_order_unknown";
    /// <summary>
    /// Caps m_listHitCollider. When an eleventh building collider arrives, OnTriggerStay drops the
    /// oldest one.
    /// </summary>
    const int HIT_COLLIDER_NUM = 10;
    /// <summary>
    /// Minimum real-time gap between penetration checks, so at most about 12 checks run per second
    /// however high the frame rate is.
    /// </summary>
    const float PENETRATE_CHECK_TIME = 0.08f;
    /// <summary>
    /// Size of m_HBSI. Hitter ids map to slots by modulo, so ids 3 and 23 share slot 3 and
    /// overwrite each other.
    /// </summary>
    public const int MAX_PLAYER_COUNT = 20;

    protected MainPlayer m_kPlayer;
    string m_strJumpMoveOrder;
    /// <summary>
    /// Horizontal direction captured when a jump starts or the move key is pressed on the ground.
    /// During a normal jump, air movement follows this direction, not the live input.
    /// </summary>
    EptVector3 m_moveDirBeforeJump;
    bool m_hitBackDistance;
    bool m_hitBackSpeed;
    /// <summary>
    /// Seconds spent with no ground found below (BelowDis equal to float.MaxValue). After
    /// FLOAT_WAIT_TIME the player is moved back to m_lastPenetratePos.
    /// </summary>
    EptFloat m_floatTime;
    /// <summary>
    /// Result of the latest CheckPlayerPenetrate. While it is true, Update stops recording
    /// positions and freezes m_lastPenetratePos at the last recorded one.
    /// </summary>
    bool m_bPenetrate;
    float m_penetrateCheckTime;
    Vector3 m_lastRightPos;
    Vector3 m_lastPenetratePos;
    bool m_outMap;
    GameObject m_goLadder;
    bool m_bIsForceMove;
    /// <summary>
    /// Once set during a jump, it stays true until JumpComplete or a second jump. Air speed
    /// therefore keeps decaying even if the original direction is pressed again.
    /// </summary>
    bool m_bIsJumpPressReverse;
    EptFloat m_fReverseMoveTick;
    bool m_bIsInit;
    /// <summary>
    /// Y position from the previous UpdateGravity. An unchanged height counts as grounded evidence
    /// alongside the controller's own flag.
    /// </summary>
    float m_flastPosY;
    /// <summary>
    /// Set by Bounce and ForceJump. While true, air movement follows the live input direction
    /// rather than m_moveDirBeforeJump.
    /// </summary>
    bool m_bForceJump;
    bool m_bBounceForceMove;
    EptVector3 m_vecBounceForceMoveDir;
    EptFloat m_fBounceForceSpeed;
    /// <summary>
    /// Floor for movement speed while speed knockback is active. It is read from config in
    /// thousandths, so a value of 1500 gives 1.5.
    /// </summary>
    EptFloat m_decelerationLimitSpeed;
    bool m_bIsRushMove;
    /// <summary>
    /// Remaining rush seconds. Only values above zero make UpdateRush move the player.
    /// </summary>
    EptFloat m_fRushTime;
    Vector3 m_fRushDir;
    bool IsFlyMode;
    Vector3 _temp;
    /// <summary>
    /// Death-box timer state: 0 means outside, a positive value is the real time of entry, and -1
    /// means the server has already been told.
    /// </summary>
    float m_enterDeathBoxTick;

    /// <summary>
    /// Key state per input event name. GetCtrlMark treats a missing key as released.
    /// </summary>
    protected Dictionary<string, bool> m_dicCtrlMark = new Dictionary<string, bool>();
    EptFloat m_fAimPointRayTestTick = 0f;
    VtfFloatCls m_moveSpeed = new VtfFloatCls();
    VtfFloatCls m_jumpUpTick = new VtfFloatCls();
    protected VtfFloatCls m_jumpStartSpeed = new VtfFloatCls();
    protected VtfFloatCls m_gravityTick = new VtfFloatCls();
    EptFloat m_fCurHitBackSpeed = 0f;
    List<HitBackDistanceInfo> m_listHBDI = new List<HitBackDistanceInfo>();
    HitBackSpeedInfo[] m_HBSI = new HitBackSpeedInfo[MAX_PLAYER_COUNT];
    /// <summary>
    /// Up to 100 distinct recent positions. CheckPlayerPenetrate pops from the end to step back
    /// through them.
    /// </summary>
    List<Vector3> m_prePosList = new List<Vector3>();
    List<Collider> m_listHitCollider = new List<Collider>();
    /// <summary>
    /// Restored positions are lifted 0.2 units so the player does not reappear inside the floor.
    /// </summary>
    Vector3 CORRECT_POS_OFFSET = new Vector3(0f, 0.2f, 0f);
    VtfFloatCls m_posCheckTime = new VtfFloatCls();
    /// <summary>
    /// Used both as the off-map wait before a pull-back and as the interval of the position
    /// consistency check in Update.
    /// </summary>
    const float FLOAT_WAIT_TIME = 2f;

    #region //反向位移相关
    /// <summary>
    /// Removes exactly the handlers, with the same generic signatures, that BindPlayer added.
    /// Clearing m_bIsInit lets a later BindPlayer subscribe them again.
    /// </summary>
    public override void Release() {
        m_kPlayer = null;
        GameDispatcher.RemoveEventListener<bool>("input_move", OnMoveKey);
        GameDispatcher.RemoveEventListener<bool>("input_move_slow", OnMoveSlowKey);
        GameDispatcher.RemoveEventListener("input_jump", OnJumpKeyDown);
        GameDispatcher.RemoveEventListener("input_jump_end", OnJumpKeyUp);
        GameDispatcher.RemoveEventListener("input_crouch", OnCrouchKeyDown);
        GameDispatcher.RemoveEventListener("input_stand", OnStandKeyDown);
        GameDispatcher.RemoveEventListener<string>("input_switch_weapon", OnSwitchKeyDown);
        GameDispatcher.RemoveEventListener<bool>("input_fire_start", OnFireKey);
        GameDispatcher.RemoveEventListener<bool>("input_fire_sub_start", OnFireSubKey);
        GameDispatcher.RemoveEventListener<bool>("input_zoom_in", OnZoom);
        GameDispatcher.RemoveEventListener("input_reload_ammo", OnReloadKeyDown);
        GameDispatcher.RemoveEventListener<bool>("input_enable_gun_scope", OnEnableGunScope);
        GameDispatcher.RemoveEventListener<bool>("input_fire_greande_start", OnFireGrande);
        GameDispatcher.RemoveEventListener<bool>("input_fire_flashbomb_start", OnFireFlashBomb);
        GameDispatcher.RemoveEventListener("ui_cancle_fire", OnCancleFire);
        GameDispatcher.RemoveEventListener<bool, GameObject>("mainplayer_climb", SetClimb);
        GameDispatcher.RemoveEventListener<bool, float, bool, Vector3, float>("mainplayer_bounce", Bounce);

        m_bIsInit = false;
        m_released = true;
    }

    public void Reset() {
        // Clearing the marks makes every held key, including fire and move, read as released.
        m_dicCtrlMark.Clear();
        m_fAimPointRayTestTick = 0f;
        jumpUpTick = 0f;
        m_strJumpMoveOrder = JUMP_MOVE_ORDER_UNKNOWN;
        // Puts jumpStatus at 3, the top of the range UpdateJump accepts, before JumpComplete
        // clears the jump fields and player status.
        jumpStatus = 3;
        JumpComplete();
        m_prePosList.Clear();
        m_listHitCollider.Clear();
        m_enterDeathBoxTick = 0;
    }

    public override void BindPlayer(BasePlayer kBP) {
        // The base binding runs first. m_kPlayer is null when the bound player is not a
        // MainPlayer.
        base.BindPlayer(kBP);
        m_kPlayer = kBP as MainPlayer;

        // The guard keeps a second BindPlayer call from subscribing every handler twice.
        if(!m_bIsInit) {
            // For example, a config value of 2000 becomes a floor speed of 2.
            m_decelerationLimitSpeed = ConfigMisc.GetInt("deceleration_limit_speed") / 1000f;

            GameDispatcher.AddEventListener<bool>("input_move", OnMoveKey);
            GameDispatcher.AddEventListener<bool>("input_move_slow", OnMoveSlowKey);
            GameDispatcher.AddEventListener("input_jump", OnJumpKeyDown);
            GameDispatcher.AddEventListener("input_jump_end", OnJumpKeyUp);
            GameDispatcher.AddEventListener("input_crouch", OnCrouchKeyDown);
            GameDispatcher.AddEventListener("input_stand", OnStandKeyDown);
            GameDispatcher.AddEventListener<string>("input_switch_weapon", OnSwitchKeyDown);
            GameDispatcher.AddEventListener<bool>("input_fire_start", OnFireKey);
            GameDispatcher.AddEventListener<bool>("input_fire_sub_start", OnFireSubKey);
            GameDispatcher.AddEventListener<bool>("input_zoom_in", OnZoom);
            GameDispatcher.AddEventListener("input_reload_ammo", OnReloadKeyDown);
            GameDispatcher.AddEventListener<bool>("input_enable_gun_scope", OnEnableGunScope);
            GameDispatcher.AddEventListener<bool>("input_fire_greande_start", OnFireGrande);
            GameDispatcher.AddEventListener<bool>("input_fire_flashbomb_start", OnFireFlashBomb);
            GameDispatcher.AddEventListener("ui_cancle_fire", OnCancleFire);
            GameDispatcher.AddEventListener<bool, GameObject>("mainplayer_climb", SetClimb);
            GameDispatcher.AddEventListener<bool, float, bool, Vector3, float>("mainplayer_bounce", Bounce);
            m_bIsInit = true;
        }
    }

    /// <summary>
    /// Every input handler except OnMoveKey's ForbidMove branch and OnCancleFire bails out when
    /// this is false. It needs a living player with a GameObject inside a loaded battle scene.
    /// </summary>
    public bool canControl {
        get {
            if (this != null && m_kPlayer != null 
                && m_kPlayer.alive 
                && m_kPlayer.gameObject != null
                && SceneManager.singleton.battleSceneLoaded ) {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// The ladder is kept only while climbing. OnMoveKey, OnJumpKeyDown and OnMoveKeyPressUpdate
    /// read its forward vector when status.climb is set.
    /// </summary>
    protected void SetClimb(bool value, GameObject ladder) {
        if(m_kPlayer != null) {
            m_kPlayer.status.climb = value;
            if(value) {
                m_goLadder = ladder;
            } else {
                m_goLadder = null;
            }
        }
    }

    protected void Bounce(bool isBouncing, float jumpHeight, bool forceMove, Vector3 moveDir, float forceSpeed) {
        // The spring only works on maps whose rule has UseSpring equal to 1. A missing rule also
        // ignores the bounce.
        var mapRuleConfig = ConfigManager.GetConfig<ConfigMapRule>().GetRule(SceneManager.singleton.curMapId, WorldManager.singleton.gameRule);
        if (mapRuleConfig == null || mapRuleConfig.UseSpring != 1) {//策划需求只能在指定场景起作用
            return;
        }

        m_bForceJump = isBouncing;
        // A false isBouncing only clears m_bForceJump and leaves the earlier force-move settings
        // alone.
        if (!m_bForceJump) {
            return;
        }

        m_bBounceForceMove = forceMove;//是否强制按指定方向运动
        m_vecBounceForceMoveDir = moveDir;
        m_fBounceForceSpeed = forceSpeed;

        ForceJump(jumpHeight);
    }

    /// <summary>
    /// Restarts the jump timers, so a forced jump launched mid-fall starts from zero vertical speed
    /// instead of carrying the fall.
    /// </summary>
    public void ForceJump(float jumpHeight) {
        m_bForceJump = true;
        // Records whether movement was already under way, so OnMoveKeyPressUpdate will keep
        // applying air movement for either order.
        if (m_kPlayer.status.move) {
            m_strJumpMoveOrder = JUMP_MOVE_ORDER_MOVE_FIRST;
        }
        else {
            m_strJumpMoveOrder = JUMP_MOVE_ORDER_JUMP_FIRST;
        }

        if (m_kPlayer.status.crouch) {
            OnStandKeyDown();
        }
        gravityTick = 0f;
        jumpUpTick = 0f;
        m_kPlayer.Jump();

        // Jump state is set only if m_kPlayer.Jump actually put the player into the jump status.
        if (m_kPlayer.status.jump) {
            // Forces OnMoveKeyPressUpdate to run even with no move key held.
            m_bIsForceMove = true;
            jumpStatus = JumpStatus.JUMP_UP;
            m_moveDirBeforeJump = GetMoveDir();
            // jumpStatus is already JUMP_UP here, so gravity returns GRAVITY_JUMPUP, and v =
            // sqrt(2gh) makes upward speed reach zero exactly at jumpHeight. For example, g 20 and
            // height 1.8 give sqrt(72), about 8.49.
            jumpStartSpeed = Mathf.Sqrt(2 * gravity * jumpHeight);
        }
    }

    /// <summary>
    /// The direction is fixed to the player's facing at call time. Distance 6 over 0.3 seconds
    /// gives speed 20, and setting moveSpeed also updates clientMoveSpeed.
    /// </summary>
    public void Rush(float distance, float time) {
        m_fRushTime = time;
        moveSpeed = distance / time;
        m_fRushDir = m_kPlayer.transform.forward;
    }

    void UpdateRush() {
        if (m_fRushTime > 0f) {
            float distance = 0f;
            m_fRushTime -= Time.smoothDeltaTime;
            // On the last frame only the time still left before this frame is used. With 0.05
            // seconds left and a 0.1 second frame, m_fRushTime becomes -0.05 and distance is 20 ×
            // 0.05 = 1, so the total comes out exactly at the requested distance.
            if (m_fRushTime <= 0) {
                distance = moveSpeed * (m_fRushTime + Time.smoothDeltaTime);
                RushComplete();
            } else {
                distance = moveSpeed * Time.smoothDeltaTime;
            }

            Vector3 offset = distance * m_fRushDir;
            m_kPlayer.Move(offset);
        }
    }

    void RushComplete() {
        m_fRushTime = 0f;
        moveSpeed = 0f;
        m_kPlayer.RushComplete();
    }

    /// <summary>
    /// Clears every per-jump movement field, so the next jump starts with no order, no forced move
    /// and no reverse decay.
    /// </summary>
    public override void JumpComplete() {
        m_strJumpMoveOrder = JUMP_MOVE_ORDER_UNKNOWN;
        m_bIsForceMove = false;
        m_bIsJumpPressReverse = false;
        m_fReverseMoveTick = 0f;
        m_bBounceForceMove = false;
        if (m_kPlayer != null) {
            m_kPlayer.status.move = false;
            m_kPlayer.status.jump2 = false;
            m_kPlayer.JumpComplete();
        }
    }

    void AimPointRayTest() {
        // The ray reaches 1000 units and hits other players, buildings and the dmm player layer,
        // so a building in front stops the name from showing.
        Ray ray = AutoAim.CurAimRay;
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 1000, GameSetting.LAYER_MASK_OTHER_PLAYER
            | GameSetting.LAYER_MASK_BUILDING | GameSetting.LAYER_MASK_DMM_PLAYER)) {

            GameObject go = null;
            // Players are looked up by the hash of their root GameObject, so a hit on any child
            // collider resolves to the owning player.
            Transform hitTrs = hit.collider.transform.root;
            if (hitTrs != null) {
                go = hitTrs.gameObject;
            } else {
                go = hit.collider.gameObject;
            }
            BasePlayer kBP = WorldManager.singleton.GetPlayerWithGOHash(go.GetHashCode());
            // Names show only for players that are found, have server data, are alive and are
            // visible. Anything else hides the label.
            if (kBP != null && kBP.serverData != null && kBP.alive && kBP.isVisible) {
                GameDispatcher.Dispatch<BasePlayer, bool>("ui_show_aim_player_name", kBP, m_kPlayer.IsEnemy(kBP));
            } else {
                GameDispatcher.Dispatch("ui_cancel_aim_player_name");
            }

        } else {
            GameDispatcher.Dispatch("ui_cancel_aim_player_name");
        }
    }

    void SetCtrlMark(string strType, bool bValue) {
        if (!m_dicCtrlMark.ContainsKey(strType)) {
            m_dicCtrlMark.Add(strType, bValue);
        } else {
            m_dicCtrlMark[strType] = bValue;
        }
    }

    /// <summary>
    /// Reading an unknown key also inserts it as false, so the dictionary grows with every name
    /// ever queried.
    /// </summary>
    bool GetCtrlMark(string strType) {
        if (!m_dicCtrlMark.ContainsKey(strType)) {
            m_dicCtrlMark.Add(strType, false);
        }
        return m_dicCtrlMark[strType];
    }

    public Vector3 GetMoveDir() {
        if (m_kPlayer == null || m_kPlayer.transform == null) {
            return Vector3.zero;
        }

        Vector3 vec3Dir = Vector3.zero;
        Transform trsPlayerRoot = m_kPlayer.transform;

        // The input receiver is tried first. The battle panel's direction is used only when the
        // receiver gives nothing or is disabled.
        if (MainPlayerControlInputReceiver.singleton != null && MainPlayerControlInputReceiver.singleton.enabled) {
            vec3Dir = MainPlayerControlInputReceiver.singleton.GetMoveDir();
        }

        if (vec3Dir == Vector3.zero && UIManager.HasPanel<PanelBattle>()) {
            vec3Dir = UIManager.GetPanel<PanelBattle>().GetMoveDir();
        }

        // Turns local input into world space with the player's rotation. For example, local
        // (0,0,1) on a player turned 90 degrees about Y becomes roughly (1,0,0).
        vec3Dir = trsPlayerRoot.localToWorldMatrix.MultiplyVector(vec3Dir);

        // Flattening before normalizing keeps horizontal speed independent of pitch. A zero input
        // stays zero after Normalize.
        vec3Dir.y = 0f;    //设置为水平方向
        vec3Dir.Normalize();

        return vec3Dir;
    }

    float GetSpeed(Vector3 vec3MoveDir) {
        float speed = 0f;
        bool bCrouch = m_kPlayer.status.crouch;
        // The speed table is picked from the movement direction relative to facing. A direction
        // string outside the four cases gives speed 0.
        string dir = VectorHelper.GetDir(m_kPlayer.transform.forward, Vector3.Normalize(vec3MoveDir));

        switch (dir) {
            case "forward": speed = bCrouch ? m_kPlayer.crouchMoveForwardSpeed : m_kPlayer.standMoveForwardSpeed; break;
            case "back": speed = bCrouch ? m_kPlayer.crouchMoveBackSpeed : m_kPlayer.standMoveBackSpeed; break;
            case "left":
            case "right": speed = bCrouch ? m_kPlayer.crouchMoveSideSpeed : m_kPlayer.standMoveSideSpeed; break;
            default: break;
        }

        // moveSpeed keeps the unslowed speed even when the slow factor is applied below.
        moveSpeed = speed;

        // With slow walk held, a forward speed of 4 and a factor of 0.5 return 2.
        if (GetCtrlMark("input_move_slow")) {
            float slowSpeed = m_kPlayer.configData.MoveSlowSpeedFactor;
            DebugInfo = "MoveSlow " + slowSpeed + " " + (speed * slowSpeed);
            return speed * slowSpeed;
        }

        DebugInfo = dir + " " + bCrouch + " " + speed;
        return speed;

    }

    /// <summary>
    /// The per-frame order matters: gravity, fly and jump change vertical position before knockback
    /// and held-key movement, and the penetration check runs after all of them have moved the
    /// player.
    /// </summary>
    protected override void Update() {
        if (m_kPlayer == null || m_kPlayer.released || !m_kPlayer.alive) {
            return;
        }

        PlayerStatus ps = m_kPlayer.status;
        float deltaTime = Time.smoothDeltaTime;
        UpdateGravity();
        UpdateFly();
        UpdateJump();
        UpdateRush();
        UpdateHitBackDistance();
        UpdateHitBackSpeed();
        m_kPlayer.skillMgr.flm.UpdateFly();
        #region try recover player pos when penetrate
        // Positions are recorded only when not overlapping a building and not off the map. That
        // way the history holds only places the player could legally stand.
        if (!m_bPenetrate && !m_outMap) {
            var v3 = m_kPlayer.position;
            // A zero position is never stored, so (0,0,0) can mean "none" throughout the recovery
            // code.
            if (v3 != Vector3.zero) {
                int containID = -1;
                for (var i = 0; i < m_prePosList.Count; i++) {
                    if (m_prePosList[i] == v3) {
                        containID = i;
                        break;
                    }
                }

                // A position already in the list is not added again, so standing still does not
                // flood the history.
                if (containID < 0) {
                    if (m_prePosList.Count == 100) {
                        m_prePosList.RemoveAt(0);
                    }
                    m_prePosList.Add(v3);
                }
                m_lastRightPos = v3;
            }
        } else {
            // While penetrating or off the map, the fallback position stays at the last recorded
            // good position.
            m_lastPenetratePos = m_lastRightPos;
        }
        #endregion
        OnMoveKeyPressUpdate();
        CheckPlayerPenetrate();//检查穿透
        #region //射线检测
        m_fAimPointRayTestTick += deltaTime;
        // Aim ray tests are throttled to GameSetting.AIM_POINT_RAYTEST_INTERVAL instead of running
        // every frame.
        if (m_fAimPointRayTestTick >= GameSetting.AIM_POINT_RAYTEST_INTERVAL) {
            m_fAimPointRayTestTick = 0;
            if (!WorldManager.singleton.isHideModeOpen) {
                AimPointRayTest();
            }
            AutoAim.AutoAimTargetRayTest();
        }
        #endregion
        AutoAim.LookFollow();
        #region 第三人称播放待机和行走动画
        // Camera idle and walk animations stop while firing, reloading or switching weapons, and
        // resume afterwards.
        if (ps.fire || ps.reload || ps.switchWeapon) {
            if (ps.move && m_kPlayer.cameraMoveAniPlaing) {
                m_kPlayer.StopCameraWalkAni();
            }
            if (!ps.move && m_kPlayer.cameraIdleAniPlaying) {
                m_kPlayer.StopCameraIdleAni();
            }
        } else {
            if (ps.move && !m_kPlayer.cameraMoveAniPlaing) {
                m_kPlayer.PlayCameraWalkAni();
            }
            if (!ps.move && !m_kPlayer.cameraIdleAniPlaying) {
                m_kPlayer.PlayCameraIdleAni();
            }
        }
        #endregion
        m_kPlayer.SendPos();
        // Every 2 seconds ctrlPos is compared with position. A squared distance of 16 or more,
        // which is 4 units, is reported.
        if (Time.timeSinceLevelLoad - m_posCheckTime.val >= FLOAT_WAIT_TIME) {
            m_posCheckTime.val = Time.timeSinceLevelLoad;
            if (m_kPlayer.alive) {
                float dis = ((Vector3)m_kPlayer.ctrlPos - m_kPlayer.position).sqrMagnitude;
                if (dis >= 16) {
                    AntiCheatManager.ReportError((int)AntiCheatManager.ErrorType.ErrorPosition, dis.ToString(), true);
                }

                if (GameSetting.openCheckPosMsg) {
                    Logger.Log("CheckPos => dis = " + dis + " CtlPos = " + (Vector3)m_kPlayer.ctrlPos + " Pos = " + m_kPlayer.position);
                }
            }
        }

    }

    #region 击退处理
    /// <summary>
    /// Knockback is kept horizontal. Each call adds its own entry, so overlapping hits stack their
    /// pushes.
    /// </summary>
    public void HitBackDistance(float distance, Vector3 moveDir, float speed) {
        if (!m_kPlayer.alive || distance <= 0f || speed <= 0f) {
            return;
        }
        moveDir.y = 0f;
        var hbd = new HitBackDistanceInfo { distance = distance, dir = moveDir.normalized, speed = speed };
        m_listHBDI.Add(hbd);
        m_hitBackDistance = true;
    }

    public void UpdateHitBackDistance() {
        if (!m_hitBackDistance) {
            return;
        }
        if (m_listHBDI.Count == 0) {
            m_hitBackDistance = false;
            return;
        }
        // The loop runs backwards so RemoveAt does not skip the next entry. Each entry moves at
        // most its remaining distance: distance 0.5 at speed 10 with a 0.1 second frame moves 0.5,
        // not 1.
        for (int i = m_listHBDI.Count - 1; i >= 0; i--) {
            var hbd = m_listHBDI[i];
            float v = hbd.speed * Time.smoothDeltaTime;
            if (v > hbd.distance) {
                v = hbd.distance;
            }
            m_kPlayer.Move(hbd.dir * v, true);
            hbd.distance -= v;
            if (hbd.distance <= 0f) {
                m_listHBDI.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Each hitter slot keeps only its latest speed and time. A repeat hit from the same slot
    /// replaces the values instead of adding to them.
    /// </summary>
    public void HitBackSpeed(int hiter, float speed, float time) {
        if (!m_kPlayer.alive || speed <= 0f || time <= 0f) {
            return;
        }
        if (m_HBSI[(hiter % MAX_PLAYER_COUNT)] == null) {
            m_HBSI[(hiter % MAX_PLAYER_COUNT)] = new HitBackSpeedInfo();
        }
        m_HBSI[(hiter % MAX_PLAYER_COUNT)].speed = speed;
        m_HBSI[(hiter % MAX_PLAYER_COUNT)].time = time;
        m_hitBackSpeed = true;
    }

    /// <summary>
    /// Sums the speeds of slots with time left and counts their time down. OnMoveKeyPressUpdate
    /// turns that sum into a slowdown, and the flag clears once every slot has run out.
    /// </summary>
    public void UpdateHitBackSpeed() {
        if (!m_hitBackSpeed) {
            return;
        }

        m_fCurHitBackSpeed = 0;
        for (int i = 0; i < MAX_PLAYER_COUNT; i++) {
            if (m_HBSI[i] == null) {
                continue;
            }
            if (m_HBSI[i].time <= 0) {
                continue;
            }
            m_fCurHitBackSpeed += m_HBSI[i].speed;
            m_HBSI[i].time -= Time.smoothDeltaTime;
        }
        if (m_fCurHitBackSpeed == 0) {
            m_hitBackSpeed = false;
        }
    }

    /// <summary>
    /// Stops distance knockback at once and turns off the speed-slowdown flag. UpdateHitBackSpeed
    /// then skips until the next HitBackSpeed call.
    /// </summary>
    public void RemoveHitBack() {
        m_listHBDI.Clear();
        m_hitBackSpeed = false;
    }
    #endregion

    #region 上升
    protected override void UpdateGravity() {
        if (!GameSetting.openGravity || m_kPlayer.status.fly) {
            return;
        }
        float BelowDis = 0f;
        // Grounded needs the ground probe to find ground. With the controller enabled, it also
        // needs an unchanged height or the controller's own grounded flag.
        bool has = m_kPlayer.IsGrounded(out BelowDis);
        bool bIsGround = has;
        if (m_kPlayer.characterControler.enabled) {
            float curPosY = m_kPlayer.position.y;
            if (has && (m_flastPosY == curPosY || m_kPlayer.characterControler.isGrounded)) {
                bIsGround = true;
            } else {
                bIsGround = false;
            }
            m_flastPosY = curPosY;
        }
        // Gravity is skipped while rising in a jump, while climbing, while grounded and before the
        // battle scene loads.
        if (SceneManager.singleton.battleSceneLoaded && !m_kPlayer.ForbidGravity && jumpStatus != JumpStatus.JUMP_UP && !bIsGround && !m_kPlayer.status.climb) {
            // No ground anywhere below counts as off the map. Falling is suspended, and after 2
            // seconds the player is moved to m_lastPenetratePos.
            if (BelowDis == float.MaxValue) {
                m_outMap = true;
                m_floatTime += Time.smoothDeltaTime;
                if (m_floatTime >= FLOAT_WAIT_TIME) {
                    m_floatTime = 0f;
                    m_kPlayer.position = m_lastPenetratePos + CORRECT_POS_OFFSET;
                    Logger.Error("玩家跑到地图外，拉回到上一个正常的点 " + m_lastPenetratePos);
                }
                return;
            } else {
                m_outMap = false;
                // Fall speed grows as g × t, and each frame moves speed × dt. With g 20 after 0.5
                // seconds, speed is 10, so a 0.02 second frame drops 0.2 units.
                gravityTick += Time.smoothDeltaTime;
                float Gdis = -gravity * gravityTick;
                m_kPlayer.Move(new Vector3(0, Gdis * Time.smoothDeltaTime, 0), true);
                return;
            }
        }

        // Reaching here means the player is grounded, climbing or rising. Resetting gravityTick
        // makes the next fall start slow again.
        gravityTick = 0;//不受重力作用
    }

    public void UpdateFly() {
        // Runs while flying or while the jump button is held, so a held button can drive the fly
        // state's up and down moves.
        if (!m_kPlayer.status.fly && !FlyManager.isflybtnDown) {
            return;
        }

        if (m_kPlayer.skillMgr.flm.flyup) {
            m_kPlayer.Move(new Vector3(0f, m_kPlayer.skillMgr.flm.upSpeed * Time.smoothDeltaTime, 0f), false, true);
        } else if (m_kPlayer.skillMgr.flm.flydown && jumpStatus != JumpStatus.JUMP_UP) {
            m_kPlayer.Move(new Vector3(0f, -1 * m_kPlayer.skillMgr.flm.downSpeed * Time.smoothDeltaTime, 0f), false, true);
            // Landing while descending ends flight locally and tells the server with
            // tos_fight_stand.
            if (m_kPlayer.IsGrounded()) {
                m_kPlayer.status.fly = false;
                m_kPlayer.skillMgr.flm.flyup = false;
                m_kPlayer.skillMgr.flm.flydown = false;

                NetLayer.Send(new tos_fight_stand());
            }
        }
    }

    protected override void UpdateJump() {
        if (!m_kPlayer.status.jump) {
            return;
        }

        if (MainPlayer.singleton.ForbidJump) {
            return;
        }

        if (jumpStatus == JumpStatus.JUMP_UP) {
            jumpUpTick += Time.smoothDeltaTime;
            // Upward speed falls linearly from jumpStartSpeed. Starting at 8.49 with g 20, it
            // reaches zero after about 0.42 seconds, then UpdateGravity takes over.
            float moveSpeed = jumpStartSpeed - gravity * jumpUpTick;
            if (moveSpeed <= 0f) {
                jumpStatus = JumpStatus.JUMP_TOP_POINT;
                jumpUpTick = 0;
                m_kPlayer.JumpTopPoint();

                if (GameSetting.jumpUpMsg) {
                    Logger.Log("Jump_UP Finished");
                }
                return;
            } else {

                if (GameSetting.openJumpUp) {
                    m_kPlayer.Move(new Vector3(0f, moveSpeed * Time.smoothDeltaTime, 0f), true, true);
                }

                if (GameSetting.jumpUpMsg) {
                    Logger.Log("JumpUp=> " + (moveSpeed * Time.smoothDeltaTime) + " speed = " + moveSpeed + " jss = " + jumpStartSpeed +
                        " g = " + gravity + " tick = " + jumpUpTick + " dt = " + Time.smoothDeltaTime + " move = ");
                }
            }

            // A start speed over 18 is reported, so any larger jump height or gravity setting that
            // pushes sqrt(2gh) past 18 triggers a report.
            if (jumpStartSpeed > 18f) {
                AntiCheatManager.ReportError((int)AntiCheatManager.ErrorType.ErrorJumpMaxSpeed, jumpStartSpeed.ToString(), true);
            }
        } else if (jumpStatus == JumpStatus.JUMP_TOP_POINT) {
            // After the top point, the jump ends only on touching ground or a ladder. JumpComplete
            // then resets the order and force-move fields.
            if (m_kPlayer.IsGrounded() || m_kPlayer.status.climb) {
                jumpStatus = JumpStatus.JUMP_DELAY;
                JumpComplete();
            }
        }

        // Valid jump states are 0 to 3. Anything outside that range is reported.
        if (jumpStatus < 0 || jumpStatus > 3) {
            AntiCheatManager.ReportError((int)AntiCheatManager.ErrorType.ErrorJumpStatus, jumpStatus.ToString(), true);
        }
    }

    void OnTriggerStay(Collider hitCollider) {
        GameObject go = hitCollider.gameObject;
        // Building and air-wall colliders are gathered for CheckPlayerPenetrate. Duplicates are
        // skipped and the list is capped at HIT_COLLIDER_NUM.
        if (LayerUtil.IsBuildOrAirWallLayer(go.layer)) {
            if (m_listHitCollider.IndexOf(hitCollider) == -1) {
                if (m_listHitCollider.Count >= HIT_COLLIDER_NUM) {
                    m_listHitCollider.RemoveAt(0);
                }
                m_listHitCollider.Add(hitCollider);
            }
            return;
        } else if (LayerUtil.IsDeathBoxLayer(go.layer)) {
            // The first stay stamps the entry time. A stay 1 second or more later sends one report
            // and sets -1, which blocks repeats until OnTriggerExit resets the timer.
            if (m_enterDeathBoxTick == 0) {
                m_enterDeathBoxTick = Time.realtimeSinceStartup;
                Logger.Log("EnterDathBox");
                return;
            } else if(m_enterDeathBoxTick != -1 && (Time.realtimeSinceStartup - m_enterDeathBoxTick) >= 1f) {
                m_enterDeathBoxTick = -1;
                NetLayer.Send(new tos_fight_enter_deathbox { id = m_kPlayer.PlayerId });
                Logger.Log("EnterDeathBox TimeOut");
            }
        }
    }

    void OnTriggerExit(Collider hitCollider) {
        GameObject go = hitCollider.gameObject;
        if(LayerUtil.IsDeathBoxLayer(go.layer)) {
            m_enterDeathBoxTick = 0;
            Logger.Log("ExitDeathBox");
        }
    }

    void CheckPlayerPenetrate() {
        // Throttled by real time, so the check interval does not depend on frame rate or time
        // scale.
        if (Time.realtimeSinceStartup - m_penetrateCheckTime < PENETRATE_CHECK_TIME) {
            return;
        }
        m_penetrateCheckTime = Time.realtimeSinceStartup;
        var hasPenetrate = false;
        var pentrateName = "";
        for (int i = 0; i < m_listHitCollider.Count; i++) {
            var curHitCollider = m_listHitCollider[i];

            // Compares axis-aligned bounds only, so a collider whose box touches the controller's
            // box counts as an overlap even if the shapes do not touch.
            if (curHitCollider.bounds.Intersects(m_kPlayer.characterControler.bounds)) {
                hasPenetrate = true;
                pentrateName = curHitCollider.name;
            }
        }

        if (hasPenetrate) {
            // With no history left, the fallback position is used unless it was never set.
            if (m_prePosList.Count == 0) {
                if (m_lastPenetratePos != Vector3.zero) {
                    m_kPlayer.position = m_lastPenetratePos + CORRECT_POS_OFFSET;
                    Logger.Warning("CheckPlayerPenetrate 拉回最后一个正确的位置 " + pentrateName + " ;" + m_lastPenetratePos);
                }
            } else {
                // The newest recorded position is used and removed, so repeated overlaps step
                // further back through the history each check.
                int containID = m_prePosList.Count - 1;
                var v3 = m_prePosList[containID];
                if (v3 != Vector3.zero) {
                    m_kPlayer.position = v3 + CORRECT_POS_OFFSET;
                }
                Logger.Warning("CheckPlayerPenetrate 拉回上一个未穿透位置 " + pentrateName + ";" + v3);
                m_prePosList.RemoveAt(containID);
            }
        }
        m_bPenetrate = hasPenetrate;
        // Clearing the list means only colliders reported by OnTriggerStay since the last check
        // count next time.
        m_listHitCollider.Clear();
    }

    public float moveSpeed {
        get {
            return m_moveSpeed.val;
        }
        set {
            // Every change is mirrored to the player's clientMoveSpeed, including the zero set on
            // key release and rush end.
            m_kPlayer.clientMoveSpeed = value;
            m_moveSpeed.val = value;
        }
    }

    float jumpUpTick {
        get {
            return m_jumpUpTick.val;
        }
        set {
            m_jumpUpTick.val = value;
        }
    }

    float jumpStartSpeed {
        get {
            return m_jumpStartSpeed.val;
        }
        set {
            m_jumpStartSpeed.val = value;
        }
    }

    public float gravity {
        get {
            float g = GameSetting.GRAVITY;
            // Rising uses GRAVITY_JUMPUP and all other states use GRAVITY, so ascent and fall can
            // have different curves.
            if (jumpStatus == JumpStatus.JUMP_UP) {
                g = GameSetting.GRAVITY_JUMPUP;
            }
            return g;
        }
    }

    public float gravityTick {
        get {
            return m_gravityTick.val;
        }
        set {
            m_gravityTick.val = value;
        }
    }
    #endregion

    void OnFireKey(bool keyDown) {
        if (!canControl) {
            return;
        }

        // For the dmm model, fire toggles hide view instead of shooting. On pc and web it is
        // entered only when not frozen, while other platforms pass the inverted freeze flag.
        if (m_kPlayer.isDmmModel) {
            if (!MainPlayer.singleton.IsHideView) {
                if (keyDown) {
                    if (Driver.m_platform == EnumPlatform.pc ||
                       Driver.m_platform == EnumPlatform.web) {
                        if (!m_kPlayer.IsFrezee)
                            m_kPlayer.SetHideView(true);
                    } else {
                        m_kPlayer.SetHideView(!m_kPlayer.IsFrezee);
                    }
                }
            }
            return;
        }


        // Clearing the fire mark when fire is forbidden keeps reload and weapon switching from
        // being blocked by a stale held-fire state.
        if (MainPlayer.singleton.ForbidFire) {
            SetCtrlMark("input_fire_start", false);
            return;
        }

        GameDispatcher.Dispatch("mainplayer_be_controlled");
        SetCtrlMark("input_fire_start", keyDown);
        if (m_kPlayer.weaponMgr != null && m_kPlayer.weaponMgr.curWeapon != null) {
            if (keyDown) {
                m_kPlayer.weaponMgr.curWeapon.OnFireKeyDown();
                // Pressing fire with a buff-class weapon also marks the bag as selected in
                // PlayerBattleModel.
                if (m_kPlayer.weaponMgr.curWeapon.weaponConfigLine.Class == (int)WeaponClass.WEAPON_BUFF) {
                    Singleton<PlayerBattleModel>.Instance.bag_selected = true;
                }
                GameDispatcher.Dispatch<BasePlayer, bool>("mainplayer_input_fire", m_kPlayer, true);
            } else {
                m_kPlayer.weaponMgr.curWeapon.OnFireKeyUp();
                GameDispatcher.Dispatch<BasePlayer, bool>("mainplayer_input_fire", m_kPlayer, false);
            }
        }
    }

    void OnFireSubKey(bool keyDown) {
        if (!canControl) {
            return;
        }

        if (MainPlayer.singleton.ForbidFire) {
            SetCtrlMark("input_fire_start", false);
            return;
        }

        GameDispatcher.Dispatch("mainplayer_be_controlled");
        // Sub-weapon fire shares the "input_fire_start" mark with main fire, so either one blocks
        // reload.
        SetCtrlMark("input_fire_start", keyDown);
        if (m_kPlayer.weaponMgr != null && m_kPlayer.weaponMgr.subWeapon != null) {
            if (keyDown) {
                m_kPlayer.weaponMgr.subWeapon.OnFireKeyDown();
                GameDispatcher.Dispatch<BasePlayer, bool>("mainplayer_input_fire", m_kPlayer, true);
            } else {
                m_kPlayer.weaponMgr.subWeapon.OnFireKeyUp();
                GameDispatcher.Dispatch<BasePlayer, bool>("mainplayer_input_fire", m_kPlayer, false);
            }
        }
    }

    /// <summary>
    /// Unlike the fire handlers, this assumes weaponMgr and curWeapon are present.
    /// </summary>
    void OnZoom(bool keyDown) {
        if (!canControl) {
            return;
        }

        GameDispatcher.Dispatch("mainplayer_be_controlled");
        if (keyDown) {
            m_kPlayer.weaponMgr.curWeapon.OnZoomIn();
        } else {
            m_kPlayer.weaponMgr.curWeapon.OnZoomOut();
        }
    }

    void OnMoveSlowKey(bool keyDown) {
        if (!canControl) {
            return;
        }

        GameDispatcher.Dispatch("mainplayer_be_controlled");
        SetCtrlMark("input_move_slow", keyDown);
        m_kPlayer.SlowMove = keyDown;
    }

    void OnMoveKey(bool keyDown) {
        // ForbidMove is checked before canControl, so the move mark is cleared even when the
        // player cannot be controlled.
        if (MainPlayer.singleton.ForbidMove) {
            SetCtrlMark("input_move", false);
            return;
        }

        if (!canControl) {
            return;
        }

        GameDispatcher.Dispatch("mainplayer_be_controlled");
        SetCtrlMark("input_move", keyDown);
        if (keyDown) {
            // Pressing move mid-air only switches the order to JUMP_FIRST. The direction captured
            // at takeoff stays in use.
            if (m_kPlayer.status.jump) {
                m_strJumpMoveOrder = JUMP_MOVE_ORDER_JUMP_FIRST;
                return;
            } else if (m_kPlayer.status.climb) {
                // On a ladder the stored direction is the ladder's forward vector, not the input.
                m_moveDirBeforeJump = m_goLadder.transform.forward;
            } else {
                m_moveDirBeforeJump = GetMoveDir();
            }
            m_strJumpMoveOrder = JUMP_MOVE_ORDER_MOVE_FIRST;
        } else {
            // Releasing the key zeroes speed and the move status. A forced move can still move the
            // player through m_bIsForceMove.
            moveSpeed = 0f;
            m_kPlayer.status.move = false;
        }
    }

    void OnMoveKeyPressUpdate() {
        bool keyDown = GetCtrlMark("input_move");
        // Runs while the move key is held or a jump started while moving or was forced.
        if (!keyDown && !m_bIsForceMove) {
            return;
        }

        if (MainPlayer.singleton.ForbidMove) {
            return;
        }

        PlayerStatus ps = m_kPlayer.status;
        if (ps.freeze) {
            ps.move = false;
        } else {
            ps.move = true;
        }
        if (ps.move) {
            Vector3 dir = GetMoveDir();
            float speedWeaken = 1f;
            float speed = 0f;

            if (m_kPlayer.status.jump) {
                if (m_bBounceForceMove) {
                    dir = m_vecBounceForceMoveDir;
                }
                else if (!m_bForceJump) {
                    // Air decay starts when the key is released or the input points against the
                    // takeoff direction (negative dot). With PLAYER_JUMP_MOVE_SLOW_TIME 0.5, after
                    // 0.25 seconds speedWeaken is 0.5, and at zero air movement stops.
                    if (!keyDown || m_bIsJumpPressReverse || Vector3.Dot(dir, m_moveDirBeforeJump) < 0) {
                        m_bIsJumpPressReverse = true;
                        m_fReverseMoveTick += Time.deltaTime;
                        speedWeaken -= m_fReverseMoveTick / GameSetting.PLAYER_JUMP_MOVE_SLOW_TIME;
                        if (speedWeaken <= 0) {
                            m_kPlayer.status.move = false;
                            return;
                        }
                    }
                    // Normal jumps keep the takeoff direction. Only bounce and forced jumps steer
                    // mid-air.
                    dir = m_moveDirBeforeJump;
                }
            } else if (ps.climb && !m_kPlayer.characterControler.isGrounded) {
                // Ladder input turns into vertical motion. Input equal to the ladder's forward
                // gives no horizontal part and y -1, while the opposite input gives -2 × forward
                // and y +1.
                float scalar = -Vector3.Dot(dir, m_goLadder.transform.forward);
                dir -= m_goLadder.transform.forward;
                dir = new Vector3(dir.x, scalar, dir.z);
            }

            if (m_bBounceForceMove) {
                speed = m_fBounceForceSpeed;
                DebugInfo = "BFM = " + speed;
            }
            else {
                speed = GetSpeed(dir) * speedWeaken;
                DebugInfo += " " + speedWeaken;
            }
            int maxSpeed = 16;
            //防作弊逻辑
            if (!m_bBounceForceMove && !MainPlayer.singleton.buffManager.HasBuff(805000)) {
                // Speeds above 16 or below zero are reported, unless moving under a bounce force
                // or holding buff 805000.
                if (speed > maxSpeed || speed < 0E+0) {
                    AntiCheatManager.ReportError((int)AntiCheatManager.ErrorType.ErrorSpeed, speed.ToString(), true);
                }
            }

            if (m_hitBackSpeed) {
                // Slowdown is the summed knockback speed as a share of forward walk speed. A sum
                // of 2 against speed 5 cuts 40%, but never below m_decelerationLimitSpeed.
                float val = m_fCurHitBackSpeed / m_kPlayer.standMoveForwardSpeed;
                speed -= speed * val;
                if (speed < m_decelerationLimitSpeed) {
                    speed = m_decelerationLimitSpeed;
                }
            }

            // In the air, movement is applied only with a known order. UNKNOWN moves nothing.
            if (ps.jump && m_strJumpMoveOrder == JUMP_MOVE_ORDER_MOVE_FIRST) {
                Vector3 offset = speed * Time.smoothDeltaTime * dir;
                m_kPlayer.Move(offset, true);
            }

            //流氓了。。 先跳就一直动
            if (ps.jump && m_strJumpMoveOrder == JUMP_MOVE_ORDER_JUMP_FIRST) {
                Vector3 offset = speed * Time.smoothDeltaTime * dir;
                m_kPlayer.Move(offset, true);
            }

            // On the ground the offset is applied every frame the key is held, using the live
            // direction and speed.
            if (!ps.jump) {
                Vector3 offset = speed * Time.smoothDeltaTime * dir;
                DebugInfo = DebugInfo + " " + ExtendFuncHelper.ToStrFloat(offset);
                m_kPlayer.Move(offset, true);											
            }
        }
    }

    /// <summary>
    /// Crouching players stand up instead of jumping. Otherwise the order is first jump, then
    /// second jump, then fly when the player can fly.
    /// </summary>
    void OnJumpKeyDown() {
        if (!canControl) {
            return;
        }

        if (MainPlayer.singleton.ForbidJump) {
            return;
        }

        GameDispatcher.Dispatch("mainplayer_be_controlled");
        if (m_kPlayer.status.move) {
            m_strJumpMoveOrder = JUMP_MOVE_ORDER_MOVE_FIRST;
        } else {
            m_strJumpMoveOrder = JUMP_MOVE_ORDER_JUMP_FIRST;
        }
        if (m_kPlayer.status.crouch) {
            OnStandKeyDown();
        } else if (!m_kPlayer.status.jump && !m_kPlayer.canFly) {
            m_kPlayer.Jump();
            if (m_kPlayer.status.jump) {
                // A jump started while moving keeps moving after key release. OnMoveKeyPressUpdate
                // then runs the decay toward a stop.
                m_bIsForceMove = m_kPlayer.status.move;
                jumpStatus = JumpStatus.JUMP_UP;
                if (m_kPlayer.status.climb) {
                    m_moveDirBeforeJump = m_goLadder.transform.forward;
                } else {
                    m_moveDirBeforeJump = GetMoveDir();
                }
                // The start speed uses GRAVITY_JUMPUP directly. Gravity 20 and a max height of
                // 1.25 give sqrt(50), about 7.07.
                jumpStartSpeed = Mathf.Sqrt(2 * GameSetting.GRAVITY_JUMPUP * m_kPlayer.jumpMaxHeight);
            }
        } else if (m_kPlayer.canJump2 && !m_kPlayer.status.jump2 && !m_kPlayer.canFly) {
            m_kPlayer.Jump2();
            if (m_kPlayer.status.jump2) {
                m_bIsForceMove = m_kPlayer.status.move;
                m_bIsJumpPressReverse = false;
                // The second jump restarts the rise timer and clears the reverse decay, so it gets
                // full air speed in the new direction.
                jumpUpTick = 0f;
                jumpStatus = JumpStatus.JUMP_UP;
                m_moveDirBeforeJump = GetMoveDir();
                jumpStartSpeed = Mathf.Sqrt(2 * GameSetting.GRAVITY_JUMPUP * m_kPlayer.jump2MaxHeight);
            }
        } else if (m_kPlayer.canFly) {
            m_kPlayer.Fly();
            m_kPlayer.skillMgr.flm.flydown = false;
            m_kPlayer.skillMgr.flm.flyup = true;
            GameDispatcher.Dispatch("player_fly_up");
        }
        // Set on every press that passes the guards, so UpdateFly keeps running while the button
        // is held.
        FlyManager.isflybtnDown = true;
    }

    void OnJumpKeyUp() {
        if (!canControl) {
            return;
        }

        if (MainPlayer.singleton.ForbidJump) {
            return;
        }

        GameDispatcher.Dispatch("mainplayer_be_controlled");
        // Releasing jump while flying switches the fly state to descending. UpdateFly then lowers
        // the player until grounded.
        if (m_kPlayer.status.fly) {
            m_kPlayer.skillMgr.flm.flydown = true;
            m_kPlayer.skillMgr.flm.flyup = false;
            GameDispatcher.Dispatch("player_fly_end");
        }
        FlyManager.isflybtnDown = false;
    }

    void OnStandKeyDown() {
        if (!canControl) {
            return;
        }

        GameDispatcher.Dispatch("mainplayer_be_controlled");
        // Called directly by ForceJump and OnJumpKeyDown when crouching, so it repeats the control
        // check itself.
        if (!m_kPlayer.status.stand) {
            m_kPlayer.Stand(true, true);

        }
    }

    void OnCrouchKeyDown() {
        if (!canControl) {
            return;
        }

        GameDispatcher.Dispatch("mainplayer_be_controlled");
        if (!m_kPlayer.status.crouch) {
            m_kPlayer.Crouch();
        }

    }

    void OnReloadKeyDown() {
        if (!canControl) {
            return;
        }

        if (m_kPlayer.ForbidReload) {
            return;
        }

        GameDispatcher.Dispatch("mainplayer_be_controlled");
        PlayerStatus ps = m_kPlayer.status;
        // Reloading is refused while already reloading, switching, firing or holding either fire
        // key.
        if (!ps.reload && !ps.switchWeapon && !ps.fire && !GetCtrlMark("input_fire_start")) {
            m_kPlayer.curWeapon.ReloadAmmo();
        }
    }

    void OnSwitchKeyDown(string strWeaponName) {
        if (!canControl) {
            return;
        }

        if (m_kPlayer.ForbidSwitch) {
            return;
        }

        GameDispatcher.Dispatch("mainplayer_be_controlled");
        PlayerStatus ps = m_kPlayer.status;
        // StopFire is called only when neither the fire status nor the fire mark is set. The
        // switch itself always goes ahead.
        if (!ps.fire && !GetCtrlMark("input_fire_start")) {
            m_kPlayer.curWeapon.StopFire();
        }
        m_kPlayer.SwitchWeapon(strWeaponName, true, false, true);
    }

    void OnEnableGunScope(bool bEnable) {
        if (!canControl) {
            return;
        }

        GameDispatcher.Dispatch("mainplayer_be_controlled");
        if (bEnable) {
            m_kPlayer.weaponMgr.curWeapon.OnZoomIn();
        } else {
            m_kPlayer.weaponMgr.curWeapon.OnZoomOut();
        }
    }

    void OnFireGrande(bool keyDown) {
        if (!canControl) {
            return;
        }

        GameDispatcher.Dispatch("mainplayer_be_controlled");

        if (keyDown) {
            // The grenade mark is set only when the switch to a grenade succeeded. A release
            // without a successful press therefore does nothing.
            if (m_kPlayer.SwitchGrenade()) {
                SetCtrlMark("input_fire_greande_start", true);
                m_kPlayer.curWeapon.OnFireKeyDown();
                GameDispatcher.Dispatch<BasePlayer, bool>("mainplayer_input_fire", m_kPlayer, true);
            }
        } else if (GetCtrlMark("input_fire_greande_start")) {
            SetCtrlMark("input_fire_greande_start", false);
            m_kPlayer.curWeapon.OnFireKeyUp();
            GameDispatcher.Dispatch<BasePlayer, bool>("mainplayer_input_fire", m_kPlayer, false);
        }
    }

    void OnFireFlashBomb(bool keyDown) {
        if (!canControl) {
            return;
        }

        GameDispatcher.Dispatch("mainplayer_be_controlled");

        if (keyDown) {
            // Same press and release pairing as grenades, tracked under its own mark.
            if (m_kPlayer.SwitchFlashBomb()) {
                SetCtrlMark("input_fire_flashbomb_start", true);
                m_kPlayer.curWeapon.OnFireKeyDown();
                GameDispatcher.Dispatch<BasePlayer, bool>("mainplayer_input_fire", m_kPlayer, true);
            }
        } else if (GetCtrlMark("input_fire_flashbomb_start")) {
            SetCtrlMark("input_fire_flashbomb_start", false);
            m_kPlayer.curWeapon.OnFireKeyUp();
            GameDispatcher.Dispatch<BasePlayer, bool>("mainplayer_input_fire", m_kPlayer, false);
        }
    }

    /// <summary>
    /// Has no canControl check, so the UI can cancel firing even when the player cannot be
    /// controlled.
    /// </summary>
    void OnCancleFire() {
        if (m_kPlayer.curWeapon != null) {
            m_kPlayer.curWeapon.OnCancleFire();
        }
    }
    #endregion

    /// <summary>
    /// The dmm model and the normal model each use their own rotation handling for mouse or
    /// keyboard deltas.
    /// </summary>
    public void LookRotate(float xDelta, float yDelta) {
        if (!canControl) {
            return;
        }

        if (m_kPlayer.isDmmModel) {
            m_kPlayer.DmmLookRotate(xDelta, yDelta);
        } else {
            m_kPlayer.KeyboardLookRotate(xDelta, yDelta);
        }
    }

    public void TouchLookRotate(float pitch, float yaw) {
        if (!canControl) {
            return;
        }

        if (m_kPlayer.isDmmModel) {
            m_kPlayer.DmmTouchLookRotate(pitch, yaw);
        } else {
            m_kPlayer.TouchLookRotate(pitch, yaw);
        }
    }
    #region 飞行系统
    EptFloat flySpeed = 0f;
    #endregion
    /// <summary>
    /// Overwritten by GetSpeed and OnMoveKeyPressUpdate with the last direction, speed and offset
    /// used for movement.
    /// </summary>
    public string DebugInfo = "";
}
