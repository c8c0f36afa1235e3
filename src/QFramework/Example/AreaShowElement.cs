/*
 * Lifts an area's image out of its record into a showcase slot and then puts it back. Both show
 * methods store the record and reparent its mAreaImage under Rt_ShowPos. They tween it to the
 * slot's origin at 2.5 times scale over 0.3 s and turn on its LineRoot. FnDoHide reverses these
 * steps and sends MjAreaShowResult once the return move ends. FnDoHide reads mAreaRecord, so one
 * of the show methods must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
using DorraRo;
using DorraRo.Extension;
using DorraRo.AreaGame;

namespace QFramework.Example
{
	public class AreaShowElement : UIElement
	{
		[SerializeField]
		public Image Img_AreaShowBg;
		[SerializeField]
		public RectTransform Rt_ShowPos;

		AreaRecord mAreaRecord;
		
		void Awake()
		{
			// This is only clickable while the background is active, and FnDoShowAndNoBg turns the
			// background off, so that mode has no click-to-hide.
			Img_AreaShowBg.AddOnClick(go => 
			{
				FnDoHide();
			} , true);
		}

		public void FnDoHide()
		{
			gameObject.SetActive(false);

			mAreaRecord.mAreaImage.transform.DOKill();
			mAreaRecord.mAreaImage.GetComponent<RectTransform>().pivot = new Vector2(0.5f,0.5f);
			// SetParent keeps the world position by default, so the image glides from its
			// on-screen spot back to the record's origin.
			mAreaRecord.mAreaImage.transform.SetParent(mAreaRecord.transform);
			mAreaRecord.mAreaImage.transform.DOLocalMove(Vector3.zero, 0.3f).OnComplete(FnDoEnd);
			mAreaRecord.mAreaImage.transform.DOScale(Vector3.one, 0.3f);

			mAreaRecord.LineRoot.SetActive(false);
		}

		public void FnDoShow(AreaRecord areaRecord)
		{
			mAreaRecord = areaRecord;

			var imgObj = areaRecord.mAreaImage.transform;
			// Killing running tweens stops a half-finished hide from fighting this zoom, and
			// killed tweens skip OnComplete, so an interrupted hide never sends MjAreaShowResult.
			imgObj.DOKill();
			imgObj.SetParent(Rt_ShowPos);
			imgObj.DOLocalMove(Vector3.zero, 0.3f);
			imgObj.DOScale(Vector3.one * 2.5f, 0.3f);
			// The move targets local position zero, and showPivot picks which point of the image
			// lands on that spot.
			areaRecord.mAreaImage.GetComponent<RectTransform>().pivot = areaRecord.showPivot;
			Img_AreaShowBg.SetActive(true);
			areaRecord.LineRoot.SetActive(true);

			gameObject.SetActive(true);
		}

		public void FnDoShowAndNoBg(AreaRecord areaRecord,bool isNewPlayerGuide)
		{
			mAreaRecord = areaRecord;

			var imgObj = areaRecord.mAreaImage.transform;
			imgObj.DOKill();
			imgObj.SetParent(Rt_ShowPos);
			imgObj.DOLocalMove(Vector3.zero, 0.3f);
			imgObj.DOScale(Vector3.one * 2.5f, 0.3f);
			areaRecord.LineRoot.SetActive(true);
			Img_AreaShowBg.SetActive(false);
			gameObject.SetActive(true);
			areaRecord.mAreaImage.GetComponent<RectTransform>().pivot = areaRecord.showPivot;

			if(isNewPlayerGuide)
			{
				Canvas canvas = gameObject.GetComponent<Canvas>();
				if(canvas == null)
					canvas = gameObject.AddComponent<Canvas>();

				if(gameObject.GetComponent<GraphicRaycaster>() == null)
					gameObject.AddComponent<GraphicRaycaster>();
					
				// The override canvas draws this element above canvases with a lower sorting
				// order, and the GraphicRaycaster lets it still take clicks.
				canvas.overrideSorting = true;
				canvas.sortingOrder = 130;
			}
			
		}

		void FnDoEnd()
		{
			this.SendEvent<enuConsoleKey>(enuConsoleKey.MjAreaShowResult);
		}


		protected override void OnBeforeDestroy()
		{
		}

		public void Clear()
		{
			Img_AreaShowBg = null;
			Rt_ShowPos = null;
		}

		public override string ComponentName
		{
			get { return "AreaShowElement";}
		}
	}
}
