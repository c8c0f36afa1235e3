/*
 * Lays out one page of up to 15 level tiles. CopySelf clones the page template at the UI width,
 * and FnSetSubItem clones one tile per LevelCache, padding with empty RectTransform objects so
 * short pages keep the grid. mLevelList keeps the created tiles for refreshes and for
 * FnContainsLevel lookups.
 */
using DG.Tweening;
using QFramework;
using QFramework.Example;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DorraRo.Extension;
using DorraRo.AreaGame;

namespace QFramework.Example
{
	public class MjLevelPageItemElement:UIElement
	{
		[SerializeField] public MjLevelItemElement MjLevelItemElement;
		protected void Awake()
		{
			MjLevelItemElement.SetActive(false);
		}

		public MjLevelPageItemElement CopySelf(List<LevelCache> levelCache)
		{
			var item = Instantiate(gameObject, transform.parent).GetComponent<MjLevelPageItemElement>();
			item.FnSetSubItem(levelCache);
			var rt = item.GetComponent<RectTransform>();
			// The page width equals the UI resolution width, so each page fills one scroll step.
			rt.sizeDelta = new Vector2(UIManager.Instance.GetResolution().x, rt.sizeDelta.y);
			item.SetActive(true);
			return item;
		}

		private List<MjLevelItemElement> mLevelList = new List<MjLevelItemElement>();
		/// <summary>
		/// Fetches the current unlocked level once and hands it to every tile; for 11 levels it
		/// clones tiles 0–10 and adds four placeholders.
		/// </summary>
		private void FnSetSubItem(List<LevelCache> levelCache)
		{
			//当前解锁关卡
			var currentUnlockLevel = MjLogicData.Instance.FnGetChapterUnlockNotPassLevel();
			mLevelList = new List<MjLevelItemElement>();
			for (int i = 0; i < LEVELCOUNT; i++)
			{
				if (i < levelCache.Count)
				{
					var item = MjLevelItemElement.CopySelf(levelCache[i], currentUnlockLevel);
					mLevelList.Add(item);
				}
				else
				{
					//创建一个空的占位物体，保持布局
					var emptyGo = new GameObject("instead");
					emptyGo.AddComponent<RectTransform>();
					emptyGo.transform.SetParent(transform);

				}
			}
		}
		const int LEVELCOUNT = 15;
		//刷新章节关卡显示
		public void FnRefreshElement()
		{
			mLevelList.ForEach(item =>
			{
				item.RefreshElement(MjLogicData.Instance.FnGetChapterUnlockNotPassLevel());
			});
		}
		//是否包含
		public bool FnContainsLevel(LevelCache levelCache)
		{
			for (int i = 0; i < mLevelList.Count; i++)
			{
				if (mLevelList[i].BindLevelCache == levelCache)
				{
					return true;
				}
			}
			return false;
		}


		protected override void OnBeforeDestroy()
		{
		}
		public override string ComponentName
		{
			get { return "MjLevelPageItemElement"; }
		}
		public void Clear()
		{
			MjLevelItemElement = null;
		}
	}
}
