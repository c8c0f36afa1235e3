using UnityEngine;
using UnityEngine.UI;
using DorraRo;
using DG.Tweening;

namespace QFramework.Example
{
	public class LoadingPanelUIData : UIPanelData
	{
		public string Content;
	}
	public class LoadingPanelUI : UIPanel
	{
		public const string NAME = "LoadingPanelUI";

		[SerializeField]
		public Text Txt_Content1;
		[SerializeField]
		public Text Txt_Content2;
		[SerializeField]
		public Text Txt_Content3;
		protected override void ProcessMsg(int eventId, QMsg msg)
		{
		}

		protected override void OnInit(IUIData uiData)
		{
			mData = uiData as LoadingPanelUIData ?? new LoadingPanelUIData();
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

		LoadingPanelUIData mPrivateData;

		public LoadingPanelUIData mData
		{
			get
			{
				return mPrivateData ?? (mPrivateData = new LoadingPanelUIData());
			}
			set
			{
				mUIData = value;
				mPrivateData = value;
			}
		}

		protected override void ClearUIComponents()
		{
			Txt_Content1 = null;
			Txt_Content2 = null;
			Txt_Content3 = null;
			mData = null;
		}
		
	}
}
