/*
 * Runs a step-by-step new-player guide over a game object the caller supplies, reading step data
 * from AreaGuideDataControl. OnInit loads the first step of chapter 1 and applies it. FnSetGuide
 * sets up the hollowed-out mask, the hint text and its position, and the finger element from the
 * step's fields. FnSetNextGuide moves to the next step; a mask click, the caller's condition
 * callback, or a named child turning active or inactive (checked each frame in Update) can trigger
 * it. The caller sees each step through the before/after callbacks and the end through
 * GuideEndCallback, after which the panel closes.
 */
using System;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using QFramework;
using UnityEngine;
using Newtonsoft.Json;
using DorraRo;
using DorraRo.Extension;
using DorraRo.UI;

namespace QFramework.Example
{
	/// <summary>
	/// Context supplied by the caller: the object under which the step paths are looked up by child
	/// name, plus hooks that receive step ids.
	/// </summary>
	public class NewPlayerGuideUIData : UIPanelData
	{
		public GameObject GuideGameObject;
		public Action<int> BeforeCallback;
		public Action<int> AfterCallback;
		public Func<int, bool> NextStepConditionCallback;
		public Action GuideEndCallback;

		public NewPlayerGuideUIData()
		{
		}

		public NewPlayerGuideUIData(
			GameObject go,
			Action<int> before,
			Action<int> after,
			Func<int, bool> next,
			Action guideEndCallback)
		{
			GuideGameObject = go;
			BeforeCallback = before;
			AfterCallback = after;
			NextStepConditionCallback = next;
			GuideEndCallback = guideEndCallback;
		}
	}

	public class NewPlayerGuideUI : UIPanel
	{
		AreaGuideData CurrentStepData;

		ImageHollowOut Img_HollowOut;
		Transform GuideGameTrans;

		public const string NAME = "NewPlayerGuideUI";

		[SerializeField] public Image Img_Mask;
		[SerializeField] public RectTransform Rt_Content;
		[SerializeField] public Text Txt_Context;
		[SerializeField] public RectTransform Rt_ContentPos1;
		[SerializeField] public RectTransform Rt_ContentPos2;
		[SerializeField] public RectTransform Rt_ContentPos3;
		[SerializeField] public RectTransform Rt_ContentPos4;
		[SerializeField] public NewPlayerGuideFingerMoveElement NewPlayerGuideFingerMoveElement;

		protected override void ProcessMsg(int eventId, QMsg msg)
		{
		}

		protected override void OnInit(IUIData uiData = null)
		{
			mData = uiData as NewPlayerGuideUIData ?? new NewPlayerGuideUIData();
			// please add init code here

			GuideGameTrans = mData.GuideGameObject.transform;
			// Img_Mask must be an ImageHollowOut. Otherwise this cast gives null, and FnSetGuide
			// fails when it sets the color.
			Img_HollowOut = Img_Mask as ImageHollowOut;

			// No step id exists yet, so BeforeCallback receives 0 before the first step.
			mData.BeforeCallback?.Invoke(0);


			CurrentStepData = AreaGuideDataControl.Instance.FnGetDataByChapterId(1);

			FnSetGuide(CurrentStepData);


			// AfterCallback is read from CurrentStepData, so chapter 1 must have step data or this
			// line throws.
			mData.AfterCallback?.Invoke(CurrentStepData.Id);



			// Clicking the mask moves to the next step. The mask only takes clicks while the
			// current step has NextStepType 1, as FnSetGuide sets.
			Img_Mask.AddOnClick(go =>
			{
				FnSetNextGuide();
			}, false);
		}

