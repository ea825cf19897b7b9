using UnityEngine;

/// <summary>
/// The first-person view of a teammate being watched: while watching it stands in for that player
/// under the player's id (the server's moves, shots and reloads of the player come to it), shows
/// first-person arms and weapons, and carries the scene camera. EndWatch gives the id and the view back
/// to the player (RecoverView); Leave does so when the player leaves the battle.
/// </summary>
public class FPWatchPlayer : ServerPlayer
{
    /// <summary>
    /// Set by every constructor call, so it points at the most recently created instance.
    /// </summary>
    public static FPWatchPlayer singleton;

    /// <summary>
    /// Kept even while the player is not ready, so a later StartWatch for it can go ahead;
    /// StopWatch clears it.
    /// </summary>
    private BasePlayer m_relatePlayer;
    private bool m_isWatching;
    private bool m_isSwitchViewDone;
    /// <summary>
    /// Checked together with m_isWatching wherever the first-person camera is switched on.
    /// </summary>
    private bool m_bForbidMainCam;
    /// <summary>
    /// Stops LoadModel from starting a second load while one is still in flight.
    /// </summary>
    private bool m_loading;
    /// <summary>
    /// This object's own server data, taken in the constructor and put back by StopWatch after
    /// watching has borrowed another player's.
    /// </summary>
    private PlayerServerData m_ownServerData;

    private Transform m_transMainPlayerCameraSlot;
    private Camera m_cameraMainPlayer;
    private Animation m_kCameraAnimation;
    private bool m_bCameraMoveAniPlaying;
    private bool m_bCameraIdleAniPlaying;
    /// <summary>
    /// Base scene field of view that SetSceneFov scales; only SetFov changes it.
    /// </summary>
    private float m_sceneFov = GameSetting.FOV_SCENE_CAMERA_DEFAULT;

    public FPWatchPlayer()
    {
        // Taken here, before any StartWatch can replace m_kServerData with the watched player's
        // data.
        m_ownServerData = m_kServerData;
        singleton = this;
    }

    /// <summary>The player being watched (or waited for until its model is loaded).</summary>
    public BasePlayer relatePlayer { get { return m_relatePlayer; } }
    public bool isWatching { get { return m_isWatching; } }
    /// <summary>Arms, weapon and camera are in place.</summary>
    public bool isSwitchViewDone { get { return m_isSwitchViewDone; } }
    public bool cameraMoveAniPlaing { get { return m_bCameraMoveAniPlaying; } }
    public bool cameraIdleAniPlaying { get { return m_bCameraIdleAniPlaying; } }

    /// <summary>A story hides the first-person camera while it plays.</summary>
    public bool ForbidMainCam
    {
        get { return m_bForbidMainCam; }
        set
        {
            m_bForbidMainCam = value;
            if (m_cameraMainPlayer != null)
            {
                // Turns the camera on only while watching; clearing the flag re-enables it only
                // during a watch.
                m_cameraMainPlayer.enabled = m_isWatching && !value;
            }
        }
    }

    /// <summary>
    /// Starts watching player in first person; a player whose model is not loaded yet is watched as
    /// soon as it is (OtherPlayer calls this again then).
    /// </summary>
    public void StartWatch(BasePlayer player)
    {
        if (player == null || player == this || player is MainPlayer)
        {
            return;
        }
        // Switching straight to another player first hands the old one back.
        if (m_isWatching && m_relatePlayer != player)
        {
            EndWatch();
        }
        m_relatePlayer = player;
        // Stops here if the player has no object or server data yet (it stays remembered) or if a
        // watch is already running.
        if (player.gameObject == null || player.serverData == null || m_isWatching)
        {
            return;
        }

        m_isWatching = true;
        m_isSwitchViewDone = false;
        // From here on this object reads the watched player's server data; StopWatch puts
        // m_ownServerData back.
        m_kServerData = player.serverData;
        isSwitchFPV = true;
        player.isSwitchFPV = true;
        player.TryToDetachSceneCamera();
        // Registers this object under the watched player's id; Leave puts the real player back
        // under it.
        WorldManager.singleton.SetPlayerById(player.PlayerId, this);
        ReActive();
        SetItemRoleLine();
        m_iModelType = GameConst.ROLE_TYPE_NEW;
        // Always a default arm model, the girl variant when isGirl is true.
        m_strModel = isGirl ? GameConst.ROLE_DEFAULT_ARM_MODEL_GIRL : GameConst.ROLE_DEFAULT_ARM_MODEL;

        // Layout handed to SetPosNow: x, y, z, then 0, the player's yaw, 0, so only the heading is
        // copied.
        float[] pos = new float[] { player.position.x, player.position.y, player.position.z, 0f, player.eulerAngle.y, 0f };
        player.SetActive(false);
        // The loaded model is named after its model string, so a matching name means the arms can
        // be reused at once without loading.
        if (gameObject != null && gameObject.name == m_strModel)
        {
            OnModelReady(pos);
        }
        else
        {
            LoadModel(pos);
        }
    }

