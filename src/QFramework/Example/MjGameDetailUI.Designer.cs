using UnityEngine;
using UnityEngine.UI;
using DorraRo;
using System;
using static MyDebug;
using DorraRo.AreaGame;
using DorraRo.Extension;

namespace QFramework.Example
{
	public class MjGameDetailUIData : UIPanelData
	{
		public Action AdPlayCompleteCallback;
		public Action AdPlayCancle;
	}
	public class MjGameDetailUI : UIPanel
	{
		public const string NAME = "MjGameDetailUI";
		[SerializeField]
		public RectTransform Rt_LoadRood;
		[SerializeField]
		public Text   Txt_Note;
		[SerializeField]
		public Image  Btn_Sure;
		[SerializeField]
		public Image  Btn_Cancle;
		[SerializeField]
		public RectTransform Rt_NoAd;
		[SerializeField]
		public Text   Txt_OnoAdd;
		[SerializeField]
		public Image  Btn_Close;

		protected override void ProcessMsg(int eventId, QMsg msg)
		{
		}

		protected override void OnInit(IUIData uiData)
		{
			mData = uiData as MjGameDetailUIData ?? new MjGameDetailUIData();
			var adType = MjLogicData.Instance.Int_AdType;
			Rt_LoadRood.SetActive(true);
			Rt_NoAd.SetActive(false);
			
			Btn_Close.AddOnClick(go =>
			{
				CloseSelf();
				SendMsg(new QMjLevelMsg(false));
				mData.AdPlayCancle.Invoke();
			} , true);

			Btn_Cancle.AddOnClick(go =>
			{
				CloseSelf();
				SendMsg(new QMjLevelMsg(false));
				mData.AdPlayCancle.Invoke();
			} , true);

			Btn_Sure.AddOnClick(go => 
			{
				Debug.Log("当前广告平台"+MjLogicData.Instance.Int_AdPlatform);
				if(MjLogicData.Instance.Int_AdPlatform == 0)
				{
					Rt_LoadRood.SetActive(false);
					Rt_NoAd.SetActive(true);
				}
				else
				{
					if(Application.internetReachability == NetworkReachability.NotReachable )
					{
						Rt_LoadRood.SetActive(false);
						Rt_NoAd.SetActive(true);
						
						Txt_OnoAdd.text = $"网络异常，获取广告失败！";
						Log.Invoke($"当前未联网，无法获取广告！");
					}
					else
					{
						if(adType == 1)
						{	
							FnLoadRewardAdCallBack();
						}
						else if(adType == 2)
						{
							FnLoadFullScreenRewardAdCallBack();
						}
						else
						{
							FnRewardAdPlayOverCallBack();
						}
					}
				}
			} , true);
		}

		void FnRewardAdPlayOverCallBack()
		{
			mData.AdPlayCompleteCallback.Invoke();
			CloseSelf();
		}

		void FnLoadRewardAdCallBack()
		{
			StopAllCoroutines();
		}

		void FnLoadFullScreenRewardAdCallBack()
		{
			StopAllCoroutines();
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

		MjGameDetailUIData mPrivateData;

		public MjGameDetailUIData mData
		{
			get
			{
				return mPrivateData ?? (mPrivateData = new MjGameDetailUIData());
			}
			set
			{
				mUIData = value;
				mPrivateData = value;
			}
		}

		protected override void ClearUIComponents()
		{
			Rt_LoadRood = null;
			Txt_Note = null;
			Btn_Sure = null;
			Btn_Cancle = null;
			Rt_NoAd = null;
			Txt_OnoAdd = null;
			Btn_Close = null;
			mData = null;
		}
	}
}