		/// <summary>
		/// 设置引导
		/// </summary>
		/// <param name="guideData"></param>
		void FnSetGuide(AreaGuideData guideData)
		{
			//遮罩透明度
			Img_HollowOut.color = new Color(0, 0, 0, (guideData.MaskAlpha / 100f));

			//遮罩开关
			Img_HollowOut.raycastTarget = guideData.MaskEnable == 1;
			// MaskAlpha is a percentage: 60 gives a black mask with alpha 0.6.
			bool isClickThrough = guideData.HollowOutClick == 1;
			//是否下一步生效
			Img_Mask.raycastTarget = CurrentStepData.NextStepType == 1;


			//镂空
			if (!string.IsNullOrEmpty(guideData.HollowOutPath))
			{
				// A non-empty HollowOutPath names a child of the guide object to cut the hole
				// around. An empty path clears the hole.
				RectTransform rt = GuideGameTrans.GetComponentInChildByName<Transform>(guideData.HollowOutPath) as RectTransform;
				Img_HollowOut.FnSetHollowOut(rt, isClickThrough);
			}
			else
			{
				Img_HollowOut.FnSetHollowOut(null, isClickThrough);
			}

			//描述
			if (!string.IsNullOrEmpty(guideData.GuideContent))
			{
				Rt_Content.SetActive(true);
				// The step text stores line breaks as a backslash followed by n; replacing them
				// makes Text show real line breaks.
				Txt_Context.text = guideData.GuideContent.Replace("\\n", "\n");
				// Values 1 to 4 pick one of the four anchors. Any other value leaves the text box
				// where the previous step put it.
				switch (guideData.GuideContentPos)
				{
					case 1:
						Rt_Content.position = Rt_ContentPos1.position;
						break;
					case 2:
						Rt_Content.position = Rt_ContentPos2.position;
						break;
					case 3:
						Rt_Content.position = Rt_ContentPos3.position;
						break;
					case 4:
						Rt_Content.position = Rt_ContentPos4.position;
						break;
				}
			}
			else
			{
				Rt_Content.SetActive(false);
			}

			//指引
			if (!string.IsNullOrEmpty(guideData.BeGuidedPath1) || !string.IsNullOrEmpty(guideData.BeGuidedPath2))
			{
				// With two paths the finger slides from the first target to the second. With only
				// the first path it shows the stationary animated finger. With neither, the null
				// branch of FnSetMove hides the element.
				Transform trans1 = GuideGameTrans.GetComponentInChildByName<Transform>(guideData.BeGuidedPath1);
				if (!string.IsNullOrEmpty(guideData.BeGuidedPath2))
				{
					Transform trans2 = GuideGameTrans.GetComponentInChildByName<Transform>(guideData.BeGuidedPath2);
					NewPlayerGuideFingerMoveElement.FnSetMove(trans1, trans2);
				}
				else
				{
					NewPlayerGuideFingerMoveElement.FnSetMove(trans1);
				}
			}
			else
			{
				NewPlayerGuideFingerMoveElement.FnSetMove(null, null);
			}
		}

		private void Update()
		{
			// After the last step CurrentStepData is null, so Update stops checking.
			if (CurrentStepData == null)
				return;
			if (mData.NextStepConditionCallback != null)
			{
				// The caller's condition is checked first, every frame. Returning after advancing
				// stops the new step from also being tested by type in the same frame.
				if (mData.NextStepConditionCallback(CurrentStepData.Id))
				{
					MyDebug.Log.Invoke("下一步条件类型一");
					FnSetNextGuide();
					return;
				}
			}

			// Type 2 advances once the NextCondition child exists and is active. Type 3 advances
			// once that child is missing or inactive.
			if (CurrentStepData.NextStepType == 2)
			{
				if (!GuideGameTrans.GetComponentInChildByName<Transform>(CurrentStepData.NextCondition).IsNullOrInactive())
				{
					MyDebug.Log.Invoke("下一步条件类型二");
					FnSetNextGuide();
				}
			}
			else if (CurrentStepData.NextStepType == 3)
			{
				if (GuideGameTrans.GetComponentInChildByName<Transform>(CurrentStepData.NextCondition).IsNullOrInactive())
				{
					MyDebug.Log.Invoke("下一步条件类型三");
					FnSetNextGuide();
				}
			}
		}

		void FnSetNextGuide()
		{
			// BeforeCallback gets the id of the step being left, and AfterCallback the id of the
			// step entered.
			mData.BeforeCallback?.Invoke(CurrentStepData.Id);
			
			// The next step is looked up from the current id. A null result ends the guide.
			CurrentStepData = AreaGuideDataControl.Instance.FnGetNextDataByChapterId(CurrentStepData.Id);
			if (CurrentStepData != null)
			{
				FnSetGuide(CurrentStepData);
				mData.AfterCallback?.Invoke(CurrentStepData.Id);

				MyDebug.Log.Invoke($"进行第{CurrentStepData.Id}步引导");
			}
			else
			{
				// 结束引导
				mData.GuideEndCallback?.Invoke();
				UIManager.Instance.CloseUI<NewPlayerGuideUI>();
				MyDebug.Log.Invoke("新手引导结束");
				
			}
			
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





		public NewPlayerGuideUIData mData
		{
			// Creates the data on first read, so the getter never returns null, even after
			// ClearUIComponents.
			get => mPrivateData ?? (mPrivateData = new NewPlayerGuideUIData());
			set
			{
				mUIData = value;
				mPrivateData = value;
			}
		}

		protected override void ClearUIComponents()
		{
			Img_Mask = null;
			Rt_Content = null;
			Txt_Context = null;
			Rt_ContentPos1 = null;
			Rt_ContentPos2 = null;
			Rt_ContentPos3 = null;
			Rt_ContentPos4 = null;
			NewPlayerGuideFingerMoveElement = null;
			mData = null;
		}

		NewPlayerGuideUIData mPrivateData = null;
	}
}
