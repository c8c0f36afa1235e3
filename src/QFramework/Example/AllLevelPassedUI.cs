/*
 * Full-screen panel shown once every level is passed. On init it spawns an effect prefab under
 * Rt_EffectPos and closes itself when the background image is clicked; the other lifecycle hooks
 * and message handling are empty.
 */
using QFramework;
using UnityEngine;
using UnityEngine.UI;

namespace QFramework.Example
{
	public class AllLevelPassedUIData : UIPanelData
	{
	}
	public class AllLevelPassedUI : UIPanel
	{
		public const string NAME = "AllLevelPassedUI";

		[SerializeField]
		public Image Img_Bg;
		[SerializeField]
		public RectTransform Rt_EffectPos;

		private AllLevelPassedUIData mPrivateData = null;

		protected override void ProcessMsg (int eventId, QMsg msg)
		{
			
		}

		protected override void OnInit(IUIData uiData)
		{
			mData = uiData as AllLevelPassedUIData ?? new AllLevelPassedUIData();
			Img_Bg.AddOnClick((GameObject go) => { CloseSelf();}, true);
			// The loader is only needed for the synchronous load, so the prefab is instantiated
			// first and then the loader goes back to the cache.
			var loader = ResLoader.Allocate();
			Instantiate(loader.LoadSync<UnityEngine.GameObject>("CaiDai"), Rt_EffectPos);
			loader.Recycle2Cache();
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

		public AllLevelPassedUIData mData
		{
			get 
			{
				return mPrivateData ?? (mPrivateData = new AllLevelPassedUIData());
			}
			set
			{
				mUIData = value;
				mPrivateData = value;
			}
		}

		protected override void ClearUIComponents()
		{			
			Img_Bg = null;
			Rt_EffectPos = null;
			mData = null;
		}
    }
}
