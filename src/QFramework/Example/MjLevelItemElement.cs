/*
 * Shows one level tile. FnSetLevelData binds a LevelCache and derives the star sprites, crown and
 * lock state from it. CopySelf clones the template and fills it, and RefreshElement reapplies the
 * bound data against a newer current-unlock level. Clicking an open tile sends a QMjLevelMsg with
 * the bound LevelCache, while a closed tile shows a tip.
 */
using QFramework;
using QFramework.Example;
using UnityEngine;
using UnityEngine.UI;
using DorraRo.Extension;

namespace QFramework.Example
{
	public class MjLevelItemElement:UIElement
	{
		[SerializeField] public Image Img_Icon;
		[SerializeField] public Image Img_LevelInfo;
		[SerializeField] public Text Txt_Level;
		[SerializeField] public Image Img_Grade1;
		[SerializeField] public Image Img_Grade2;
		[SerializeField] public Image Img_Grade3;
		[SerializeField] public Image Img_Lock;
		[SerializeField] public Image Img_Crown;

		protected void Awake()
		{
			Img_Icon.AddOnClick(go =>
			{
				if (mIsOpen)
				{
					SendMsg(new QMjLevelMsg(BindLevelCache));
				}
				else
				{
					UIMgr.GetPanel<UITips>().FnPopupTips("当前关卡未解锁");
				}
			});
		}

		public void FnSetLevelData(LevelCache levelCache,LevelCache currentUnlockLevel)
		{
			BindLevelCache = levelCache;
			var level = levelCache.Level;
			var star = levelCache.Score;
			Txt_Level.text = $"{level}";
			// Each star uses sprite suffix 1 once the score reaches that star's index, otherwise
			// suffix 2; a score of 2 gives 1, 1, 2.
			Img_Grade1.sprite = AtlasManager.Instance.FnGetSprite("DLMJAtlas", $"gk_xingxing" + (star >= 1 ? 1 : 2));
			Img_Grade2.sprite = AtlasManager.Instance.FnGetSprite("DLMJAtlas", $"gk_xingxing" + (star >= 2 ? 1 : 2));
			Img_Grade3.sprite = AtlasManager.Instance.FnGetSprite("DLMJAtlas", $"gk_xingxing" + (star >= 3 ? 1 : 2));
			Img_Crown.SetActive(levelCache.IsGetCrown);
			// Open when the tile is the current unlocked-but-unpassed level, compared by
			// reference, or already has a positive score.
			mIsOpen = (levelCache == currentUnlockLevel || levelCache.Score > 0);
			Img_Lock.SetActive(!mIsOpen);
			Txt_Level.SetActive(mIsOpen);
			Img_LevelInfo.SetActive(mIsOpen);
			// An open tile has its material set to null, while a locked tile keeps whatever
			// material it has.
			Img_Icon.material = mIsOpen ? null : Img_Icon.material;
		}
		public MjLevelItemElement CopySelf(LevelCache levelCache, LevelCache currentUnlockLevel)
		{
			var item = Instantiate(gameObject, transform.parent).GetComponent<MjLevelItemElement>();
			item.FnSetLevelData(levelCache, currentUnlockLevel);
			item.SetActive(true);
			return item;
		}
		/// <summary>
		/// Set by FnSetLevelData and reused by RefreshElement and by page lookups.
		/// </summary>
		public LevelCache BindLevelCache { get; set; }
		public void RefreshElement(LevelCache currentUnlockLevel)
		{
			FnSetLevelData(BindLevelCache, currentUnlockLevel);
		}

		private bool mIsOpen = false;

		protected override void OnBeforeDestroy()
		{

		}

		public override string ComponentName
		{
			get { return "MjLevelItemElement"; }
		}
		public void Clear()
		{
			Img_Icon = null;
			Img_LevelInfo = null;
			Txt_Level = null;
			Img_Grade1 = null;
			Img_Grade2 = null;
			Img_Grade3 = null;
			Img_Lock = null;
			Img_Crown = null;
		}
	}
}
