/*
 * Popup for restoring stamina. OnInit takes two Text references from MjPhysicalRecoveryUIData, and
 * Update mirrors their text every frame, so the popup follows counters owned by whoever opened it.
 * The reward amount is read from GlobalDataControl. The video button branches on ad platform,
 * network reachability and ad type. Platform 0 or no network swaps to the no-video view, type 1 or
 * 2 calls a loader that only stops coroutines, and any other type grants the recovery and closes.
 */
using DG.Tweening;
using QFramework;
using QFramework.Example;
using DorraRo.Extension;
using UnityEngine;
using UnityEngine.UI;
using DorraRo.AreaGame;

namespace QFramework.Example
{
	public class MjPhysicalRecoveryUIData: UIPanelData
	{
		public Text BindTextPhysical;
		public Text BindTextCountDown;
	}

	public class MjPhysicalRecoveryUI:UIPanel
	{
		public const string NAME = nameof(MjPhysicalRecoveryUI);
		[SerializeField] public Text Txt_PhysicalInfo;
		[SerializeField] public Image Btn_Close;
		[SerializeField] public Text Txt_CountDown;
		[SerializeField] public RectTransform Tr_CanLookVideo;
		[SerializeField] public Text Txt_GetPhysicalNum;
		[SerializeField] public Image Btn_PlayVideo;
		[SerializeField] public RectTransform Tr_NoVideo;
		[SerializeField] public Text Txt_NoVideoTitle;

		private MjPhysicalRecoveryUIData mPrivateData;

		protected override void ProcessMsg(int eventId, QMsg msg) { }
		private int adType = 1;
		protected override void OnInit(IUIData uiData)
		{

			// Missing or wrongly typed data becomes an empty object whose Text fields are null, so
			// the caller must supply both references for the next lines.
			mData = uiData as MjPhysicalRecoveryUIData ?? new MjPhysicalRecoveryUIData();

			Btn_Close.AddOnClick(go =>
			{
				CloseSelf();
			});
			Txt_CountDown.text = mData.BindTextCountDown.text;
			Txt_PhysicalInfo.text = mData.BindTextPhysical.text;
			Txt_GetPhysicalNum.text = "x" + GlobalDataControl.Instance.GetValueById(1015);
			Tr_CanLookVideo.SetActive(true);
			Tr_NoVideo.SetActive(false);
			adType = MjLogicData.Instance.Int_AdType;

			if (MjLogicData.Instance.Int_AdPlatform == 0)
			{
				// Platform 0 hides the whole video section by deactivating its parent.
				Tr_CanLookVideo.parent.SetActive(false);
			}

			Btn_PlayVideo.AddOnClick(go =>
			{
				Debug.Log("当前广告平台" + MjLogicData.Instance.Int_AdPlatform);
				if (MjLogicData.Instance.Int_AdPlatform == 0)
				{
					Tr_CanLookVideo.SetActive(false);
					Tr_NoVideo.SetActive(true);
				}
				else if (Application.internetReachability == NetworkReachability.NotReachable)
				{
					Tr_CanLookVideo.SetActive(false);
					Tr_NoVideo.SetActive(true);
					Txt_NoVideoTitle.text = "网络异常，获取广告失败！";
					MyDebug.Log("当前未联网，无法获取广告！");

				}
				else if (adType == 1)
				{
					FnLoadRewardAdCallBack();
					MyDebug.Log("----------加载激励性广告");

				}
				else if (adType == 2)
				{
					FnLoadFullScreenRewardAdCallBack();
					MyDebug.Log("-----------加载强制性广告");

				}
				else
				{
					FnRewardAdPlayOverCallBack();
					MyDebug.Log("无广告配置 = " + adType);
				}
			});
		}
		/// <summary>
		/// Grants the stamina through MjLogicData, then closes the popup.
		/// </summary>
		void FnRewardAdPlayOverCallBack()
		{
			MjLogicData.Instance.FnRecoverPhysicalByLookAd();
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
		private void Update()
		{
			Txt_CountDown.text = mData.BindTextCountDown.text;
			Txt_PhysicalInfo.text = mData.BindTextPhysical.text;
		}
		protected override void OnBeforeDestroy()
		{
		}

		protected override void OnOpen(IUIData uiData = null)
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

		/// <summary>
		/// Reads create an empty data object on demand, and the setter also updates the base
		/// mUIData; after ClearUIComponents sets it to null, the next read creates a fresh one.
		/// </summary>
		public MjPhysicalRecoveryUIData mData
		{
			get { return mPrivateData ?? (mPrivateData = new MjPhysicalRecoveryUIData()); }
			set
			{
				mUIData = value;
				mPrivateData = value;
			}
		}
		protected override void ClearUIComponents()
		{
			Txt_PhysicalInfo = null;
			Btn_Close = null;
			Txt_CountDown = null;
			Tr_CanLookVideo = null;
			Txt_GetPhysicalNum = null;
			Btn_PlayVideo = null;
			Tr_NoVideo = null;
			Txt_NoVideoTitle = null;
			mData = null;
		}
	}

}
