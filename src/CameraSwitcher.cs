/*
 * Moves the scene camera after the main player dies and while a dead player spectates teammates.
 * The constructor subscribes to two dispatcher events, and Release removes them and releases the
 * shared DeadPlayer singleton. PlayMainPlayerDeadSwitch derives a rotation center, a source and a
 * target position from the death data. When the corpse model is shown, it also arms m_bStart and
 * m_focusKillerTick, and Update, called each frame, then pulls the camera back to the target and
 * hands over to LookKiller until the follow time runs out. StopSwitching and a partner switch
 * cancel that timed state, and ChangeViewMode re-runs the partner switch with the stored partner
 * ID.
 */
using UnityEngine;

/// <summary>
/// Desc:相机切换器
/// </summary>
public class CameraSwitcher
{
    //玩家死亡的相机切换数据
    private PlayerDeadCameraSwitchData m_kData;

    //切换中的锁定
    private bool m_bStart = false;

    //目标位置
    private Vector3 m_cameraTargetPos;
    //源位置
    private Vector3 m_cameraSourcePos;
    //旋转中心点
    private Vector3 m_cameraRotCenterPos;

    //是否到达目标后的旋转
    private bool m_bIsArriveTarget = false;
    //是否第一人称视角
    private bool m_bIsFirstPersonView = false;
    //队友ID
    private int m_kPartnerID;
    //是否震动
    private bool m_bIsShake;

    /// <summary>
    /// Seconds since the timed killer focus began; -1 means no focus is running.
    /// PlayMainPlayerDeadSwitch sets it to 0 only when the model is shown.
    /// </summary>
    private float m_focusKillerTick = -1f;

    public CameraSwitcher(bool deadPlayer = true)
    {
        Init(deadPlayer);
    }

    private void Init(bool deadPlayer)
    {
        // Release removes these same two handlers, so each constructed instance needs Release to
        // stop receiving the events.
        GameDispatcher.AddEventListener<int>("game_switch_camera_to_partner", SwitchCameraToPartner);
        GameDispatcher.AddEventListener<bool>("game_switch_camera_change_first_person_view", ChangeViewMode);
    }

    public void Release()
    {
        GameDispatcher.RemoveEventListener<int>("game_switch_camera_to_partner", SwitchCameraToPartner);
        GameDispatcher.RemoveEventListener<bool>("game_switch_camera_change_first_person_view", ChangeViewMode);
        Singleton<DeadPlayer>.Instance.Release();
    }

    /// <summary>
    /// Cancels the timed death move and leaves first-person watching, if it is active.
    /// </summary>
    public void StopSwitching()
    {
        m_bStart = false;
        m_focusKillerTick = -1f;
        if (FPWatchPlayer.singleton != null && FPWatchPlayer.singleton.isWatching)
        {
            FPWatchPlayer.singleton.EndWatch();
        }
    }

    //开始切换,从上至下俯视，玩家死亡时
    public void PlayMainPlayerDeadSwitch(PlayerDeadCameraSwitchData kData)
    {
        // The main player null check applies only when no first-person watch is active; while
        // watching, the switch goes ahead without the main player.
        if (!FPWatchPlayer.singleton.isWatching)
        {
            if (MainPlayer.singleton == null || MainPlayer.singleton.transform == null)
            {
                return;
            }
        }

        m_kData = kData;

        Vector3 pos = kData.pos;
        Vector3 faceDir;

        // A zero killer position counts as having no killer position, so the victim's own facing
        // is used. Otherwise the camera faces the killer on the XZ plane.
        if (kData.killerPos == Vector3.zero)
        {
            faceDir = kData.face;
        }
        else
        {
            faceDir = VectorHelper.NormalizeXZ(kData.killerPos - pos);
        }

        SceneCamera.singleton.forward = faceDir;

        RaycastHit rayHitInfo;

        float squareHeight = GameSetting.configGameSettingLine.WatchDeadCameraHeight;
        // Lowers the camera under a ceiling with 0.3 clearance. Example: a height setting of 3
        // with a hit at 2.0 gives 1.7, and a hit at 0.2 gives -0.1, which is clamped to 0.
        if (Physics.Raycast(pos, Vector3.up, out rayHitInfo, squareHeight, GameSetting.LAYER_MASK_BUILDING))
        {
            squareHeight = rayHitInfo.distance - 0.3f;
            squareHeight = squareHeight <= 0 ? 0 : squareHeight;
        }

        float squareDis = GameSetting.configGameSettingLine.WatchDeadCameraDis;
        Vector3 rcPos = pos + Vector3.up * squareHeight;

        // Casts backwards from the raised point, away from the facing direction, and shortens the
        // pull-back distance the same way so the camera keeps 0.3 from a wall.
        if (Physics.Raycast(rcPos, -faceDir, out rayHitInfo, squareDis, GameSetting.LAYER_MASK_BUILDING))
        {
            squareDis = rayHitInfo.distance - 0.3f;
            squareDis = squareDis <= 0 ? 0 : squareDis;
        }

        // The center and the source are the same point above the body, so the camera starts there
        // and moves back along the facing direction to the target.
        m_cameraRotCenterPos = pos + Vector3.up * squareHeight;
        m_cameraSourcePos = pos + Vector3.up * squareHeight;
        m_cameraTargetPos = pos + Vector3.up * squareHeight - faceDir * squareDis;

        // Without the model, the camera goes straight to LookKiller at the target and m_bStart
        // stays false, so Update does nothing.
        if (kData.isShowModel == false)
        {
            SceneCameraController.singleton.LookKiller(m_cameraTargetPos, m_kData.killer);
        }
        else
        {
            m_focusKillerTick = 0f;
            //切换UI及显示尸体
            Singleton<DeadPlayer>.Instance.SetData(kData);
            Singleton<DeadPlayer>.Instance.Show(null);

            m_bStart = true;
            m_bIsShake = kData.isShake;
            m_bIsArriveTarget = false;
        }
        // With no killer there is nothing to look at, so the camera is placed at the target and
        // aimed 5 units ahead along the victim's facing.
        if (m_kData.killer == null)
        {
            SceneCamera.singleton.position = m_cameraTargetPos;
            SceneCamera.singleton.LookAt(pos + m_kData.face * 5);
            if (m_bIsShake)
            {
                SceneCamera.singleton.cameraShake.ReShake();
            }
        }

        // A zero disappear time keeps the corpse; any other value releases the DeadPlayer after
        // that timeout.
        if (kData.deadDisappearTime != 0)
        {
           TimerManager.SetTimeOut(kData.deadDisappearTime,() =>
           {
               Singleton<DeadPlayer>.Instance.Release();
           });
        }
    }

