/*
 * Caches AudioClips by resource path and plays them three ways: a looping background-music source,
 * a looping "normal" source, and one-shot clips at the main camera's position. Awake creates the
 * shared dictionary and both sources, so it must run before any play call. Each play method looks
 * up the path in the dictionary first and, on a miss, loads the clip through ResManager and stores
 * it, so later calls reuse the cached clip. PreloadAudio fills the same cache ahead of time
 * without playing anything.
 */
using UnityEngine;
using System.Collections.Generic;
using Utility;
public class AudioManager : MMOSingleton<AudioManager>
{
    /// <summary>
    /// Keyed by the full resource path, so PlayBGM("Battle") uses the key "Audio/BGM/Battle". A
    /// failed load in PlayBGM, PlayNormalAudio or PreloadAudio stores null under its path.
    /// </summary>
    private Dictionary<string, AudioClip> mAudioClipDic;

    private AudioSource m_BgAudioSource;
    private AudioSource m_NormalAudioSource;

    void Awake()
    {
        mAudioClipDic = new Dictionary<string, AudioClip>();

        // Removes any AudioSource already on the object so that the two sources created below are
        // the ones this class controls.
        foreach (var source in GetComponents<AudioSource>())
        {
            Destroy(source);
        }

        m_BgAudioSource = gameObject.AddComponent<AudioSource>();
        m_BgAudioSource.playOnAwake = true;
        m_BgAudioSource.loop = true;

        m_NormalAudioSource = gameObject.AddComponent<AudioSource>();
        // This source loops too, so a clip played here repeats until StopNormalAudio is called.
        m_NormalAudioSource.loop = true;
    }

    void OnDestroy()
    {
        if (mAudioClipDic != null)
        {
            mAudioClipDic.Clear();
            mAudioClipDic = null;
        }

        if (m_BgAudioSource != null)
        {
            m_BgAudioSource.Stop();
            m_BgAudioSource = null;
        }

        if (m_NormalAudioSource != null)
        {
            m_NormalAudioSource.Stop();
            m_NormalAudioSource = null;
        }
    }

    public void PlayBGM(string audioName)
    {
        // Halts the current track before its clip is replaced.
        StopBGM();

        string filePath = "Audio/BGM/" + audioName;
        // Only the key is checked, so a path cached as null after a failed load is served from the
        // cache and not loaded again.
        if (mAudioClipDic.ContainsKey(filePath))
        {
            Debug.LogFormat("播放了 {0} 音频文件", filePath);
            m_BgAudioSource.clip = mAudioClipDic[filePath];
            m_BgAudioSource.Play();
            return;
        }

        AudioClip audioClip = Singleton<ResManager>.Instance.GetRes<AudioClip>(filePath);
        if (null == audioClip)
        {
            Debug.LogErrorFormat("音频读取失败 FILE_PATH[{0}]", filePath);
        }

        mAudioClipDic[filePath] = audioClip;
        m_BgAudioSource.clip = audioClip;
        m_BgAudioSource.Play();
        Debug.LogFormat("播放了 {0} 音频文件", filePath);
    }

    public void StopBGM()
    {
        if (m_BgAudioSource.isPlaying)
        {
            m_BgAudioSource.Stop();
        }
    }

    public void PlayClipAudio(string filePath)
    {
        // Unlike PlayBGM, a null cache entry does not count as a hit, so the load is retried.
        if (mAudioClipDic.ContainsKey(filePath) && mAudioClipDic[filePath] != null)
        {
            Debug.LogFormat("播放了 {0} 音频文件", filePath);
            // PlayClipAtPoint plays through a temporary source at the main camera's position, so a
            // camera tagged MainCamera must exist.
            AudioSource.PlayClipAtPoint(mAudioClipDic[filePath], Camera.main.transform.position);
            return;
        }

        AudioClip audioClip = Singleton<ResManager>.Instance.GetRes<AudioClip>(filePath);
        if (null == audioClip)
        {
            Debug.LogErrorFormat("音频读取失败 FILE_PATH[{0}]", filePath);
            // Nothing is cached on failure, so the next call tries the load again.
            return;
        }

        mAudioClipDic[filePath] = audioClip;
        AudioSource.PlayClipAtPoint(audioClip, Camera.main.transform.position);
        Debug.LogFormat("播放了 {0} 音频文件",  filePath);
    }

    public void PlayClipAudio(string fileName,string audioName)
    {
        // ("Audio/UI", "Click") becomes "Audio/UI/Click". No "Audio/BGM/" prefix is added here,
        // unlike in PlayBGM.
        string filePath = fileName + "/" + audioName;
        PlayClipAudio(filePath);
    }

    public void PlayNormalAudio(string filePath)
    {
        // A request made while a clip is playing is ignored rather than replacing that clip, until
        // StopNormalAudio is called.
        if (m_NormalAudioSource.isPlaying) { return; }

        if (mAudioClipDic.ContainsKey(filePath))
        {
            Debug.LogFormat("播放了 {0} 音频文件", filePath);
            m_NormalAudioSource.clip = mAudioClipDic[filePath];
            m_NormalAudioSource.Play();
            return;
        }

        AudioClip audioClip = Singleton<ResManager>.Instance.GetRes<AudioClip>(filePath);
        if (null == audioClip)
        {
            Debug.LogErrorFormat("音频读取失败 FILE_PATH[{0}]", filePath);
        }

        mAudioClipDic[filePath] = audioClip;
        m_NormalAudioSource.clip = audioClip;
        m_NormalAudioSource.loop = true;
        m_NormalAudioSource.Play();
        Debug.LogFormat("播放了 {0} 音频文件", filePath);
    }

    public void StopNormalAudio()
    {
        if (m_NormalAudioSource.isPlaying)
        {
            m_NormalAudioSource.Stop();
        }
    }

    public void PreloadAudio(string filePath)
    {
        // An existing entry, including a null one, skips the load.
        if (mAudioClipDic.ContainsKey(filePath))
        {
            return;
        }

        AudioClip audioClip = Singleton<ResManager>.Instance.GetRes<AudioClip>(filePath);
        if (null == audioClip)
        {
            Debug.LogErrorFormat("音频读取失败 FILE_PATH[{0}]", filePath);
        }

        // Stored even when null, which also makes the play methods that check only the key skip
        // loading this path later.
        mAudioClipDic[filePath] = audioClip;
    }
}
