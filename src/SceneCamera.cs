using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle scene's camera: made when a battle scene loads, carried by the player slots and camera
/// modes, shaken by explosions and skills, and released with the scene. Its object also carries the
/// SceneCameraController.
/// </summary>
public class SceneCamera
{
    public static SceneCamera singleton;

    /// <summary>Shake strength at its start, in metres, and its length in seconds.</summary>
    public const float SHAKE_AMPLITUDE = 0.15f;
    public const float SHAKE_TIME = 0.5f;

    private GameObject m_go;
    private Transform m_trans;
    private Camera m_camera;
    private CameraShake m_cameraShake;

    public SceneCamera()
    {
        if (singleton != null)
        {
            singleton.Release();
        }
        m_go = new GameObject("SceneCamera");
        m_trans = m_go.transform;
        m_camera = m_go.AddComponent<Camera>();
        m_camera.fieldOfView = GameSetting.FOV_SCENE_CAMERA_DEFAULT;
        m_camera.cullingMask = ~(GameSetting.LAYER_MASK_MAIN_PLAYER | GameSetting.LAYER_MASK_UI);
        m_go.AddComponent<ShakeDriver>().owner = this;
        m_go.AddComponent<SceneCameraController>();
        m_cameraShake = new CameraShake();
        m_cameraShake.AddCamera(m_camera, false, null);
        singleton = this;
    }

    public Camera camera { get { return m_camera; } }
    public GameObject gameObject { get { return m_go; } }
    public Transform transform { get { return m_trans; } }
    public CameraShake cameraShake { get { return m_cameraShake; } }

    public Vector3 position
    {
        get { return m_trans.position; }
        set { m_trans.position = value; }
    }

    public Vector3 localPosition
    {
        get { return m_trans.localPosition; }
        set { m_trans.localPosition = value; }
    }

    public Vector3 eulerAngles
    {
        get { return m_trans.eulerAngles; }
        set { m_trans.eulerAngles = value; }
    }

    public Vector3 localEulerAngles
    {
        get { return m_trans.localEulerAngles; }
        set { m_trans.localEulerAngles = value; }
    }

    public Vector3 forward
    {
        get { return m_trans.forward; }
        set { m_trans.forward = value; }
    }

    public Vector3 right { get { return m_trans.right; } }
    public Transform parent { get { return m_trans.parent; } }

