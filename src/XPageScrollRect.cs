/*
 * A ScrollRect that snaps horizontal content to whole pages. Each drag records its start and end
 * pointer positions. On release the page changes by one if the drag distance passes the threshold,
 * otherwise if the scroll velocity does, and the content is then tweened to x = -PageWidth *
 * CurPage. SetTurningPage must be called first to set the page count, width and timing; optional
 * listeners receive each drag event together with the current page.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// 支持多页的滚动视图，多用于翻页操作，必须是横向大列表，水平滑动
/// </summary>
public class XPageScrollRect : ScrollRect
{
    /// <summary>
    /// The velocity threshold stays 0 until SetTurningSpeed is called, so any nonzero horizontal
    /// velocity turns a page.
    /// </summary>
    private float MinSpeedToTurningPage;
    private Action<PointerEventData, int> DelOnBeginDrag;
    private Action<PointerEventData, int> DelOnEndDrag;
    private Action<PointerEventData, int> DelOnDrag;
    private Tweener scrollTweener;
    private int PageCount { get; set; }                 //页数
    private int CurPage { get; set; }                   //当前页码
    private float PageWidth { get; set; }               //每页宽
    private float MinPageMoveDis { get; set; }          //最小页面移动距离，滑动超过一定距离后才能换页
    private float PageMoveTime { get; set; }            //每次移动到下一页时需要的时间
    private Vector2 StartPoint { get; set; }
    private Vector2 EndPoint { get; set; }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        DelOnBeginDrag?.Invoke(eventData, CurPage);
        StartPoint = eventData.position;

        // Killing the running tween lets the finger take over in the middle of a page animation.
        if (scrollTweener != null)
        {
            scrollTweener.Kill();
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        EndPoint = eventData.position;

        // Distance is checked first, and velocity is consulted only when the drag was shorter than
        // the threshold.
        if (!PageTuningByDistance())
        {
            PageTuningBySpeed();
        }

        // The end-drag listener receives the page number after it has been updated.
        DelOnEndDrag?.Invoke(eventData, CurPage);
        TurningPage();
        StartPoint = Vector2.zero;
        EndPoint = Vector2.zero;
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        DelOnDrag?.Invoke(eventData, CurPage);
    }

    private bool PageTuningByDistance()                               //滑动距离超过最小移动距离则换页
    {
        Vector2 dis = EndPoint - StartPoint;
        // Dragging left (negative x) moves to the next page, clamped to PageCount - 1; for
        // example, with 3 pages CurPage 2 stays 2. At the default threshold of 0, any horizontal
        // movement turns the page.
        if (dis.x < -MinPageMoveDis)
        {
            CurPage = Mathf.Min(CurPage + 1, PageCount - 1);
            return true;
        }
        else if (dis.x > MinPageMoveDis)
        {
            CurPage = Mathf.Max(0, CurPage - 1);
            return true;
        }
        return false;
    }

    private void PageTuningBySpeed()                                //滑动速度过快则换页
    {
        if (velocity.x < -MinSpeedToTurningPage)
        {
            CurPage = Mathf.Min(CurPage + 1, PageCount - 1);
        }
        else if (velocity.x > MinSpeedToTurningPage)
        {
            CurPage = Mathf.Max(0, CurPage - 1);
        }
    }

    private void TurningPage()
    {
        if (scrollTweener != null)
        {
            scrollTweener.Kill();
        }
        // Stopping the ScrollRect's inertia keeps it from moving the content while the tween runs.
        StopMovement();
        // The y target is always 0; for example, PageWidth 720 and CurPage 2 give x = -1440.
        scrollTweener = content.DOAnchorPos(new Vector2(-PageWidth * CurPage, 0), PageMoveTime).OnComplete(() => { scrollTweener.Kill(); });
    }

    public void AddDragListener(Action<PointerEventData, int> begin, Action<PointerEventData, int> on, Action<PointerEventData, int> end)
    {
        // Each call replaces all three listeners, and null is accepted because every listener is
        // invoked with ?.
        DelOnBeginDrag = begin;
        DelOnEndDrag = end;
        this.DelOnDrag = on;
    }

    public void SetTurningPage(float pageWidth, float moveTime, int pageCount, float minPageMoveDis = 0, int curPage = 0)     //初始化翻页设置
    {
        this.PageCount = pageCount;
        this.CurPage = curPage;
        this.PageWidth = pageWidth;
        this.PageMoveTime = moveTime;
        this.MinPageMoveDis = minPageMoveDis;
        TurningPage();
    }

    /// <summary>
    /// Reuses the width, time and count stored by the full overload.
    /// </summary>
    public void SetTurningPage(int curPage = 0)
    {
        this.CurPage = curPage;
        TurningPage();
    }

    public void SetTurningSpeed(float speed)
    {
        this.MinSpeedToTurningPage = speed;
    }
}
