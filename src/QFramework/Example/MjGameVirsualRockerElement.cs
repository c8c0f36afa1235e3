/*
 * Turns pointer drags on its own rect into world-space movement deltas sent as QAreaGameMsg.
 * Pointer down and pointer enter seed mPrePosition. Each drag projects the previous and current
 * screen points onto the rect's plane and sends their difference. One message object, made in
 * Awake, is overwritten and reused for every send.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace QFramework.Example
{
	public class MjGameVirsualRockerElement : UIElement, IBeginDragHandler, IEndDragHandler, IDragHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler		
	{
		Vector2 mPrePosition;
		RectTransform mRectTrans;
		QAreaGameMsg mDragData;	

		void Awake()
		{
			mRectTrans = transform as RectTransform;	
			mDragData = new QAreaGameMsg(Vector3.zero);		
		}
 
		public void OnBeginDrag(PointerEventData eventData)
		{

		}
 
		public void OnEndDrag(PointerEventData eventData)
		{

		}
 
		public void OnDrag(PointerEventData eventData)
		{
			var raycastResultTmp = eventData.pointerCurrentRaycast;
			// Drags over other objects are dropped without updating mPrePosition, and
			// OnPointerEnter reseeds it on return, so no jump is sent.
			if(raycastResultTmp.gameObject != gameObject)
				return;

			var prePostion = mPrePosition;
			mPrePosition = raycastResultTmp.screenPosition;

			Vector3 worldPosPre, worldPos;
			RectTransformUtility.ScreenPointToWorldPointInRectangle(mRectTrans, prePostion, eventData.enterEventCamera, out worldPosPre);
			RectTransformUtility.ScreenPointToWorldPointInRectangle(mRectTrans, raycastResultTmp.screenPosition, eventData.enterEventCamera, out worldPos);
			// On a screen-space overlay canvas with a null camera, world x and y match screen
			// pixels, so a move from (100,200) to (110,200) sends (10,0,0).
			mDragData.DragVector = worldPos - worldPosPre;
			SendMsg(mDragData);
		}
 
		public void OnPointerDown(PointerEventData eventData)
		{
			mPrePosition = eventData.pointerPressRaycast.screenPosition;
			mDragData.DragVector = Vector3.zero;
			SendMsg(mDragData);
		}

		public void OnPointerUp(PointerEventData eventData)
		{

		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			var raycastResultTmp = eventData.pointerCurrentRaycast;
			if(raycastResultTmp.gameObject != gameObject)
				return;

			mPrePosition = raycastResultTmp.screenPosition;

		}

		public void Clear()
		{

		}

		public override string ComponentName
		{
			get { return "MjGameVirsualRockerElement";}
		}
	}
}