    /// <summary>The ray through the middle of the screen: where the crosshair points.</summary>
    public Ray ray
    {
        get { return m_camera.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f)); }
    }

    public float fieldOfView
    {
        get { return m_camera.fieldOfView; }
        set { m_camera.fieldOfView = value; }
    }

    public bool enableCamera
    {
        get { return m_camera.enabled; }
        set { m_camera.enabled = value; }
    }

    public bool useOcclusionCulling
    {
        get { return m_camera.useOcclusionCulling; }
        set { m_camera.useOcclusionCulling = value; }
    }

    /// <summary>
    /// Puts the camera on a slot, at its origin looking along it (the slot is what the players and
    /// camera modes move), whichever worldPositionStays; null takes it off and leaves it where it is.
    /// </summary>
    public void SetParent(Transform parent, bool worldPositionStays = false)
    {
        m_trans.SetParent(parent, true);
        if (parent != null)
        {
            m_trans.ResetLocal();
        }
        m_cameraShake.ResetSource(m_camera);
    }

    public void LookAt(Vector3 worldPosition)
    {
        m_trans.LookAt(worldPosition);
    }

    public void RotateAround(Vector3 point, Vector3 axis, float angle)
    {
        m_trans.RotateAround(point, axis, angle);
    }

    public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
    {
        m_trans.Rotate(xAngle, yAngle, zAngle, relativeTo);
    }

    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        return m_camera.WorldToScreenPoint(position);
    }

    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        return m_camera.ScreenToWorldPoint(position);
    }

    /// <summary>
    /// The sound listener rides on this camera.
    /// </summary>
    public void SetListener()
    {
        AudioManager.SetListener(m_trans);
    }

    public void StartShake(ConfigShakeLine line)
    {
        m_cameraShake.StartShake(SHAKE_AMPLITUDE, SHAKE_TIME);
    }

    public void StopShake()
    {
        m_cameraShake.StopShake();
    }

    public void Release()
    {
        if (singleton == this)
        {
            singleton = null;
            AudioManager.SetListener(null);
        }
        if (m_cameraShake != null)
        {
            m_cameraShake.StopShake();
        }
        // Destroyed at once: the controller on it releases the scene camera when its object goes,
        // which must not reach a scene camera made after this one.
        GameObject go = m_go;
        m_go = null;
        if (go != null)
        {
            Object.DestroyImmediate(go);
        }
    }

    /// <summary>
    /// Shakes a set of cameras about their rest places: a decaying sway, applied from scratch each call
    /// (Shake), so a camera mode that has just placed the camera may call it again in the same frame.
    /// </summary>
    public class CameraShake
    {
        private readonly List<CameraShakeItem> m_items = new List<CameraShakeItem>();
        private readonly Dictionary<CameraShakeItem, Vector3> m_applied = new Dictionary<CameraShakeItem, Vector3>();
        private float m_amplitude = SHAKE_AMPLITUDE;
        private float m_time = SHAKE_TIME;
        private float m_startTime;
        private bool m_isShake;

        public bool isShake { get { return m_isShake; } }

        public void AddCamera(Camera cam, bool isMainCam, Transform parent)
        {
            if (cam == null || Find(cam) != null)
            {
                return;
            }
            CameraShakeItem item = new CameraShakeItem();
            item.camera = cam;
            item.tranCam = cam.transform;
            item.isMainCam = isMainCam;
            item.hasParent = parent != null;
            item.camSrcPos = item.tranCam.localPosition;
            m_items.Add(item);
        }

        public void RemoveCamera(Camera cam)
        {
            CameraShakeItem item = Find(cam);
            if (item == null)
            {
                return;
            }
            Restore(item);
            m_items.Remove(item);
            m_applied.Remove(item);
        }

        /// <summary>
        /// The camera's present place becomes its rest place (after it was moved to a new parent).
        /// </summary>
        public void ResetSource(Camera cam)
        {
            CameraShakeItem item = Find(cam);
            if (item != null && item.tranCam != null)
            {
                item.camSrcPos = item.tranCam.localPosition;
                m_applied.Remove(item);
            }
        }

        public void StartShake(float amplitude, float time)
        {
            m_amplitude = amplitude;
            m_time = time;
            ReShake();
        }

        /// <summary>
        /// Starts the last shake over.
        /// </summary>
        public void ReShake()
        {
            m_startTime = Time.time;
            m_isShake = m_time > 0f && m_amplitude > 0f;
        }

        public void StopShake()
        {
            m_isShake = false;
            for (int i = 0; i < m_items.Count; i++)
            {
                Restore(m_items[i]);
            }
            m_applied.Clear();
        }

        public void Shake()
        {
            if (!m_isShake)
            {
                return;
            }
            float t = Time.time - m_startTime;
            if (t >= m_time)
            {
                StopShake();
                return;
            }
            float strength = m_amplitude * (1f - t / m_time);
            Vector3 sway = new Vector3(Mathf.Sin(t * 61f), Mathf.Sin(t * 47f + 1.3f), 0f) * strength;
            for (int i = 0; i < m_items.Count; i++)
            {
                CameraShakeItem item = m_items[i];
                if (item.tranCam == null)
                {
                    continue;
                }
                Vector3 current = item.localPosition;
                Vector3 applied;
                // A camera moved by someone else since the last sway rests where it was put.
                if (!m_applied.TryGetValue(item, out applied) || applied != current)
                {
                    item.camSrcPos = current;
                }
                Vector3 shaken = item.camSrcPos + item.tranCam.localRotation * sway;
                item.localPosition = shaken;
                m_applied[item] = shaken;
            }
        }

        private void Restore(CameraShakeItem item)
        {
            Vector3 applied;
            if (item.tranCam != null && m_applied.TryGetValue(item, out applied) && item.localPosition == applied)
            {
                item.localPosition = item.camSrcPos;
            }
        }

        private CameraShakeItem Find(Camera cam)
        {
            for (int i = 0; i < m_items.Count; i++)
            {
                if (m_items[i].camera == cam)
                {
                    return m_items[i];
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Runs the scene camera's shake after the camera modes have placed it.
    /// </summary>
    private class ShakeDriver : MonoBehaviour
    {
        public SceneCamera owner;

        void LateUpdate()
        {
            if (owner != null && owner.m_cameraShake != null && owner.m_cameraShake.isShake)
            {
                owner.m_cameraShake.Shake();
            }
        }
    }
}
