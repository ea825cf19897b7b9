using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's sound: background music, UI sounds (one-shot and one loop), battle UI sounds and
/// voices, and sounds at places in the world, at the volumes of GameSetting. Clips are
/// "Sounds/2D/" + name for the flat sounds, "Sounds/3D/" + name for world sounds and
/// "Sounds/Music/" + name for music.
/// </summary>
public static class AudioManager
{
    private const string PATH_2D = "Sounds/2D/";
    private const string PATH_3D = "Sounds/3D/";
    private const string PATH_MUSIC = "Sounds/Music/";
    private const float DEFAULT_HIT_RADIUS = 40f;
    private const int MAX_GROUP_SOUNDS = 3;

    private class WorldSound
    {
        public AudioSource source;
        public string group;
    }

    private static GameObject s_root;
    private static AudioSource s_music;
    private static AudioSource s_ui;
    private static AudioSource s_uiLoop;
    private static AudioSource s_fight;
    private static AudioSource s_voice;
    private static GameObject s_listener;
    private static string s_musicName;
    private static string s_voiceKey = "";
    private static string s_fightKey = "";
    private static bool s_musicMute;
    private static readonly List<WorldSound> s_worldSounds = new List<WorldSound>();

    public static float FightSoundVolume
    {
        get { return GameSetting.SOUND_VOLUME_BATTLE; }
    }

    public static bool MusicMute
    {
        get { return s_musicMute; }
        set
        {
            s_musicMute = value;
            if (s_music != null)
            {
                s_music.mute = value;
            }
        }
    }

    public static void Init()
    {
        if (s_root != null)
        {
            return;
        }
        s_root = new GameObject("AudioManager");
        Object.DontDestroyOnLoad(s_root);
        s_music = CreateSource("Music");
        s_music.loop = true;
        s_music.mute = s_musicMute;
        s_ui = CreateSource("UI");
        s_uiLoop = CreateSource("UILoop");
        s_uiLoop.loop = true;
        s_fight = CreateSource("Fight");
        s_voice = CreateSource("Voice");
        SetListener(null);
    }

    private static AudioSource CreateSource(string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(s_root.transform, false);
        AudioSource source = go.AddComponent<AudioSource>();
        source.playOnAwake = false;
        return source;
    }

