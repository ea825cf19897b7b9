// Stand-in for the Unity engine: Animation, AnimationState, AnimationClip and Animator, keeping their state only (time advances with Update).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, BasedOnRenderers = 1, CullCompletely = 2 }

    public partial class TrackedReference { }

    public partial class Motion : Object { }

    public partial class AnimationClip : Motion
    {
        public AnimationClip() { }
        public float length { get; set; }
        public float frameRate { get; set; } = 30f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
    }

    public partial class AnimationState : TrackedReference
    {
        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public bool enabled { get; set; }
        public float weight { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
        public float normalizedTime { get { return length > 0f ? time / length : 1f; } set { time = value * length; } }
    }

    public partial class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();
        readonly Queue<string> m_Queue = new Queue<string>();
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name] { get { return m_States.Find(s => s.name == name); } }
        public bool isPlaying { get { return m_States.Exists(s => s.enabled); } }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
        public int GetClipCount() { return m_States.Count; }
        public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }
        public IEnumerator GetEnumerator() { return m_States.GetEnumerator(); }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            RemoveClip(newName);
            m_States.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode });
        }
        public void RemoveClip(string clipName) { m_States.RemoveAll(s => s.name == clipName); }

        public bool Play() { return clip != null && Play(clip.name); }
        /// <summary>
        /// The mode argument is ignored, so this always stops only the other states on the target's
        /// layer, unlike Unity, where StopAll stops every state.
        /// </summary>
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState target = this[animation];
            if (target == null && clip != null && clip.name == animation) { AddClip(clip, animation); target = this[animation]; }
            if (target == null) return false;
            foreach (AnimationState s in m_States)
                if (s != target && (mode == PlayMode.StopAll || s.layer == target.layer)) { s.enabled = false; s.time = 0f; }
            target.enabled = true;
            target.weight = 1f;
            target.time = 0f;
            return true;
        }
        public void CrossFade(string animation) { Play(animation); }
        /// <summary>
        /// The fade length is ignored: the target jumps to full weight at once and the others stop,
        /// where Unity blends them over fadeLength.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
        public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }
        public AnimationState PlayQueued(string animation, QueueMode queue)
        {
            if (queue == QueueMode.PlayNow || !isPlaying) Play(animation);
            else m_Queue.Enqueue(animation);
            return this[animation];
        }
        public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength) { return PlayQueued(animation); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return PlayQueued(animation, queue); }
        public void Stop() { m_Queue.Clear(); foreach (AnimationState s in m_States) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }

        void Update()
        {
            foreach (AnimationState s in m_States)
            {
                if (!s.enabled) continue;
                s.time += Time.deltaTime * s.speed;
                WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
                if (s.time >= s.length && w != WrapMode.Loop && w != WrapMode.PingPong && w != WrapMode.ClampForever) { s.enabled = false; s.time = 0f; }
            }
            if (!isPlaying && m_Queue.Count > 0) Play(m_Queue.Dequeue());
        }
    }

    public partial class RuntimeAnimatorController : Object { }

    public partial class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        readonly Dictionary<int, float> m_LayerWeights = new Dictionary<int, float>();
        readonly Dictionary<int, string> m_LayerStates = new Dictionary<int, string>();
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>
        /// Any name can be set and read here, and an unset one gives the type's default, whereas
        /// Unity warns about a parameter its controller does not define.
        /// </summary>
        T Get<T>(string name) { object v; return m_Params.TryGetValue(name, out v) && v is T ? (T)v : default(T); }
        public void SetBool(string name, bool value) { m_Params[name] = value; }
        public bool GetBool(string name) { return Get<bool>(name); }
        public void SetFloat(string name, float value) { m_Params[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetInteger(string name, int value) { m_Params[name] = value; }
        public int GetInteger(string name) { return Get<int>(name); }
        public void SetTrigger(string name) { m_Params[name] = true; }
        public void ResetTrigger(string name) { m_Params.Remove(name); }
        public void SetLayerWeight(int layerIndex, float weight) { m_LayerWeights[layerIndex] = weight; }
        public float GetLayerWeight(int layerIndex) { float w; return m_LayerWeights.TryGetValue(layerIndex, out w) ? w : (layerIndex == 0 ? 1f : 0f); }
        public string GetLayerName(int layerIndex) { return layerIndex == 0 ? "Base Layer" : "Layer " + layerIndex; }
        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        /// <summary>
        /// Only the state name per layer is kept: normalizedTime is ignored and an unknown state
        /// name is accepted without the warning Unity logs.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { m_LayerStates[layer < 0 ? 0 : layer] = stateName; }
        /// <summary>
        /// The transition duration is ignored, so the state switches at once instead of blending as
        /// in Unity.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Play(stateName, layer, normalizedTime); }
    }
}
