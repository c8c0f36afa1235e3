using UnityEngine;
using UnityEngine.UI;

namespace QFramework.Example
{
	public class AreaTestUIData : UIPanelData
	{
		public AreaTestUIData()
		{
		}
	}
	public class AreaTestUI : UIPanel
	{
		public const string NAME = "AreaTestUI";
		[SerializeField]
        public Dropdown ItemDropdown;
        [SerializeField]
        public Dropdown LevelDropdown;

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

		AreaTestUIData mPrivateData;

		public AreaTestUIData mData
		{
			get
			{
				return mPrivateData ?? (mPrivateData = new AreaTestUIData());
			}
			set
			{
				mUIData = value;
				mPrivateData = value;
			}
		}

		protected override void ClearUIComponents()
		{
			ItemDropdown = null;
			LevelDropdown = null;
			mData = null;
		}
	}
}
