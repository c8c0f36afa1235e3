/*
 * Loading panel that starts the hot update itself. OnInit sets up icon animations and a progress
 * label, then calls the HotFix delegate from its UILoadingData. The label reads the shared
 * Const.flt_Progress, which the download code writes, and both update subscriptions end with this
 * panel through AddTo.
 */
using QFramework;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;

namespace QFramework.PerimeterGame
{
	// Generate Id:c3e029c7-8c55-49e1-87c7-731a2870b156
	public class UILoadingData : UIPanelData
    {
        public Action HotFix;
	}
	public class UILoading : UIPanel
	{
        Image[] arr_icon;
		public const string NAME = "UILoading";

		[SerializeField]
		public RectTransform panle_icon;
        [SerializeField]
        public Text Text_jd;

        private UILoadingData mPrivateData = null;

		protected override void ProcessMsg (int eventId, QMsg msg)
		{
		}

		protected override void OnInit(IUIData uiData)
		{
			mData = uiData as UILoadingData ?? new UILoadingData();                

            arr_icon = panle_icon.GetComponentsInChildren<Image>(true);

            int index = 0;
            float waitTime = 0;
            // Starts one icon's loops every 0.1 seconds until index reaches half the icon count.
            // Each step bobs the icon at index on Y and pulses the icon four places later in
            // scale, both yoyo-looping forever; with eight icons, four pairs start over roughly
            // 0.3 seconds.
            Observable.Where(Observable.EveryUpdate(), _ => index < arr_icon.Length / 2).Subscribe(_ =>
            {
                if (Time.time > waitTime)
                {
                    waitTime = Time.time + 0.1f;
                    arr_icon[index].rectTransform.DOAnchorPosY(15, 0.4f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                    arr_icon[index + 4].transform.DOScale(0.5f, 0.4f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                    index++;
                }
            }).AddTo(this);

            // Redraws the percentage each frame only while progress is below 1; for example, 0.75
            // shows as 75%.
            Observable.Where(Observable.EveryUpdate(), _=> Const.flt_Progress<1).Subscribe(_ =>
            {
                Text_jd.text = Const.flt_Progress*100 + "%";
            }).AddTo(this);

            mData.HotFix();
        }


		protected override void OnOpen(IUIData uiData)
		{
		}

		protected override void OnShow()
		{
		}
		
		protected override void OnHide()
		{
		}

		protected override void OnClose()
		{
		}

		public UILoadingData mData
		{
			get 
			{
				return mPrivateData ?? (mPrivateData = new UILoadingData());
			}
			set
			{
				mUIData = value;
				mPrivateData = value;
			}
		}

		protected override void ClearUIComponents()
		{			
			panle_icon = null;
			Text_jd = null;
			mData = null;
		}
    }
}
