/*
 * Lazy singleton that plays named clips through one scene AudioSource. InitSoundInfo must run
 * first: it finds the AudioSourceSingle object and takes LoadSource's sound dictionary. Until then
 * the play, stop and status calls use null fields and throw NullReferenceException.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager
{

    private AudioSource audioSourceSingle;
    private Dictionary<string, AudioClip> clipDic;
    private AudioManager() { }
    #region singleton
    private static AudioManager m_Instance;

    /// <summary>
    /// Created on the first call; the private constructor keeps this the only instance.
    /// </summary>
    public static AudioManager Instance()
    {
        if (m_Instance == null)
        {
            m_Instance = new AudioManager();
        }
        return m_Instance;
    }
    #endregion

    public Dictionary<string, AudioClip> ClipDic
    {
        get
        {
            return clipDic;
        }

        set
        {
            clipDic = value;
        }
    }

    private AudioSource AudioSourceSingle
    {
        get
        {
            return audioSourceSingle;
        }

        set
        {
            audioSourceSingle = value;
        }
    }

    /// <summary>
    /// 初始话音频资源目录
    /// </summary>
    public void InitSoundInfo()
    {
        audioSourceSingle = GameObject.Find("AudioSourceSingle").GetComponent<AudioSource>();

        // clipDic is LoadSource's DicSound instance itself, so changes there show here.
        clipDic = LoadSource.Instance.DicSound;
    }

    /// <summary>
    /// 播放单个音频
    /// </summary>
    public void PlaySingleAudio(string name, bool isLoop)
    {
        // Unknown names are ignored; a known name replaces whatever clip the shared source held,
        // and loop is set just after Play starts it.
        if (clipDic.ContainsKey(name))
        {
            audioSourceSingle.clip = clipDic[name];
            audioSourceSingle.Play();
            audioSourceSingle.loop = isLoop;
        }
    }

    /// <summary>
    /// 当前音频播放状态
    /// </summary>
    /// <returns><c>true</c>,正在播放<c>false</c>,未播放</returns>
    public bool CurrentClipIsPlaying()
    {
        return audioSourceSingle.isPlaying;
    }

    /// <summary>
    /// 停止单个音频
    /// </summary>
    public void StopSingleAudio()
    {
        // Only clears the clip on the shared source; the next PlaySingleAudio assigns a new one.
        audioSourceSingle.clip = null;
    }
}