    /// <summary>
    /// Stops watching; the watched player gets its id and its own model back.
    /// </summary>
    public void EndWatch()
    {
        // Taken before StopWatch clears them.
        BasePlayer player = m_relatePlayer;
        bool wasWatching = m_isWatching;
        StopWatch();
        // A released player gets nothing back, and neither does one that was only waiting for its
        // model.
        if (wasWatching && player != null && !player.released)
        {
            player.RecoverView(this);
        }
    }

    /// <summary>
    /// The watched player left: stops watching and hands back the real player, without rebuilding
    /// its view.
    /// </summary>
    public BasePlayer Leave()
    {
        // Taken before StopWatch clears them.
        BasePlayer player = m_relatePlayer;
        bool wasWatching = m_isWatching;
        StopWatch();
        // Only the id mapping and the FPV flag are restored; this method does not reactivate the
        // player's object or rebuild its view.
        if (wasWatching && player != null)
        {
            WorldManager.singleton.SetPlayerById(player.PlayerId, player);
            player.isSwitchFPV = false;
        }
        // Also returns a player that was only waiting, or null if there was none.
        return player;
    }

    public void Release()
    {
        // Leave runs first so the id goes back to the real player before this object is released.
        Leave();
        Release(true);
    }

    public override void Release(bool releaseGO)
    {
        base.Release(releaseGO);
        if (releaseGO)
        {
            // These belonged to the released GameObject; SetGO sets them again for a new model.
            m_cameraMainPlayer = null;
            m_kCameraAnimation = null;
            m_transMainPlayerCameraSlot = null;
        }
    }

    public void EnableMainPlayerCamera(bool value)
    {
        if (m_cameraMainPlayer != null)
        {
            // On only when asked, while watching and not forbidden.
            m_cameraMainPlayer.enabled = value && m_isWatching && !m_bForbidMainCam;
        }
        // Turning this camera on also turns the main player's camera off; turning it off never
        // turns that one back on.
        if (value && m_isWatching && MainPlayer.singleton != null)
        {
            MainPlayer.singleton.EnableMainPlayerCamera(false);
        }
    }

    /// <summary>
    /// Narrows (factor below 1) or restores the view, for a gun's sight.
    /// </summary>
    public void SetSceneFov(float factor)
    {
        if (m_isWatching && SceneCamera.singleton != null)
        {
            // Example: m_sceneFov 60 with factor 0.5 gives the scene camera 30; factor 1 restores
            // 60.
            SceneCamera.singleton.fieldOfView = m_sceneFov * factor;
        }
        if (m_cameraMainPlayer != null)
        {
            // The first-person camera is scaled even when no watch is running.
            m_cameraMainPlayer.fieldOfView = GameSetting.FOV_MAINPLAYER_CAMERA * factor;
        }
    }

    public override void SetFov(float fov)
    {
        // Stores the new base and reapplies it at factor 1, which also drops any sight zoom.
        m_sceneFov = fov;
        SetSceneFov(1f);
    }

    public override void AttachSceneCamera()
    {
        // Nothing happens before SetGO has made the camera slot.
        if (SceneCamera.singleton == null || m_transSceneCameraSlot == null)
        {
            return;
        }
        SceneCamera.singleton.SetParent(m_transSceneCameraSlot, true);
        SceneCamera.singleton.fieldOfView = m_sceneFov;
        SceneCamera.singleton.enableCamera = true;
        if (m_cameraMainPlayer != null)
        {
            // Registered with the scene camera's shake so it shakes too; StopWatch removes it.
            SceneCamera.singleton.cameraShake.AddCamera(m_cameraMainPlayer, true, m_cameraMainPlayer.transform.parent);
        }
    }

    public override void UpdateGameObjectLayer()
    {
        if (gameObject != null)
        {
            // The main-player layer is what the first-person camera's culling mask selects.
            gameObject.ApplyLayer(GameSetting.LAYER_VALUE_MAIN_PLAYER);
        }
    }

    public override void WeaponAttachComplete()
    {
        base.WeaponAttachComplete();
        // The weapon may have been released or changed by the time attaching finishes.
        if (released || curWeapon == null)
        {
            return;
        }
        curWeapon.ApplyMainPlayerLayer();
        // Both flags reset because the new weapon brings its own clips.
        m_bCameraMoveAniPlaying = false;
        m_bCameraIdleAniPlaying = false;
        // Starts loading the new weapon's camera clips; until they arrive PlayCameraAni returns
        // false for them.
        LoadCameraAni(curWeapon.weaponConfigLine.CameraWalkAni);
        LoadCameraAni(curWeapon.weaponConfigLine.CameraIdleAni);
    }

