/*
 * Keeps two AudioSources on its own object: a looping one for music and one for one-shot effects.
 * Volumes are cached in fields and stored unclamped in PlayerData, but they are clamped to 0 to 1
 * on the sources. Init creates the sources, so it must run before the volume setters or PlaySound.
 * JustInit preloads every SoundName clip and restores the saved volumes. Clips are loaded from
 * Resources by enum name and cached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 声音管理：音效和背景音乐两个声源，音量保存在玩家数据里
/// </summary>
public class AudioManager : MonoSingletonBase<AudioManager>
{
    /// <summary>
    /// 背景音乐声源
    /// </summary>
    AudioSource musicSource;
    /// <summary>
    /// 音效声源
    /// </summary>
    AudioSource soundSource;
    /// <summary>
    /// 音效名字到声音片段
    /// </summary>
    Dictionary<SoundName, AudioClip> soundClipDic = new Dictionary<SoundName, AudioClip>();

    float soundVolume = 1;
    float musicVolume = 1;

    /// <summary>
    /// 音效音量，设置时保存到玩家数据
    /// </summary>
    public float SoundVolume
    {
        get
        {
            return soundVolume;
        }
        set
        {
            soundVolume = value;
            // For example, 1.5 is kept and saved as 1.5, but the source plays at 1.0.
            soundSource.volume = Mathf.Clamp01(soundVolume);
            SingletonBase<PlayerData>.Instance.SetSoundVolume(soundVolume);
        }
    }

    /// <summary>
    /// 音乐音量，设置时保存到玩家数据
    /// </summary>
    public float MusicVolume
    {
        get
        {
            return musicVolume;
        }
        set
        {
            musicVolume = value;
            musicSource.volume = Mathf.Clamp01(musicVolume);
            SingletonBase<PlayerData>.Instance.SetMusicVolume(musicVolume);
        }
    }

    /// <summary>
    /// 创建时建立两个声源
    /// </summary>
    public override void Init()
    {
        base.Init();
        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.playOnAwake = false;
        musicSource.loop = true;
        soundSource = gameObject.AddComponent<AudioSource>();
        soundSource.playOnAwake = false;
    }

    /// <summary>
    /// 只进行声音的初始化：读入音效，按保存的音量设置声源，不播放音乐
    /// </summary>
    public void JustInit()
    {
        foreach (SoundName soundName in Enum.GetValues(typeof(SoundName)))
        {
            GetSoundClip(soundName);
        }
        // Setting the fields directly, not through the properties, avoids writing back values that
        // were just read.
        soundVolume = SingletonBase<PlayerData>.Instance.GetSoundVolume();
        soundSource.volume = Mathf.Clamp01(soundVolume);
        musicVolume = SingletonBase<PlayerData>.Instance.GetMusicVolume();
        musicSource.volume = Mathf.Clamp01(musicVolume);
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlaySound(SoundName soundName)
    {
        // PlayOneShot lets overlapping effects play together instead of cutting each other off.
        soundSource.PlayOneShot(GetSoundClip(soundName), soundSource.volume);
    }

    /// <summary>
    /// 继续播放暂停的背景音乐
    /// </summary>
    public void UnPauseMusic()
    {
        musicSource.UnPause();
    }

    AudioClip GetSoundClip(SoundName soundName)
    {
        AudioClip clip;
        if (!soundClipDic.TryGetValue(soundName, out clip))
        {
            // Resources.Load returns null for a missing name; that null is cached, so a missing
            // clip is not looked up again.
            clip = Resources.Load<AudioClip>(soundName.ToString());
            soundClipDic.Add(soundName, clip);
        }
        return clip;
    }
}
