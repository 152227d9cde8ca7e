/*
 * Connects game and settings events to the audio manager. At registration it builds a lookup from
 * audio resource name to table id, preloads the common, lobby and game audio sets and subscribes
 * to language changes. Each event then becomes a play, stop, pause or setting call. Home and match
 * music switches stop all audio and preload that area before playing their track, and names
 * missing from the table only log a warning.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZAudioLogic : ZLogicBase
{
    /// <summary>
    /// For duplicate resource names the first table entry's id is kept.
    /// </summary>
    Dictionary<string, int> audioNameToId = new Dictionary<string, int>();    

    static private ZEventListenerForEvent<ZSettingEvents.SoundEnabled>.EventDelegate sr;
static private ZEventListenerForEvent<ZSettingEvents.MusicEnabled>.EventDelegate ss;
    protected override void registerEvents()
    {
        // Init runs before the listeners are added, so the lookup is filled before any play event
        // arrives.
        Init();
        ZGameEventComponent evt = GetEventComp();

        evt.Listen<ZSettingEvents.SoundEnabled>((e) =>
        {
            ZAudioManager.Instance.SoundSetting(e.enabled);
        });
        
        evt.Listen<ZSettingEvents.MusicEnabled>((e) =>
        {
            ZAudioManager.Instance.MusicSetting(e.enabled);
        });
        
        evt.Listen<GameEvents.GameStart>((e) =>
        {
            PlayHomeMusic();
        });
        
        evt.Listen<GameEvents.GameToHome>((e) =>
        {
            PlayHomeMusic();
        });
        
        evt.Listen<GameEvents.EraseStartGame>((e) =>
        {
            PlayMatchMusic();
        });

        evt.Listen<GameEvents.PlaySound>((e) =>
        {
            // Volume, completion callback and loop flag go straight to the audio manager.
            PlayOrStopSound(e.audioName, true, e.volum, e.callback, e.loop);
        });
        
        evt.Listen<GameEvents.StopSound>((e) =>
        {
            PlayOrStopSound(e.audioName, false);
        });
        
        evt.Listen<GameEvents.PauseMusic>((e) =>
        {
            PauseOrResumeMusic(e.pause);
        });
    }
    
    private void Init()
    {
        ZTableAudio table = ZTableManager.Instance.GetAudio();
        int count = table.entries.Count;
        for(int i = 0; i < count; i++)
        {
            ZTableAudio.Entry entry = table.entries[i];
            if(!audioNameToId.ContainsKey(entry.Resource))
            {
                audioNameToId.Add(entry.Resource, entry.Id);
            }
        }
        
        ZAudioManager.Instance.PreloadAudio(WhereAudioPlay.Commom);
        ZAudioManager.Instance.PreloadAudio(WhereAudioPlay.Lobby);
        ZAudioManager.Instance.PreloadAudio(WhereAudioPlay.Game);
        ZLocalizationManager.Instance.LanguangeChangeEvent += OnLanguageChange;
    }

    void PlayHomeMusic()
    {
        // Stopping first keeps the previous track from overlapping the new one.
        ZAudioManager.Instance.StopAudios();
        ZAudioManager.Instance.PreloadAudio(WhereAudioPlay.Lobby);
        PlayOrStopSound("music_main");
    }

    void PlayMatchMusic()
    {
        ZAudioManager.Instance.StopAudios();
        ZAudioManager.Instance.PreloadAudio(WhereAudioPlay.Game);
        PlayOrStopSound("music_match");
    }

    private void PlayOrStopSound(string name, bool isPlay = true, float volume = 1f, System.Action callback = null, bool loop = false)
    {
        int audioId;
        if (audioNameToId.TryGetValue(name, out audioId))
        {
            if (isPlay)
            {
                ZAudioManager.Instance.PlayAudio(audioId, volume, callback, loop);
            }
            else
            {
                ZAudioManager.Instance.StopAudio(audioId);
            }
        }
        else
        {
            // Unknown names are only logged, so a missing table entry plays nothing.
            Debug.LogWarning("Audio named " + name + " is not in audio table");
        }
    }

    private void PauseOrResumeMusic(bool pause)
    {
        ZAudioManager.Instance.MusicPause(pause);
    }

    private void OnLanguageChange(string lang)
    {
        // The audio manager reloads its sounds for the new language.
        ZAudioManager.Instance.PreloadAudioWhenLanguageChange();
    }
}
