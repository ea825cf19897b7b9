/*
 * Drives the scene camera through one active camera mode at a time. FollowPlayer, LookKiller and
 * LookMainPlayerDeadPoint start a shared mode instance and store it in m_cm. LateUpdate and the
 * drag, rotate and touch inputs are forwarded to that mode only while m_run is set. Stop and
 * StopControl both halt the mode and clear m_run. CameraModeBase supplies empty hooks, keeps
 * height, distance and the drag flag, and turns touch input into a drag.
 */
using UnityEngine;

/// <summary>
/// 场景摄像机控制器，用于更改摄像机的位置，使其跟随主角
/// </summary>
public class SceneCameraController : MonoBehaviour
{
    public static SceneCameraController singleton;
    private bool m_run = false;
    private CameraModeBase m_cm = null;

    void Awake()
    {
        // The most recent Awake sets singleton, and OnDestroy does not clear it.
        singleton = this;
    }
    public void Stop()
    {
        m_run = false;
        if (m_cm != null)
        {
            m_cm.Stop();
        }
    }
    /// <summary>
    /// 跟随玩家
    /// </summary>
    /// <param name="player">玩家</param>
    /// <param name="height">相对于玩家的高度</param>
    /// <param name="distance">相对于玩家的距离</param>
    public void FollowPlayer(BasePlayer player, float height, float distance, bool isDragable, bool isReLocal)
    {
        // Each mode comes from its GetInstance; the new mode replaces m_cm without a Stop call on
        // the previous one.
        CameraModeFollowPlayer cm = CameraModeFollowPlayer.GetInstance();
        cm.Run(player, height, distance, isDragable, isReLocal);
        m_run = true;
        m_cm = cm;
    }
    /// <summary>
    /// 固定在玩家死亡点
    /// </summary>
    private void LookFixedPoint(Vector3 targetPos, Vector3 forward)
    {
        CameraModeFixPoint cmf = CameraModeFixPoint.GetInstance();
        cmf.Run(targetPos, forward, 2, 6);
        m_run = true;
        m_cm = cmf;
    }
    /// <summary>
    /// 观看座位死亡
    /// </summary>
    public void LookMainPlayerDeadPoint () 
    {
        // Returns without change unless the dead-player camera slot exists and the main player is
        // dying. Camera switching is stopped before the camera fixes on the death position and
        // facing.
        if(Singleton<DeadPlayer>.Instance.sceneCameraSlot == null)
            return;
        if (MainPlayer.singleton == null || MainPlayer.singleton.isDying == false)
        {
            return;
        }
        WorldManager.singleton.CameraSwitcher.StopSwitching();
        Vector3 targetPos = MainPlayer.singleton.diePos;
        Vector3 forward = MainPlayer.singleton.dieFace;
        LookFixedPoint(targetPos, forward);
    }
    /// <summary>
    /// 看着主角
    /// </summary>
    /// <param name="centerPos">相对于角色位置的坐标偏移</param>
    /// <param name="player">角色</param>
    public void LookKiller(Vector3 centerPos, BasePlayer player)
    {
        CameraModeLookPlayer cm = CameraModeLookPlayer.GetInstance();
        cm.Run(centerPos,player, 0,GameSetting.configGameSettingLine.WatchDeadCameraDis);
        m_cm = cm;
        m_run = true;
    }
    public void StopControl()
    {
        if (m_cm != null)
        {
            m_cm.Stop();
        }
        m_run = false;
    }
    public void OnDrag(float x, float y)
    {
        if (!m_run) return;
        if (m_cm != null)
        {
            m_cm.OnDrag(x, y);
        }
    }
    public void OnRotate(float x, float y)
    {
        if (!m_run) return;
        if (m_cm != null)
        {
            m_cm.OnRotate(x, y);
        }
    }
    public void OnTouch(float pitch, float yaw)
    {
        if (!m_run) return;
        if (m_cm != null)
        {
            m_cm.OnTouch(pitch, yaw);
        }
    }
    void LateUpdate()
    {
        if (!m_run) return;
        if (m_cm != null)
        {
            m_cm.LateUpdate();
        }
    }
    public void SetEnableDrag(bool isEnable)
    {
        // SetEnableDrag and SetDir act on the stored mode even while m_run is false.
        if (m_cm != null)
        {
            m_cm.isDragable = isEnable;
        }
    }
    public void SetDir(Vector3 dir)
    {
        if (m_cm != null)
        {
            m_cm.SetDir(dir);
        }
    }
    void OnDestroy()
    {
        if (SceneCamera.singleton != null)
        {
            // Releases the shared SceneCamera when this controller is destroyed.
            SceneCamera.singleton.Release();
        }
    }
}
class CameraModeBase
{
    protected float m_height;       //相机高度
    protected float m_distance;     //相机距离
    protected bool m_bIsDragable;    //是否可拖动
    public virtual void Stop()
    {

    }
    protected void Run(float height, float distance)
    {
        // Stores height and distance for subclasses to read.
        m_height = height;
        m_distance = distance;
    }
    public virtual void OnDrag(float x, float y)
    {

    }
    public virtual void LateUpdate()
    {

    }
    public virtual void OnRotate(float x, float y)
    {

    }
    public virtual void OnTouch(float pitch, float yaw)
    {
        // Touch becomes a drag with yaw as x and negated pitch as y, so a mode that overrides only
        // OnDrag also gets touch input.
        OnDrag(yaw, -pitch);
    }
    public virtual bool isDragable
    {
        get { return m_bIsDragable; }
        set { m_bIsDragable = value; }
    }
    public virtual void SetDir(Vector3 dir)
    {

    }
}
