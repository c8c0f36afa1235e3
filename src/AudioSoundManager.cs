/*
 * Plays background music and sound effects through AudioSources added to this object: one source
 * for all background tracks, and one per effect name, made on first play from a Resources clip and
 * then reused. The on/off switches mute sources rather than stop them, and the background switch
 * is also applied whenever a track starts.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 声音管理：背景音乐一个AudioSource，每个音效名一个AudioSource；音频按名字从Resources加载
/// </summary>
public class AudioSoundManager : MonoBehaviour
{
    private AudioSource mBgSource;

    private Dictionary<string, AudioSource> mEffectDic = new Dictionary<string, AudioSource>();

    private bool mIsBgOn = true;

    private bool mIsEffectOn = true;

    public void FnPlayBg(string name)
    {
        if (mBgSource == null)
        {
            mBgSource = gameObject.AddComponent<AudioSource>();
        }
        mBgSource.clip = Resources.Load<AudioClip>(name);
        mBgSource.loop = true;
        mBgSource.mute = !mIsBgOn;
        mBgSource.Play();
    }

    /// <summary>
    /// 音效关闭时不播放
    /// </summary>
    public void FnPlayEffect(string name, bool isLoop = false)
    {
        // While effects are off the call returns before any load, so nothing plays and no source
        // is made.
        if (!mIsEffectOn)
        {
            return;
        }
        AudioSource source;
        if (!mEffectDic.TryGetValue(name, out source))
        {
            AudioClip clip = Resources.Load<AudioClip>(name);
            // A missing clip makes no source, so the load is tried again on each call.
            if (clip == null)
            {
                return;
            }
            source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            mEffectDic.Add(name, source);
        }
        source.loop = isLoop;
        source.Play();
    }

    public void FnStopEffect(string name)
    {
        AudioSource source;
        if (mEffectDic.TryGetValue(name, out source))
        {
            source.Stop();
        }
    }

    public void FnSetBgOnOff(bool isOn)
    {
        mIsBgOn = isOn;
        if (mBgSource != null)
        {
            mBgSource.mute = !isOn;
        }
    }

    public void FnSetEffectOnOff(bool isOn)
    {
        mIsEffectOn = isOn;
        foreach (AudioSource source in mEffectDic.Values)
        {
            source.mute = !isOn;
        }
    }
}
