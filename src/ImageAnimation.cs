/*
 * Plays a frame animation on this object's Image by swapping in sprites from lSprites. Awake finds
 * the Image and may sort the frames; Start, OnEnable or Play show a frame. Update, while isOnAwake
 * is true, advances one frame each time the summed frame time passes flt_speed. Past the last
 * frame the clip wraps to 0 when isLoop is set; otherwise it stops and, with isVanish, hides the
 * object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageAnimation : MonoBehaviour
{
    public List<Sprite> lSprites;//图片集
	public bool isVanish = false;//脚本本身是否自动消失

	public float flt_speed =0.05f;//每帧间隔
	public bool isLoop = true;
	public bool isOnAwake = true;//是否Awake后马上播放动画
    public bool isSort = true;//是否按照文件名顺序从小到大排序
    public bool isShowEnable = false;
	private GameObject Parent;
    private Image shower;//用于展示的UI控件
    private int curFrame = 0;
    private float fDelta = 0;
    public int FrameCount
    {
        get{
            return lSprites.Count;
        }
    }
    public float showerWidth
    {
        get
        {
            if (shower == null)
                return 0; 
            return shower.rectTransform.rect.width;
        }
    }
    public float showerHeight
    {
        get
        {
            if (shower == null)
                return 0;
            return shower.rectTransform.rect.height;
        }
    }
    public void Sort()
    {
        if (lSprites.Count < 1)
            return;
        // Orders frames by the integer after the first underscore, so run_2 comes before run_10; a
        // name without an underscore, or with non-digits after it, throws.
        lSprites.Sort(delegate(Sprite x, Sprite y)
        {
            int i = int.Parse(x.name.Split('_')[1]);
            int j = int.Parse(y.name.Split('_')[1]);
            if (i != j)
                return i.CompareTo(j);
            return 0;
        });
    }
    void Awake()
    {
        this.shower = GetComponent<Image>();
        if (isSort)
            Sort();
    }
    void Start()
    {
        if (isOnAwake)
        {
            Play(this.curFrame);
        }
    }
    void OnEnable()
    {
        curFrame = 0;
        if (isShowEnable)
            Play(curFrame);
    }

    /// <summary>
    /// 开始播放
    /// </summary>
    public void Play(List<Sprite> sps)
    {
        lSprites = sps;
        curFrame = 0;
        Play(curFrame);
        isOnAwake = true;
    }
	public void Play(int iFrame)
	{
		if (!shower.enabled)
			shower.enabled = true;
		if (iFrame >= FrameCount)
		{
			if (isLoop)
				iFrame = 0;//循环
			else
			{
				if (isVanish)
				{
					if (this.Parent == null)
						this.Parent = gameObject;
					Parent.SetActive(false);
				}
				return;//时间到
			}
		}

		// Catches an empty list: looping sets iFrame to 0, which still equals a FrameCount of 0,
		// so nothing is shown.
		if (iFrame >= FrameCount)
			return;
		this.shower.sprite = lSprites[iFrame];
		this.curFrame = iFrame;
        this.shower.SetNativeSize();
	}

	void Update()
	{
        if (!isOnAwake)
            return;
		fDelta += Time.deltaTime;
		// At 30 frames per second each update adds about 0.033, so with 0.05 the frame changes
		// every second update; resetting to 0 drops the leftover time.
		if (fDelta > flt_speed)
		{
			fDelta = 0;
			curFrame++;
			Play(curFrame);//等待时间，显示画面
		}
	}
}
