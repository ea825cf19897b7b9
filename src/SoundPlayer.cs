/*
 * Wraps one AudioSource given through SetAudioSource. Nothing plays until a source is set, and
 * Release drops it. PlayOneShot is filtered by distance to SceneCamera.singleton through
 * InHearing, while Play is not filtered. Gun fire is a small state machine: BeginGunFireSound arms
 * it, the owner must call Update every frame for any shot to sound, and EndGunFireSound or Release
 * disarms it. Clips are loaded from Resources and cached in one dictionary shared by all
 * instances.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a player's or a weapon's sounds on its own AudioSource: one-shots heard within a radius of the
/// scene camera, and the repeating shot sound of a held trigger. Clips are "Sounds/3D/" + name.
/// </summary>
public class SoundPlayer
{
    private const string SOUND_PATH = "Sounds/3D/";
    /// <summary>
    /// Shared by every SoundPlayer and never cleared here. Keys are the bare sound names, without
    /// SOUND_PATH.
    /// </summary>
    private static readonly Dictionary<string, AudioClip> s_clips = new Dictionary<string, AudioClip>();

    private AudioSource m_source;
    /// <summary>
    /// -1 means no limit: InHearing lets every sound through, and the source's maxDistance is left
    /// untouched.
    /// </summary>
    private float m_radius = -1f;

    private string[] m_gunFireSounds;
    private float m_gunFireProbability;
    private float m_gunFireSpawnMin;
    private float m_gunFireSpawnMax;
    private float m_gunFireVolume;
    private float m_nextGunFireTime;
    private bool m_gunFiring;

    /// <summary>
    /// Distance from the scene camera beyond which nothing is played; 0 or less plays everything.
    /// </summary>
    public float radius
    {
        get { return m_radius; }
        set
        {
            m_radius = value;
            // Only a positive radius reaches the AudioSource. Setting 0 later turns off the
            // hearing check but leaves the last maxDistance in place.
            if (m_source != null && value > 0)
            {
                m_source.maxDistance = value;
            }
        }
    }

    public float volume
    {
        get { return m_source != null ? m_source.volume : 0f; }
        set
        {
            if (m_source != null)
            {
                m_source.volume = value;
            }
        }
    }

    public void SetAudioSource(AudioSource source)
    {
        m_source = source;
        if (m_source != null)
        {
            // Keeps the source from starting its clip when its object activates, so sound starts
            // only from Play or PlayOneShot.
            m_source.playOnAwake = false;
            // A radius set before the source arrives is applied here, so radius and SetAudioSource
            // may be called in either order.
            if (m_radius > 0)
            {
                m_source.maxDistance = m_radius;
            }
        }
    }

    public void PlayOneShot(string name, float volumeScale = 1f)
    {
        // Only one-shots are checked against the hearing radius. Play below starts its clip
        // regardless of distance.
        if (m_source == null || string.IsNullOrEmpty(name) || !InHearing())
        {
            return;
        }
        AudioClip clip = GetClip(name);
        if (clip != null)
        {
            m_source.PlayOneShot(clip, volumeScale);
        }
    }

    public void Play(string name, bool loop = false)
    {
        if (m_source == null || string.IsNullOrEmpty(name))
        {
            return;
        }
        AudioClip clip = GetClip(name);
        if (clip == null)
        {
            return;
        }
        m_source.clip = clip;
        m_source.loop = loop;
        m_source.Play();
    }

    public void Stop()
    {
        if (m_source != null)
        {
            m_source.Stop();
        }
    }

    /// <summary>
    /// While the trigger is held, one of sounds is played every spawnMin..spawnMax seconds, each time
    /// with the given probability (0 counts as always).
    /// </summary>
    public void BeginGunFireSound(string[] sounds, float probability, float spawnMin, float spawnMax, float volumeScale)
    {
        m_gunFireSounds = sounds;
        m_gunFireProbability = probability;
        // Orders the bounds, so passing 0.3 and 0.1 still gives the interval 0.1..0.3.
        m_gunFireSpawnMin = Mathf.Min(spawnMin, spawnMax);
        m_gunFireSpawnMax = Mathf.Max(spawnMin, spawnMax);
        m_gunFireVolume = volumeScale;
        // A repeat call while firing only swaps the settings and keeps the schedule, so calling
        // this every frame does not make shots come early.
        if (!m_gunFiring)
        {
            m_gunFiring = true;
            // Due now, so the first shot comes on the next Update.
            m_nextGunFireTime = Time.time;
        }
    }

    public void EndGunFireSound()
    {
        m_gunFiring = false;
        m_gunFireSounds = null;
    }

    public void Update()
    {
        if (!m_gunFiring || m_gunFireSounds == null || m_gunFireSounds.Length == 0 || Time.time < m_nextGunFireTime)
        {
            return;
        }
        // A probability of 0 or below counts as always. Otherwise, for example, 0.25 lets about
        // one scheduled slot in four make a sound.
        if (m_gunFireProbability <= 0 || Random.value <= m_gunFireProbability)
        {
            // Goes through PlayOneShot, so the hearing radius still applies. The int Range
            // excludes its upper bound, so any index from 0 to Length-1 can be picked.
            PlayOneShot(m_gunFireSounds[Random.Range(0, m_gunFireSounds.Length)], m_gunFireVolume);
        }
        // The next slot is scheduled whether or not this one played, so a failed roll still waits
        // a full interval; with 0.1..0.3 the next check comes 0.1 to 0.3 s later.
        m_nextGunFireTime = Time.time + Random.Range(m_gunFireSpawnMin, m_gunFireSpawnMax);
    }

    public void Release()
    {
        EndGunFireSound();
        Stop();
        m_source = null;
        // Back to no limit, so a reused SoundPlayer starts without the old radius.
        m_radius = -1f;
    }

    private bool InHearing()
    {
        if (m_radius <= 0 || SceneCamera.singleton == null)
        {
            return true;
        }
        // Compares squared values to avoid a square root: a radius of 20 accepts a squared
        // distance up to 400.
        return (m_source.transform.position - SceneCamera.singleton.position).sqrMagnitude <= m_radius * m_radius;
    }

    private static AudioClip GetClip(string name)
    {
        AudioClip clip;
        // A cached entry whose clip has since been unloaded compares as null under Unity's
        // equality and is loaded again. Failed loads are not cached, so a missing clip is retried
        // through Resources.Load on every call.
        if (!s_clips.TryGetValue(name, out clip) || clip == null)
        {
            clip = Resources.Load<AudioClip>(SOUND_PATH + name);
            if (clip != null)
            {
                s_clips[name] = clip;
            }
        }
        return clip;
    }
}
