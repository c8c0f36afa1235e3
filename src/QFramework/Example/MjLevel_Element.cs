/*
 * Shows one chapter's levels as horizontally paged tiles with page-indicator dots.
 * FnDisplayLevelBySelectChapter destroys the old pages and dots, sets MjLogicData.CurrentChapter
 * and fetches that chapter's levels. It splits them into pages of 15 and configures
 * XPageScrollRect. FnAutoTurningPage then jumps to the page holding the current unlocked level.
 * Drag callbacks and the jump both recolor the dots, and the jump also decides whether to show the
 * all-passed panel once per chapter.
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
	public class MjLevel_Element:UIElement
	{
		[SerializeField] public XPageScrollRect ScrollViewPage;
		[SerializeField] public MjLevelPageItemElement MjLevelPageItemElement;
		[SerializeField] public RectTransform Tr_PagePoint;

		protected void Awake()
		{
			// Only the third listener slot is used; it receives the page after a drag.
			ScrollViewPage.GetComponent<XPageScrollRect>().AddDragListener(null, null, (e, page) =>
			{
				FnRefreshPagePoint(page);
			});
			mPageList = new List<MjLevelPageItemElement>();
			mPagePointList = new List<Transform>();
			MjLevelPageItemElement.SetActive(false);
		}
		//刷新所有界面
		public void RefreshAllPage()
		{
			mPageList.ForEach(item =>
			{
				item.FnRefreshElement();
			});
		}

		private List<MjLevelPageItemElement> mPageList;
		private List<Transform> mPagePointList;

		const int LEVELCOUNT = 15;
		private int mChapter = 0;
		private List<LevelCache> mLevelList = new List<LevelCache>();

		//根据章节刷新关卡list
		public void FnDisplayLevelBySelectChapter(int chapter)
		{
			//清空子物体
			for (int i = 0; i < mPageList.Count; i++)
			{
				mPageList[i].DestroyGameObjSafely();
			}
			for (int i = 0; i < mPagePointList.Count; i++)
			{
				mPagePointList[i].DestroyGameObjSafely();
			}

			mChapter = chapter;
			mPageList.Clear();
			mPagePointList.Clear();
			// CurrentChapter must be set before FnGetChapterLevel, which takes no chapter
			// argument.
			MjLogicData.Instance.CurrentChapter = chapter;
			mLevelList = MjLogicData.Instance.FnGetChapterLevel();

			// Ceiling division: 31 levels give 31/15 = 2 plus 1 for the remainder, so pages of 15,
			// 15 and 1.
			int pageCount = (mLevelList.Count % LEVELCOUNT == 0 ? 0 : 1) + mLevelList.Count / LEVELCOUNT;
			for (int i = 0; i < pageCount; i++)
			{
				int startIndex = i * LEVELCOUNT;
				int length = Mathf.Min(mLevelList.Count - startIndex, LEVELCOUNT);
				var item = MjLevelPageItemElement.CopySelf(mLevelList.GetRange(startIndex, length));
				//创建pagePoint
				Tr_PagePoint.SetActive(true);
				mPagePointList.Add(Instantiate(Tr_PagePoint.gameObject, Tr_PagePoint.parent).GetComponent<Transform>());
				mPageList.Add(item);
			}
			Tr_PagePoint.SetActive(false);

			//页面宽度
			var width = UIManager.Instance.GetResolution().x;
			// Resets the content to the start before the pager is set up for the new page count.
			ScrollViewPage.content.anchoredPosition = Vector2.zero;
			ScrollViewPage.GetComponent<XPageScrollRect>().SetTurningPage(width, 0.5f, mPageList.Count, Screen.width / 2f);

			//自动滚轴
			FnAutoTurningPage();
		}

		//自动滚动到对应页
		public void FnAutoTurningPage()
		{
			//刷新页码点
			int turningPage = 0;
			var currentUnlockLevel = MjLogicData.Instance.FnGetChapterUnlockNotPassLevel();

			// No levels gives page 0 and no current unlocked level gives the last page; otherwise
			// the page containing it is chosen, or the first or last page if its level number
			// falls before or after this chapter's range.
			if (mLevelList.Count == 0)
			{
				turningPage = 0;
			}
			else if (currentUnlockLevel == null)
			{
				turningPage = mPageList.Count - 1;
			}
			else
			{
				bool hasUnlockLevel = false;
				for (int i = 0; i < mPageList.Count; i++)
				{
					if (mPageList[i].FnContainsLevel(currentUnlockLevel))
					{
						turningPage = i;
						hasUnlockLevel = true;
						break;
					}
				}
				if (!hasUnlockLevel)
				{
					// Indexing mLevelList[0] is reached only after the empty case above has been
					// handled.
					if (currentUnlockLevel.Level < mLevelList[0].Level)
					{
						turningPage = 0;
					}
					else if (currentUnlockLevel.Level > mLevelList[mLevelList.Count - 1].Level)
					{
						turningPage = mPageList.Count - 1;
					}
				}
			}

			FnRefreshPagePoint(turningPage);
			ScrollViewPage.GetComponent<XPageScrollRect>().SetTurningPage(turningPage);
			//如果已经全通则显示通关动画
			FnShowAllLevelPass("AreaChapterAllPass"+mChapter, mLevelList);
		}

		///刷新页码点颜色
		private void FnRefreshPagePoint(int page)
		{
			// A single page hides its only dot; with no pages the loop below does nothing.
			if (mPagePointList.Count == 1)
			{
				mPagePointList[0].SetActive(false);
				return;
			}
			var readySprite = AtlasManager.Instance.FnGetSprite("DLMJAtlas", $"mj_fydiandian");
			var notyet = AtlasManager.Instance.FnGetSprite("DLMJAtlas", $"mj_fydiandian1");
			for (int i = 0; i < mPagePointList.Count; i++)
			{
				var img = mPagePointList[i].GetComponentInChildren<Image>();
				img.sprite = i == page ? readySprite : notyet;
				img.SetNativeSize();
			}
		}
		//是否显示通关动画
		private void FnShowAllLevelPass(string saveKey,List<LevelCache> levelList)
		{
			if (PlayerPrefs.HasKey(saveKey))
			{
				//播放过又有新关卡没过

				if (levelList.Find(x => x.Score <= 0) != null)
				{
					PlayerPrefs.DeleteKey(saveKey);
				}
			}
			else
			{
				//播放没有播放&并且都过过了
				if (levelList.Find(x => x.Score <= 0) == null)
				{
					UIMgr.OpenPanel<AllLevelPassedUI>(UILevel.Common);
					PlayerPrefs.SetString(saveKey, "");
				}
			}
		}

		protected override void OnBeforeDestroy()
		{
		}

		public override string ComponentName
		{
			get { return "MjLevel_Element"; }
		}
		public void Clear()
		{
			ScrollViewPage = null;
			MjLevelPageItemElement = null;
			Tr_PagePoint = null;
		}
	}
}
