/*
 * Agreement panel that sizes its scrolling text to fit and closes when the agree button is
 * clicked. Each time the panel is shown, InitData sets both the text and its content container to
 * the text's preferred height and moves the content back to its starting position.
 */
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using QFramework;
using UnityEngine;
namespace QFramework.Example
{
	public class UIAgreementData : UIPanelData
	{
	}

	public class UIAgreement : UIPanel
	{
		RectTransform recTr_TextDes;

		public const string NAME = "UIAgreement";

		[SerializeField] public RectTransform Content;
		[SerializeField] public Text Text_des;
		[SerializeField] public Image btn_Agree;

		protected override void ProcessMsg(int eventId, QMsg msg)
		{
		}
		
		protected override void OnInit(IUIData uiData = null)
		{
			mData = uiData as UIAgreementData ?? new UIAgreementData();
			// please add init code here
			recTr_TextDes = Text_des.transform.GetComponent<RectTransform>();
		
			// onClick is assigned rather than added to, so it replaces any handler already set on
			// this trigger.
			TouchEventTrigger.Get(btn_Agree.gameObject).onClick = FnmAgree;
		}

	
		
		/// <summary>
		/// 每次打开界面初始化的数据
		/// </summary>
		private void InitData()
		{
			Debug.Log("flexibleHeight:" + Text_des.flexibleHeight);
			Debug.Log("preferredHeight:" + Text_des.preferredHeight);
			// preferredHeight is the height the Text needs for its current string at its current
			// width. Giving both rects that height lets the whole text scroll without clipping.
			recTr_TextDes.sizeDelta = new Vector2(recTr_TextDes.sizeDelta.x, Text_des.preferredHeight);
			Content.sizeDelta = new Vector2(Content.sizeDelta.x, Text_des.preferredHeight);
			// A y of zero puts the content back at its starting scroll position each time the
			// panel is shown.
			Content.anchoredPosition = new Vector2(Content.anchoredPosition.x, 0);
		}
		
		private void FnmAgree(GameObject obj)
		{
			CloseSelf();
		}
		protected override void OnOpen(IUIData uiData = null)
		{
			
		}
		
		protected override void OnShow()
		{
			InitData();
		}
		
		protected override void OnHide()
		{
		}
		
		protected override void OnClose()
		{
		}
		
		
		
		
		
		public UIAgreementData mData
		{
			get => mPrivateData ?? (mPrivateData = new UIAgreementData());
			set
			{
				mUIData = value;
				mPrivateData = value;
			}
		}

		protected override void ClearUIComponents()
		{
			Content = null;
			Text_des = null;
			btn_Agree = null;
			mData = null;
		}
		
		UIAgreementData mPrivateData = null;
	}
}