    public void PlayCameraWalkAni()
    {
        // Walk and idle are exclusive: each clears the other's flag before playing.
        m_bCameraIdleAniPlaying = false;
        m_bCameraMoveAniPlaying = PlayCameraAni(curWeapon != null ? curWeapon.weaponConfigLine.CameraWalkAni : null) || m_kCameraAnimation != null;
    }

    public void PlayCameraIdleAni()
    {
        // Unlike the walk variant, does nothing at all without a current weapon.
        if (curWeapon == null)
        {
            return;
        }
        m_bCameraMoveAniPlaying = false;
        m_bCameraIdleAniPlaying = PlayCameraAni(curWeapon.weaponConfigLine.CameraIdleAni) || m_kCameraAnimation != null;
    }

    public void StopCameraWalkAni()
    {
        m_bCameraMoveAniPlaying = false;
        // Only the flag and the clip speed change, so the pose is held where it is.
        FreezeCameraAni(curWeapon != null ? curWeapon.weaponConfigLine.CameraWalkAni : null);
    }

    public void StopCameraIdleAni()
    {
        m_bCameraIdleAniPlaying = false;
        FreezeCameraAni(curWeapon != null ? curWeapon.weaponConfigLine.CameraIdleAni : null);
    }

    protected override void SetGO(GameObject go)
    {
        base.SetGO(go);
        m_arrBehaviour = go.GetComponentsInChildren<Behaviour>();
        // Uses the same GameSetting scene camera offsets as the main player.
        m_transSceneCameraSlot.localPosition = GameSetting.MAIN_PLAYER_SCENECAMERA_LOCALPOS;
        m_transSceneCameraSlot.localEulerAngles = GameSetting.MAIN_PLAYER_SCENECAMERA_LOCALROT;

        m_transMainPlayerCameraSlot = go.transform.CreateChildIfNotExisted("Slot_MainPlayerCamera").transform;
        // No configData, or a zero vector in it, falls back to the GameSetting default; the
        // rotation below follows the same rule.
        m_transMainPlayerCameraSlot.localPosition = configData != null && configData.MPCameraSlot != Vector3.zero ? configData.MPCameraSlot : GameSetting.MAIN_PLAYER_CAMERA_LOCALPOS;
        m_transMainPlayerCameraSlot.localEulerAngles = configData != null && configData.MPCameraSlotRot != Vector3.zero ? configData.MPCameraSlotRot : GameSetting.MAIN_PLAYER_CAMERA_LOCALROT;
        Transform camTrans = m_transMainPlayerCameraSlot.CreateChildIfNotExisted("MainPlayerCamera").transform;
        camTrans.ResetLocal();
        m_cameraMainPlayer = camTrans.gameObject.AddMissingComponent<Camera>();
        m_cameraMainPlayer.fieldOfView = GameSetting.FOV_MAINPLAYER_CAMERA;
        m_cameraMainPlayer.nearClipPlane = GameSetting.MAINPLAYER_CAMERA_NEARPLANE;
        m_cameraMainPlayer.farClipPlane = GameSetting.MAINPLAYER_CAMERA_FARPLANE;
        m_cameraMainPlayer.cullingMask = GameSetting.LAYER_MASK_MAIN_PLAYER;
        m_cameraMainPlayer.depth = GameSetting.CAMERA_DEEPTH_MAINPLAYER_CAMERA;
        // A depth-only clear keeps what lower-depth cameras drew and draws the arms over it.
        m_cameraMainPlayer.clearFlags = CameraClearFlags.Depth;
        // Starts off; EnableMainPlayerCamera turns it on from OnModelReady.
        m_cameraMainPlayer.enabled = false;
        m_kCameraAnimation = camTrans.gameObject.AddMissingComponent<Animation>();
        // Clips play only when PlayCameraAni asks for them.
        m_kCameraAnimation.playAutomatically = false;

        // A watch controller bound to this player becomes its m_kPlayerController.
        FPWatchPlayerController controller = go.AddMissingComponent<FPWatchPlayerController>();
        controller.enabled = true;
        controller.BindPlayer(this);
        m_kPlayerController = controller;
        UpdateGameObjectLayer();
    }

