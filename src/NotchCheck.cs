/*
 * Tracks the screen safe area and sends offsets to registered UI so it can move clear of notches
 * and cutouts. A singleton that is created on first use and kept across scenes polls
 * Screen.safeArea every frame. When the area changes, each registration whose bound object is
 * still alive receives the inset for its edge or corner, converted to UI units. Each registration
 * also receives its offset once as soon as it is added, and each caller decides how to apply the
 * vector.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 刘海屏检测脚本
/// </summary>
public class NotchCheck : MonoBehaviour
{
    private static NotchCheck instance;

    public static NotchCheck Instance
    {
        get
        {
            if (instance == null)
            {
                // The first access creates the host object and runs Init; the list that
                // AddScreenFit uses exists only after Init.
                instance = new GameObject("NotchCheck").AddComponent<NotchCheck>();
                DontDestroyOnLoad(instance.gameObject);
                instance.Init();
            }
            return instance;
        }
    }

    /// <summary>
    /// Corner members are sums of two edge values, for example TopLeft = 1 + 4 = 5; the fit methods
    /// match these exact values rather than testing bits.
    /// </summary>
    public enum ScreenFitPos
    {
        Top = 0x0001,
        Bottom = 0x0002,
        Left = 0x0004,
        Right = 0x0008,

        TopLeft = Top + Left,
        BottomLeft = Left + Bottom,
        TopRight = Top + Right,
        BottomRight = Right + Bottom,
    }

    /// <summary>
    /// Holds the last observed safe area, which Update compares against to detect a change.
    /// </summary>
    private Rect ScreenSaveRect;
    private List<ScreenFit> screenFitList;

    public class ScreenFit
    {
        public ScreenFitPos bindPos;
        /// <summary>
        /// The bound object is the identity key: it is used for the duplicate check and to decide
        /// whether the registration is still alive.
        /// </summary>
        public object bindObj;
        public Action<Vector2> callBack;
    }

    private void Init()
    {
        screenFitList = new List<ScreenFit>();
        ScreenSaveRect = Screen.safeArea;
    }

    private void Update()
    {
        // Any difference in position or size triggers a refit of every registration.
        if (ScreenSaveRect.x != Screen.safeArea.x || ScreenSaveRect.y != Screen.safeArea.y
            || ScreenSaveRect.width != Screen.safeArea.width || ScreenSaveRect.height != Screen.safeArea.height)
        {
            ScreenSaveRect = Screen.safeArea;
            DoAllFit(Screen.safeArea, Screen.width, Screen.height);
        }
    }

    public void AddScreenFit(object obj, Action<Vector2> cb, ScreenFitPos pos)
    {
        // Duplicates are detected by reference equality; a second registration for the same object
        // is logged and ignored, and its callback is not called.
        if (screenFitList.Find(x => x.bindObj == obj) != null)
        {
            MyDebug.LogError("同一个对象不允许重复添加2次，请检查!");
            return;
        }

        ScreenFit sf = new ScreenFit();
        sf.bindObj = obj;
        sf.callBack = cb;
        sf.bindPos = pos;
        screenFitList.Add(sf);

        // The new entry is fitted at once, so the UI is correct without waiting for a safe-area
        // change.
        DoFit(Screen.safeArea, Screen.width, Screen.height, sf);
    }

    /// <summary>
    /// Screen.safeArea is in pixels with a bottom-left origin; for example, height 2436, y 102 and
    /// safe height 2202 give a top inset of 2436 - 2304 = 132, clamped to at least 0.
    /// </summary>
    public float CalcDeltaTop(Rect safeArea, float width, float height)
    {
        //计算顶部屏幕适配大小
        float deltaTop = height - (safeArea.y + safeArea.height);
        return Mathf.Max(0, deltaTop);
    }

    /// <summary>
    /// Returns the bottom inset as a non-positive value, for example -102 when safeArea.y is 102;
    /// it is not clamped.
    /// </summary>
    public float CalcDeltaBottom(Rect safeArea, float width, float height)
    {
        //计算底部适配大小
        return -1 * safeArea.y;
    }

    /// <summary>
    /// Returns the left inset as a non-positive value, the negated safeArea.x.
    /// </summary>
    public float CalcDeltaLeft(Rect safeArea, float width, float height)
    {
        //计算左部适配大小
        return -1 * safeArea.x;
    }

    /// <summary>
    /// Returns the right inset as the positive gap between the safe area's right edge and the
    /// screen width, clamped to at least 0.
    /// </summary>
    public float CalcDeltaRight(Rect safeArea, float width, float height)
    {
        //计算右部适配大小
        float deltaOriX = width - (safeArea.x + safeArea.width);
        return Mathf.Max(0, deltaOriX);
    }

    private void DoAllFit(Rect safeArea, float width, float height)
    {
        // When the safe area covers the whole screen, no callback runs.
        if (safeArea.width == width && safeArea.height == height)
        {
            return;
        }

        // The list is rebuilt from the old one, so entries whose object is null or has been
        // destroyed are dropped here.
        List<ScreenFit> saveList = screenFitList;
        screenFitList = new List<ScreenFit>();

        float deltaTop = CalcDeltaTop(safeArea, width, height);
        float deltaBottom = CalcDeltaBottom(safeArea, width, height);
        float deltaLeft = CalcDeltaLeft(safeArea, width, height);
        float deltaRight = CalcDeltaRight(safeArea, width, height);
        float deltaX = 0, deltaY = 0;

        for (int i = 0; i < saveList.Count; i++)
        {
            // For Unity objects, the == null test uses Unity's overloaded equality, which is also
            // true for destroyed objects.
            if (saveList[i].bindObj != null && !(saveList[i].bindObj is UnityEngine.Object bindUnityObj && bindUnityObj == null))
            {
                switch (saveList[i].bindPos)
                {
                    case ScreenFitPos.Left:
                        deltaX = deltaLeft;
                        deltaY = 0f;
                        break;
                    case ScreenFitPos.Right:
                        deltaX = deltaRight;
                        deltaY = 0;
                        break;
                    case ScreenFitPos.Top:
                        deltaX = 0;
                        deltaY = deltaTop;
                        break;
                    case ScreenFitPos.Bottom:
                        deltaX = 0;
                        deltaY = deltaBottom;
                        break;

                    case ScreenFitPos.TopLeft:
                        deltaX = deltaLeft;
                        deltaY = deltaTop;
                        break;
                    case ScreenFitPos.TopRight:
                        deltaX = deltaRight;
                        deltaY = deltaTop;
                        break;
                    case ScreenFitPos.BottomLeft:
                        deltaX = deltaLeft;
                        deltaY = deltaBottom;
                        break;
                    case ScreenFitPos.BottomRight:
                        deltaX = deltaRight;
                        deltaY = deltaBottom;
                        break;
                }

                // Top and right offsets come out positive, while bottom and left offsets come out
                // zero or negative.
                saveList[i].callBack?.Invoke(ScreenSizeToUISize(new Vector2(deltaX, deltaY)));
                screenFitList.Add(saveList[i]);
            }
        }
    }

    /// <summary>
    /// Applies the same edge selection to a single entry, without the liveness check or list
    /// rebuild.
    /// </summary>
    private void DoFit(Rect safeArea, float width, float height, ScreenFit fitObj)
    {
        if (safeArea.width == width && safeArea.height == height)
        {
            return;
        }

        float deltaTop = CalcDeltaTop(safeArea, width, height);
        float deltaBottom = CalcDeltaBottom(safeArea, width, height);
        float deltaLeft = CalcDeltaLeft(safeArea, width, height);
        float deltaRight = CalcDeltaRight(safeArea, width, height);
        float deltaX = 0, deltaY = 0;

        switch (fitObj.bindPos)
        {
            case ScreenFitPos.Left:
                deltaX = deltaLeft;
                deltaY = 0f;
                break;
            case ScreenFitPos.Right:
                deltaX = deltaRight;
                deltaY = 0;
                break;
            case ScreenFitPos.Top:
                deltaX = 0;
                deltaY = deltaTop;
                break;
            case ScreenFitPos.Bottom:
                deltaX = 0;
                deltaY = deltaBottom;
                break;

            case ScreenFitPos.TopLeft:
                deltaX = deltaLeft;
                deltaY = deltaTop;
                break;
            case ScreenFitPos.TopRight:
                deltaX = deltaRight;
                deltaY = deltaTop;
                break;
            case ScreenFitPos.BottomLeft:
                deltaX = deltaLeft;
                deltaY = deltaBottom;
                break;
            case ScreenFitPos.BottomRight:
                deltaX = deltaRight;
                deltaY = deltaBottom;
                break;
        }
        fitObj.callBack?.Invoke(ScreenSizeToUISize(new Vector2(deltaX, deltaY)));
    }

    /// <summary>
    /// Pixels are scaled to a 750-unit reference height; for example, Screen.height 1500 gives a
    /// factor of 0.5, so a 132-pixel inset becomes 66 units. Only the height is used.
    /// </summary>
    private Vector2 ScreenSizeToUISize(Vector2 screenPixel)
    {
        //计算屏幕缩放系数
        float screenLength = 750f / Screen.height;

        return new Vector2(screenPixel.x * screenLength, screenPixel.y * screenLength);
    }
}
