/*
 * Plays clips looked up by audio table id. Each clip is loaded once from Resources into a cache,
 * and each id gets its own child AudioSource, created on first play. An id counts as music when
 * its table resource name starts with "music_". The music and sound settings mute the sources that
 * already exist, and PlayAudio reads the same flags for every later play. Preload requests are
 * remembered so that a language change can reload them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the audio table's clips on audio sources: music loops on its own source, sounds on one
/// source each; the music and sound settings mute them.
/// </summary>
public class ZAudioManager : Singleton<ZAudioManager>
{
    private const string MUSIC_PREFIX = "music_";

    /// <summary>
    /// Caches null results too, so a missing resource is not searched for again until the cache is
    /// cleared.
    /// </summary>
    private Dictionary<int, AudioClip> _clips = new Dictionary<int, AudioClip>();
    /// <summary>
    /// One source per id, so replaying an id restarts its sound instead of overlapping it.
    /// </summary>
    private Dictionary<int, AudioSource> _sources = new Dictionary<int, AudioSource>();
    private HashSet<WhereAudioPlay> _preloaded = new HashSet<WhereAudioPlay>();
    private bool _musicOn = true;
    private bool _soundOn = true;

    private void Awake()
    {
        // The sources are children of this object, so they survive scene loads along with it.
        DontDestroyOnLoad(gameObject);
    }

    public void SoundSetting(bool on)
    {
        _soundOn = on;
        foreach (var pair in _sources)
        {
            if (!IsMusic(pair.Key)) pair.Value.mute = !on;
        }
    }

    public void MusicSetting(bool on)
    {
        _musicOn = on;
        foreach (var pair in _sources)
        {
            if (IsMusic(pair.Key)) pair.Value.mute = !on;
        }
    }

    public bool soundOn
    {
        get { return _soundOn; }
    }

    public bool musicOn
    {
        get { return _musicOn; }
    }

    /// <summary>
    /// Loads the table's clips ahead from the sound folder.
    /// </summary>
    public void PreloadAudio(WhereAudioPlay where)
    {
        _preloaded.Add(where);
        // Loads every row of the audio table; the where argument is only recorded.
        foreach (var entry in ZTableManager.Instance.GetAudio().entries)
        {
            GetClip(entry.Id);
        }
    }

    /// <summary>
    /// Clips may differ per language, so the loaded ones are loaded again.
    /// </summary>
    public void PreloadAudioWhenLanguageChange()
    {
        _clips.Clear();
        // Iterates over a copy, because PreloadAudio adds to _preloaded inside the loop.
        foreach (var where in new List<WhereAudioPlay>(_preloaded))
        {
            PreloadAudio(where);
        }
    }

    public void StopAudios()
    {
        foreach (var source in _sources.Values)
        {
            source.Stop();
        }
    }

    /// <summary>
    /// Plays the audio row; the callback runs when a clip that doesn't loop has played out.
    /// </summary>
    public void PlayAudio(int id, float volume = 1f, Action callback = null, bool loop = false)
    {
        var clip = GetClip(id);
        if (clip == null)
        {
            // With no clip the callback runs at once, so a caller waiting on it still goes on.
            if (callback != null) callback();
            return;
        }
        AudioSource source;
        // The null check also catches a source whose object has been destroyed.
        if (!_sources.TryGetValue(id, out source) || source == null)
        {
            var go = new GameObject("audio_" + id);
            go.transform.SetParent(transform, false);
            source = go.AddComponent<AudioSource>();
            _sources[id] = source;
        }
        source.clip = clip;
        source.volume = volume;
        // Music always loops, so no end callback is ever scheduled for it.
        source.loop = loop || IsMusic(id);
        source.mute = IsMusic(id) ? !_musicOn : !_soundOn;
        source.Play();
        if (callback != null && !source.loop)
        {
            // The delay is the clip's length: a 1.5 s clip calls back after 1.5 s.
            this.Delay(clip.length, callback);
        }
    }

    public void StopAudio(int id)
    {
        AudioSource source;
        if (_sources.TryGetValue(id, out source) && source != null)
        {
            source.Stop();
        }
    }

    public void MusicPause(bool pause)
    {
        foreach (var pair in _sources)
        {
            if (!IsMusic(pair.Key)) continue;
            if (pause) pair.Value.Pause();
            else pair.Value.UnPause();
        }
    }

    private bool IsMusic(int id)
    {
        var entry = ZTableManager.Instance.GetAudioByID(id);
        // For example, "music_main" counts as music and "click" as a sound.
        return entry != null && entry.Resource.StartsWith(MUSIC_PREFIX);
    }

    private AudioClip GetClip(int id)
    {
        AudioClip clip;
        if (_clips.TryGetValue(id, out clip))
        {
            return clip;
        }
        var entry = ZTableManager.Instance.GetAudioByID(id);
        if (entry == null)
        {
            return null;
        }
        clip = Resources.Load<AudioClip>(ZGameConfig.SOUND_ROOT_PATH + "/" + entry.Resource);
        _clips[id] = clip;
        return clip;
    }
}
