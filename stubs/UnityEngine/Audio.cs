// Stand-in for the Unity engine: AudioSource, AudioClip and ParticleSystem, keeping their play state only.
namespace UnityEngine
{
    public partial class AudioClip : Object
    {
        public AudioClip() { }
        public float length { get; set; }
    }

    public partial class AudioBehaviour : Behaviour { }

    public partial class AudioSource : AudioBehaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public float panLevel { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { if (clip == null) return; time = 0f; isPlaying = true; }
        /// <summary>
        /// The delay is ignored, so playback starts at once.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void Stop() { isPlaying = false; time = 0f; }
        public void Pause() { isPlaying = false; }
        /// <summary>
        /// This plays nothing and leaves isPlaying unchanged, where Unity plays the clip once
        /// alongside the source's own clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }

        void Update()
        {
            if (!isPlaying) return;
            time += Time.deltaTime * pitch;
            if (clip == null || time < clip.length) return;
            if (loop && clip.length > 0f) time %= clip.length;
            else Stop();
        }
    }

    public partial class ParticleSystem : Component
    {
        public bool loop { get; set; } = true;
        public bool isPlaying { get; private set; }
        public bool isStopped { get { return !isPlaying; } }
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { Play(); if (withChildren) ForChildren(p => p.Play()); }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { Stop(); if (withChildren) ForChildren(p => p.Stop()); }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        void ForChildren(System.Action<ParticleSystem> act)
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) act(p);
        }
    }
}