    /// <summary>
    /// Drops the world sounds that have finished.
    /// </summary>
    public static void Update()
    {
        for (int i = s_worldSounds.Count - 1; i >= 0; i--)
        {
            AudioSource source = s_worldSounds[i].source;
            if (source == null || !source.isPlaying)
            {
                if (source != null)
                {
                    Object.Destroy(source.gameObject);
                }
                s_worldSounds.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Puts the listener on parent (a camera), or back on the manager for null.
    /// </summary>
    public static void SetListener(Transform parent)
    {
        if (s_root == null)
        {
            return;
        }
        if (s_listener == null)
        {
            s_listener = new GameObject("AudioListener");
            s_listener.AddComponent<AudioListener>();
        }
        s_listener.transform.SetParent(parent != null ? parent : s_root.transform, false);
        s_listener.transform.localPosition = Vector3.zero;
    }

    private static AudioClip LoadClip(string path)
    {
        AudioClip clip = Resources.Load<AudioClip>(path);
        if (clip == null)
        {
            Debug.LogWarning("AudioManager: no sound " + path);
        }
        return clip;
    }

    #region music

    /// <summary>
    /// Plays the music in a loop; null plays the last music again.
    /// </summary>
    public static void PlayBgMusic(string name = null)
    {
        if (s_music == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(name))
        {
            s_musicName = name;
        }
        if (string.IsNullOrEmpty(s_musicName))
        {
            return;
        }
        AudioClip clip = LoadClip(PATH_MUSIC + s_musicName);
        if (clip == null)
        {
            return;
        }
        s_music.clip = clip;
        s_music.volume = GameSetting.SOUND_VOLUME_UI;
        s_music.Play();
    }

    public static void StopBgMusic()
    {
        if (s_music != null)
        {
            s_music.Stop();
        }
    }

    public static bool IsBgMusicPlaying()
    {
        return s_music != null && s_music.isPlaying;
    }

    #endregion

    #region UI sounds

    /// <summary>
    /// A UI sound; interrupt stops the UI sound still playing first.
    /// </summary>
    public static void PlayUISound(string name, bool interrupt = false)
    {
        PlayOn(s_ui, PATH_2D + name, GameSetting.SOUND_VOLUME_UI, interrupt);
    }

    public static void PlayUISoundLoop(string name)
    {
        if (s_uiLoop == null)
        {
            return;
        }
        AudioClip clip = LoadClip(PATH_2D + name);
        if (clip == null)
        {
            return;
        }
        s_uiLoop.clip = clip;
        s_uiLoop.volume = GameSetting.SOUND_VOLUME_UI;
        s_uiLoop.Play();
    }

    public static void StopUISoundLoop()
    {
        if (s_uiLoop != null)
        {
            s_uiLoop.Stop();
        }
    }

    /// <summary>
    /// A battle UI sound; interrupt, volume and key work as for PlayFightUIVoice.
    /// </summary>
    public static void PlayFightUISound(string name, bool interrupt = false, float volume = 1f, string key = "")
    {
        if (!string.IsNullOrEmpty(key) && key == s_fightKey && s_fight != null && s_fight.isPlaying)
        {
            return;
        }
        if (PlayOn(s_fight, PATH_2D + name, GameSetting.SOUND_VOLUME_BATTLE * volume, interrupt))
        {
            s_fightKey = key ?? "";
        }
    }

    /// <summary>
    /// An announcer or character line. interrupt cuts the line still playing; a line with a key
    /// is not started again while the line of the same key is still playing.
    /// </summary>
    public static void PlayFightUIVoice(string name, bool interrupt = false, float volume = 1f, string key = "")
    {
        if (s_voice == null || string.IsNullOrEmpty(name))
        {
            return;
        }
        if (!string.IsNullOrEmpty(key) && key == s_voiceKey && s_voice.isPlaying)
        {
            return;
        }
        if (PlayOn(s_voice, PATH_2D + name, GameSetting.SOUND_VOLUME_BATTLE * volume, interrupt))
        {
            s_voiceKey = key ?? "";
        }
    }

    private static bool PlayOn(AudioSource source, string path, float volume, bool interrupt)
    {
        if (source == null)
        {
            return false;
        }
        AudioClip clip = LoadClip(path);
        if (clip == null)
        {
            return false;
        }
        if (interrupt || !source.isPlaying)
        {
            source.Stop();
            source.clip = clip;
            source.volume = volume;
            source.Play();
        }
        else
        {
            source.PlayOneShot(clip, volume);
        }
        return true;
    }

    #endregion

    #region world sounds

    /// <summary>
    /// A sound at a place in the world, heard up to radius away. Sounds of one group (e.g. "hit")
    /// are limited to a few at a time; further ones are dropped.
    /// </summary>
    public static void PlayHitSound(Vector3 pos, string name, float radius = DEFAULT_HIT_RADIUS, float volume = 1f, string group = null)
    {
        if (s_root == null || string.IsNullOrEmpty(name))
        {
            return;
        }
        if (group != null)
        {
            int playing = 0;
            for (int i = 0; i < s_worldSounds.Count; i++)
            {
                if (s_worldSounds[i].group == group && s_worldSounds[i].source != null && s_worldSounds[i].source.isPlaying)
                {
                    playing++;
                }
            }
            if (playing >= MAX_GROUP_SOUNDS)
            {
                return;
            }
        }
        AudioClip clip = LoadClip(PATH_3D + name);
        if (clip == null)
        {
            return;
        }
        GameObject go = new GameObject("Sound_" + name);
        go.transform.SetParent(s_root.transform, false);
        go.transform.position = pos;
        AudioSource source = go.AddComponent<AudioSource>();
        source.playOnAwake = false;
        source.spatialBlend = 1f;
        source.maxDistance = radius;
        source.clip = clip;
        source.volume = GameSetting.SOUND_VOLUME_BATTLE * volume;
        source.Play();
        s_worldSounds.Add(new WorldSound { source = source, group = group });
    }

    #endregion
}
