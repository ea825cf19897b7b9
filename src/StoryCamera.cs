using UnityEngine;

/// <summary>
/// The camera of a story scene: placed, moved and turned by story commands, playing camera animations
/// it loads by name (each load announced with "storycamera_ani_loaded"), and shaken like the scene
/// camera.
/// </summary>
public class StoryCamera : MonoBehaviour
{
    private Camera m_camera;
    private Animation m_animation;
    private PosTweener m_posTweener;
    private RotTweener m_rotTweener;
    private SceneCamera.CameraShake m_shake;

    void Awake()
    {
        m_camera = gameObject.AddMissingComponent<Camera>();
        m_camera.fieldOfView = GameSetting.FOV_SCENE_CAMERA_DEFAULT;
        m_animation = gameObject.AddMissingComponent<Animation>();
        m_animation.playAutomatically = false;
        m_posTweener = gameObject.AddMissingComponent<PosTweener>();
        m_rotTweener = gameObject.AddMissingComponent<RotTweener>();
        m_shake = new SceneCamera.CameraShake();
        m_shake.AddCamera(m_camera, false, transform.parent);
    }

    public bool enableCamera
    {
        get { return m_camera != null && m_camera.enabled; }
        set
        {
            if (m_camera != null)
            {
                m_camera.enabled = value;
            }
        }
    }

    public Vector3 position
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

    public Vector3 eulerAngles
    {
        get { return transform.eulerAngles; }
        set { transform.eulerAngles = value; }
    }

    public void MoveTo(Vector3 pos, float duration)
    {
        m_posTweener.enabled = true;
        m_posTweener.TweenPos(duration, pos);
    }

    public void RotateTo(Vector3 euler, float duration)
    {
        m_rotTweener.enabled = true;
        m_rotTweener.TweenRot(duration, euler);
    }

    public void StartShake(ConfigShakeLine line)
    {
        m_shake.ResetSource(m_camera);
        m_shake.StartShake(SceneCamera.SHAKE_AMPLITUDE, SceneCamera.SHAKE_TIME);
    }

    /// <summary>
    /// Loads a camera animation; announces it when it is there (also when it already was).
    /// </summary>
    public void AddAni(string aniName)
    {
        if (string.IsNullOrEmpty(aniName))
        {
            return;
        }
        if (m_animation.GetClip(aniName) != null)
        {
            GameDispatcher.Dispatch<string>("storycamera_ani_loaded", aniName);
            return;
        }
        ResourceManager.LoadAnimation(PathHelper.GetCameraAni(aniName), (AnimationClip clip) =>
        {
            if (clip != null && m_animation != null && m_animation.GetClip(aniName) == null)
            {
                m_animation.AddClip(clip, aniName);
            }
            else if (clip == null)
            {
                Logger.Error("StoryCamera: can't load camera animation " + aniName);
            }
            GameDispatcher.Dispatch<string>("storycamera_ani_loaded", aniName);
        });
    }

    public void PlayAni(string aniName)
    {
        if (m_animation.GetClip(aniName) == null)
        {
            Logger.Error("StoryCamera: camera animation not loaded " + aniName);
            return;
        }
        m_animation.Stop();
        m_animation.Play(aniName);
    }

    /// <summary>
    /// Length of a loaded camera animation in seconds, 0 when it is not loaded.
    /// </summary>
    public float GetAniTime(string aniName)
    {
        AnimationClip clip = m_animation.GetClip(aniName);
        return clip != null ? clip.length : 0f;
    }

    /// <summary>
    /// Stops its animation, moves, turns and shake and puts it back at its slot.
    /// </summary>
    public void Reset()
    {
        m_animation.Stop();
        m_posTweener.Stop();
        m_rotTweener.Stop();
        m_shake.StopShake();
        transform.ResetLocal();
        m_shake.ResetSource(m_camera);
    }

    void LateUpdate()
    {
        if (m_shake.isShake)
        {
            m_shake.Shake();
        }
    }
}
