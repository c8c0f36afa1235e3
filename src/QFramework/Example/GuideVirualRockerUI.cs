/*
 * Turns pointer drags over this UI rectangle into movement vectors and sends them through
 * UIManager. OnPointerDown and OnPointerEnter set the last screen position. Each OnDrag whose
 * current raycast hits this same object converts the previous and current screen points to world
 * points on the rectangle's plane and sends their difference. One message object, created in
 * Awake, is reused for every send, so only its DragVector changes between messages.
 */
using QFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using DorraRo;
using DorraRo.UI;


namespace QFramework.Example
{
    public class GuideVirualRockerUI : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler
    {
        //游戏UI所在画布的该UI所在的物体上的组件(RectTransform)
        [HideInInspector] public RectTransform RectTrans;

        /// <summary>
        /// Screen position of the previous drag sample. OnDrag reads it before overwriting it, so a
        /// press or enter must set it first.
        /// </summary>
        Vector2 mPrePosition;
        QAreaGameMsg mDragData;


        void Awake()
        {
            RectTrans = transform as RectTransform;
            // Every pointer handler dereferences this message, so Awake must run before any
            // pointer event reaches this component.
            mDragData = new QAreaGameMsg(Vector3.zero, RectTrans);
        }

        #region IBeginDragHandler接口的实现

        //实现该接口时，当拖拽开始时，会调用该方法(只会调用一次)
        public void OnBeginDrag(PointerEventData eventData)
        {
        }

        #endregion

        #region IEndDragHandler接口的实现

        //实现该接口时，当拖拽结束(OnPointerUp)时，会调用此方法(只会调用一次)
        public void OnEndDrag(PointerEventData eventData)
        {
        }

        #endregion


        #region IDragHandler接口的实现

        //实现该接口时，当拖动时会被调用
        public void OnDrag(PointerEventData eventData)
        {
            var curRayscast = eventData.pointerCurrentRaycast;
            // Drag samples taken while the pointer is over another object are ignored and leave
            // mPrePosition unchanged. When the pointer comes back, OnPointerEnter resets it so the
            // next delta starts from the re-entry point.
            if (curRayscast.gameObject == gameObject)
            {
                var pre = mPrePosition;
                mPrePosition = curRayscast.screenPosition;
                RectTransformUtility.ScreenPointToWorldPointInRectangle(RectTrans, pre, eventData.enterEventCamera, out Vector3 preLocalWPoint);
                RectTransformUtility.ScreenPointToWorldPointInRectangle(RectTrans, curRayscast.screenPosition, eventData.enterEventCamera, out Vector3 curLocalWPoint);
                // The result is the movement since the last accepted sample, not since the press.
                // Example: world points (1,2,0) then (1.5,2,0) give DragVector (0.5,0,0).
                mDragData.DragVector = (curLocalWPoint - preLocalWPoint);
                UIManager.Instance.SendMsg(mDragData);
            }
        }

        #endregion

        #region IPointDownHandler接口的实现

        //实现该接口时，当按下时会被调用
        public void OnPointerDown(PointerEventData eventData)
        {
            mPrePosition = eventData.pointerPressRaycast.screenPosition;
            // On press the message carries a zero vector, marking a touch that has started but not
            // moved yet.
            mDragData.DragVector = Vector3.zero;
            UIManager.Instance.SendMsg(mDragData);
        }

        #endregion

        #region IPointerUpHandler接口的实现

        //实现该接口时 松开时会被调用
        public void OnPointerUp(PointerEventData eventData)
        {
        }

        #endregion

        #region IPointerEnterHandler接口的实现

        //实现该接口时 当指针进入当前物体的时候该方法被调用
        public void OnPointerEnter(PointerEventData eventData)
        {
            var curRayscast = eventData.pointerCurrentRaycast;
            if (curRayscast.gameObject == gameObject)
            {
                mPrePosition = curRayscast.screenPosition;
            }
        }

        #endregion
    }
}