    //摄像机切换至队友
    private void SwitchCameraToPartner(int partnerID)
    {
        m_kPartnerID = partnerID;

        // While the main player is alive and hide mode is off, nothing switches. The partner ID
        // has already been stored, so a later ChangeViewMode can reapply it.
        if (MainPlayer.singleton != null && MainPlayer.singleton.alive && !WorldManager.singleton.isHideModeOpen)
        {
            return;
        }

        // Stops the timed death move so that Update no longer moves the camera the partner view
        // now controls.
        m_bStart = false;
        m_focusKillerTick = -1f;

        BasePlayer partner = WorldManager.singleton.GetPlayerById(partnerID);
        if (partner != null && partner.alive)
        {
            // Switching to the main player ends any first-person watch and reattaches the camera
            // to the main player.
            if (partner is MainPlayer)
            {
                if (FPWatchPlayer.singleton != null && FPWatchPlayer.singleton.isWatching)
                {
                    FPWatchPlayer.singleton.EndWatch();
                }
                MainPlayer.singleton.AttachSceneCamera();
            }
            else
            {
                if (m_bIsFirstPersonView)
                {
                    FPWatchPlayer.singleton.StartWatch(partner);
                }
                else
                {
                    // The target is the watch proxy itself, so its related player is read before
                    // EndWatch is called, and the camera is then attached to that player.
                    if (partner is FPWatchPlayer)
                    {
                        partner = FPWatchPlayer.singleton.relatePlayer;
                        FPWatchPlayer.singleton.EndWatch();
                        partner.AttachSceneCamera();
                    }
                    else
                    {
                        // The camera is attached only when the free-view player exists and is not
                        // running; when it is null, nothing is attached.
                        if (FreeViewPlayer.singleton != null && !FreeViewPlayer.singleton.isRuning)
                        {
                            partner.AttachSceneCamera();
                        }
                    }
                }
            }
        }
    }

    //视角模式变更
    private void ChangeViewMode(bool isFirstPersonView)
    {
        m_bIsFirstPersonView = isFirstPersonView;
        SwitchCameraToPartner(m_kPartnerID);
    }

    public void Update()
    {
        if (!m_bStart)
            return;

        // Runs only after PlayMainPlayerDeadSwitch has armed the timer with the model shown.
        m_focusKillerTick += Time.deltaTime;
        // Once the follow time is reached, the focus, the lock and the shake are cleared and the
        // camera controller is stopped.
        if (m_focusKillerTick >= GameSetting.configGameSettingLine.WatchDeadCameraFollowKillerTime)
        {
            m_focusKillerTick = -1f;
            m_bStart = false;
            m_bIsShake = false;
            SceneCameraController.singleton.Stop();
        }

        if (m_kData.killer != null && m_kData.killer.serverData != null && m_kData.killer.alive && m_kData.killer.transform != null && !m_bIsArriveTarget)
        {
            // The camera moves only while the killer is still valid and alive. Example: with a
            // move-back time of 0.5 and a tick of 0.25, the Lerp factor is 0.5, so the camera sits
            // halfway between source and target.
            if (m_focusKillerTick <= GameSetting.configGameSettingLine.WatchDeadCameraMoveBackTime)
            {
                SceneCamera.singleton.position = Vector3.Lerp(m_cameraSourcePos, m_cameraTargetPos, (float)m_focusKillerTick / GameSetting.configGameSettingLine.WatchDeadCameraMoveBackTime);
            }
            else
            {
                // After the move-back time has passed, this branch runs once: it shakes if
                // requested, marks arrival so the branch does not repeat, snaps to the target and
                // starts LookKiller around the center point.
                if (m_bIsShake)
                {
                    SceneCamera.singleton.cameraShake.ReShake();
                }
                m_bIsArriveTarget = true;
                SceneCamera.singleton.position = m_cameraTargetPos;
                SceneCameraController.singleton.LookKiller(m_cameraRotCenterPos, m_kData.killer);
            }
        }
    }
}
