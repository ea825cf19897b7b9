using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A player's body animation as the game drives it: states played per layer, parameters, speed and
/// the upper-body and walk-waggle layers. This base keeps that state for a model without an animation
/// component (or before one is loaded); PlayerAnimatorController and PlayerAnimationController also
/// drive an Animator or a legacy Animation with it.
/// </summary>
public class PlayerAniBaseController
{
    public const int LAYER_BASE = 0;
    public const int LAYER_UP_BODY = 1;
    public const int LAYER_WALK_WAGGLE = 2;

    protected BasePlayer m_kPlayer;
    protected Animator m_animator;
    protected Animation m_animation;
    protected readonly Dictionary<int, string> m_curAni = new Dictionary<int, string>();
    protected readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
    protected readonly Dictionary<int, float> m_layerWeights = new Dictionary<int, float>();
    protected float m_speed = 1f;
    protected bool m_looping;

    public PlayerAniBaseController()
    {
    }

    public PlayerAniBaseController(BasePlayer player)
    {
        m_kPlayer = player;
    }

    public Animator animator
    {
        get { return m_animator; }
    }

    public float speed
    {
        get { return m_speed; }
    }

    public virtual void SetAnimator(Animator kAnimator)
    {
        m_animator = kAnimator;
    }

    public virtual void SetAnimation(Animation kAnimation)
    {
        m_animation = kAnimation;
    }

    /// <summary>
    /// Plays a state; layer -1 is the base layer; normalizedTime (0..1) starts it part way.
    /// </summary>
    public virtual void Play(string aniName, int layer = -1, float normalizedTime = float.NegativeInfinity)
    {
        if (string.IsNullOrEmpty(aniName))
        {
            return;
        }
        m_curAni[LayerIndex(layer)] = aniName;
    }

    public virtual void CrossFade(string aniName, float fadeTime, int layer = -1)
    {
        if (string.IsNullOrEmpty(aniName))
        {
            return;
        }
        m_curAni[LayerIndex(layer)] = aniName;
    }

    /// <summary>
    /// True when aniName is the state last started on the layer.
    /// </summary>
    public bool IsCurrentAni(string aniName, int layer = LAYER_BASE)
    {
        string cur;
        return !string.IsNullOrEmpty(aniName) && m_curAni.TryGetValue(LayerIndex(layer), out cur) && cur == aniName;
    }

    public virtual void SetBool(string name, bool value)
    {
        m_params[name] = value;
    }

    public virtual void SetTrigger(string name)
    {
        m_params[name] = true;
    }

    public virtual void SetFloat(string name, float value)
    {
        m_params[name] = value;
    }

    public virtual void SetInteger(string name, int value)
    {
        m_params[name] = value;
    }

    public bool GetBool(string name)
    {
        object value;
        return m_params.TryGetValue(name, out value) && value is bool && (bool)value;
    }

    public virtual void SetSpeed(float value)
    {
        m_speed = value;
    }

    public virtual void SetLooping(bool value)
    {
        m_looping = value;
    }

    /// <summary>
    /// The upper-body layer carries the weapon poses over the legs; a dead body turns it off.
    /// </summary>
    public void EnableUpBodyLayer(bool value)
    {
        SetLayerWeight(LAYER_UP_BODY, value ? 1f : 0f);
    }

    /// <summary>
    /// The walk-waggle layer sways the weapon arm while walking with the idle pose.
    /// </summary>
    public void EnableWalkWaggleLayer(bool value)
    {
        SetLayerWeight(LAYER_WALK_WAGGLE, value ? 1f : 0f);
    }

    protected virtual void SetLayerWeight(int layer, float weight)
    {
        m_layerWeights[layer] = weight;
    }

    public virtual void Release()
    {
        m_kPlayer = null;
        m_animator = null;
        m_animation = null;
        m_curAni.Clear();
        m_params.Clear();
        m_layerWeights.Clear();
        m_speed = 1f;
    }

    protected static int LayerIndex(int layer)
    {
        return layer < 0 ? LAYER_BASE : layer;
    }
}
