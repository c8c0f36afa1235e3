/*
 * An Image that takes UI raycasts over its whole area, except that, with click-through set, points
 * inside a chosen RectTransform pass to whatever lies beneath.
 */
namespace DorraRo.UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using DorraRo.Extension;

    /// <summary>
    /// 镂空遮罩：整张图遮挡，镂空区域可设置为点击穿透
    /// </summary>
    public class ImageHollowOut : Image
    {
        private RectTransform mHollowOutRect;

        private bool mIsClickThrough;

        /// <summary>
        /// 设置镂空区域(null为无镂空)及镂空处是否点击穿透
        /// </summary>
        public void FnSetHollowOut(RectTransform rect, bool isClickThrough)
        {
            // Only hit testing changes: the image still draws over the hole.
            mHollowOutRect = rect;
            mIsClickThrough = isClickThrough;
        }

        public override bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
        {
            // 穿透时，镂空区域内不接收射线
            return !(mIsClickThrough && mHollowOutRect != null && mHollowOutRect.IsWorldInRectangle(screenPoint));
        }
    }
}
