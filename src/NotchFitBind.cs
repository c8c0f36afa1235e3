/*
 * Registers its RectTransform with NotchCheck in Awake and, on each fit, sets anchoredPosition to
 * the stored base position minus the offset, so top or right insets push it down or left and
 * bottom or left insets push it up or right.
 */
using UnityEngine;

/// <summary>
/// 刘海屏的适配组件，挂在需要做适配的UI上，然后配置好适配策略即可
/// </summary>
public class NotchFitBind : MonoBehaviour
{
    [SerializeField]
    private NotchCheck.ScreenFitPos FitPos = NotchCheck.ScreenFitPos.TopRight;

    private Vector2 oriAnchorPos;
    private RectTransform rectTrans;

    private void Awake()
    {
        rectTrans = GetComponent<RectTransform>();
        RefreshOriPos();
        NotchCheck.Instance.AddScreenFit(this, ScreenFitCallBack, FitPos);
    }

    private void ScreenFitCallBack(Vector2 v)
    {
        rectTrans.anchoredPosition = oriAnchorPos - v;
    }

    /// <summary>
    /// Call this after moving the element by hand; otherwise the next fit measures from the old
    /// base position.
    /// </summary>
    public void RefreshOriPos()
    {
        oriAnchorPos = rectTrans.anchoredPosition;
    }
}