    private void LoadModel(float[] pos)
    {
        // A second call during a load is ignored, including its position, and the first load's
        // callback places the arms.
        if (m_loading)
        {
            return;
        }
        m_loading = true;
        string model = m_strModel;
        ResourceManager.LoadBattlePrefab(GetRolePrefablPath(m_iModelType, model), (GameObject go, uint crc) =>
        {
            // Cleared first so a failed load does not block later loads.
            m_loading = false;
            if (go == null)
            {
                Logger.Error("FPWatchPlayer model load failed, " + model);
                return;
            }
            go.name = model;
            // The loaded model is discarded if watching has ended or another model is wanted by
            // the time it arrives.
            if (!m_isWatching || model != m_strModel)
            {
                Object.Destroy(go);
                return;
            }
            // Any old model is unregistered and destroyed before the new one takes its place.
            if (gameObject != null)
            {
                WorldManager.singleton.UnRegisterPlayerGOHash(gameObject.GetHashCode());
                DestroyPlayerOldModel();
            }
            SetGO(go);
            OnModelReady(pos);
        }, EResType.Battle);
    }

    /// <summary>
    /// The arms are there: put them where the watched player stands, take the camera and its weapon.
    /// </summary>
    private void OnModelReady(float[] pos)
    {
        // Activate and place first, register the object hash, then take the cameras, and only then
        // apply state and weapon.
        SetActive(true);
        SetPosNow(pos);
        WorldManager.singleton.RegisterPlayerGOHash(gameObject.GetHashCode(), this);
        AttachSceneCamera();
        EnableMainPlayerCamera(true);
        SetState(serverData.state, false);
        // serverData is the watched player's here, so the weapon matches the gun that player
        // holds.
        SwitchWeapon(serverData.propWeapon(EActorProp.cur_weapon_id), false, true, true);
        // Set last, once arms, weapon and camera are all in place.
        m_isSwitchViewDone = true;
    }

    private void StopWatch()
    {
        // Flags, queued actions and tweening are cleared so nothing of the watched player carries
        // over.
        m_isWatching = false;
        m_isSwitchViewDone = false;
        m_relatePlayer = null;
        isSwitchFPV = false;
        m_actQueue.Clear();
        m_tweening = false;
        if (m_posTweener != null)
        {
            m_posTweener.enabled = false;
        }
        if (m_cameraMainPlayer != null)
        {
            if (SceneCamera.singleton != null)
            {
                SceneCamera.singleton.cameraShake.RemoveCamera(m_cameraMainPlayer);
            }
            m_cameraMainPlayer.enabled = false;
        }
        TryToDetachSceneCamera();
        if (gameObject != null)
        {
            // The arm model is only hidden, not destroyed, so the next StartWatch can reuse it.
            WorldManager.singleton.UnRegisterPlayerGOHash(gameObject.GetHashCode());
            SetActive(false);
        }
        if (m_kWeaponMgr != null)
        {
            // Only the weapon models go; the arms stay for reuse.
            m_kWeaponMgr.ReleaseWeapon();
        }
        // Put back last; from here this object works with its own data again.
        m_kServerData = m_ownServerData;
    }

    private void LoadCameraAni(string aniName)
    {
        // A clip already added is not loaded again, so reattaching the same weapon costs nothing.
        if (m_kCameraAnimation == null || string.IsNullOrEmpty(aniName) || m_kCameraAnimation.GetClip(aniName) != null)
        {
            return;
        }
        ResourceManager.LoadAnimation(PathHelper.GetCameraAni(aniName), (AnimationClip clip) =>
        {
            // Checked again in the callback because another load of the same name may have
            // finished first or the camera may be gone.
            if (clip != null && m_kCameraAnimation != null && m_kCameraAnimation.GetClip(aniName) == null)
            {
                // Looping, so walk and idle keep cycling until frozen.
                clip.wrapMode = WrapMode.Loop;
                m_kCameraAnimation.AddClip(clip, aniName);
            }
        });
    }

    private bool PlayCameraAni(string aniName)
    {
        if (m_kCameraAnimation == null || string.IsNullOrEmpty(aniName))
        {
            return false;
        }
        AnimationState state = m_kCameraAnimation[aniName];
        // False while the clip is still loading.
        if (state == null)
        {
            return false;
        }
        // Speed 1 undoes an earlier freeze, so the clip continues from the held pose.
        state.speed = 1f;
        // Crossfades over 0.3 seconds from whatever clip was playing.
        m_kCameraAnimation.CrossFade(aniName, 0.3f);
        return true;
    }

    /// <summary>
    /// Holds the clip where it is, so playing it again goes on from the same pose.
    /// </summary>
    private void FreezeCameraAni(string aniName)
    {
        if (m_kCameraAnimation == null || string.IsNullOrEmpty(aniName))
        {
            return;
        }
        AnimationState state = m_kCameraAnimation[aniName];
        if (state != null)
        {
            state.speed = 0f;
        }
    }
}
