/*
 * Starts and stops an ImageAnimation on the same object and reports frame changes. Update finds
 * which of the animation's sprites the Image shows; when that index differs from the last one
 * reported, it calls the callback with the index and the frame count.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 序列帧播放控制：帧由同物体上的 ImageAnimation 播放，这里负责开始/停止和每帧回调
/// </summary>
[RequireComponent(typeof(ImageAnimation))]
public class UISecquenceFrame : MonoBehaviour
{
    /// <summary>
    /// 每换一帧回调(当前帧, 总帧数)
    /// </summary>
    [NonSerialized]
    public Action<int, int> PlayPerFrameCallback;

    private int mLastFrame = -1;

    private ImageAnimation Anim
    {
        get { return GetComponent<ImageAnimation>(); }
    }

    public UISecquenceFrame SetPlay(bool play, bool loop)
    {
        ImageAnimation anim = Anim;
        anim.isLoop = loop;
        // ImageAnimation 只在 isOnAwake 为 true 时逐帧推进
        anim.isOnAwake = play;
        // Reset so that the first frame shown after SetPlay is reported even if it equals the last
        // one.
        mLastFrame = -1;
        if (play && anim.isActiveAndEnabled)
        {
            anim.Play(anim.lSprites);
        }
        return this;
    }

    private void Update()
    {
        ImageAnimation anim = Anim;
        if (PlayPerFrameCallback == null || !anim.isOnAwake)
        {
            return;
        }
        int frame = anim.lSprites.IndexOf(GetComponent<Image>().sprite);
        if (frame >= 0 && frame != mLastFrame)
        {
            mLastFrame = frame;
            PlayPerFrameCallback(frame, anim.FrameCount);
        }
    }
}
