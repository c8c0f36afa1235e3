/*
 * Builds and refreshes chapter buttons for the chapter select list. CopySelf clones a template
 * item for one chapter number and sets its sprites, lock overlay, star-requirement text and
 * animators. OnEnable re-runs the same lock refresh whenever the item reappears. Unlock status
 * comes from the static FnIsUnLock, which reads player progress from MjLogicData and star
 * thresholds from ChapterDataControl. Clicking an unlocked chapter sends a QMjLevelMsg naming
 * MjLevel_Element and the chapter, and clicking a locked one pops a tip quoting the star
 * threshold.
 */
using DG.Tweening;
using QFramework;
using QFramework.Example;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DorraRo.Extension;
using DorraRo.AreaGame;

namespace QFramework.Example
{
	public class MjChapterItemElement:UIElement
	{
		[SerializeField] public Image Btn_Chapter;
		[SerializeField] public Animator Img_Chapter1;
		[SerializeField] public Animator Img_Chapter2;
		[SerializeField] public Animator Img_Chapter3;
		[SerializeField] public RectTransform Rt_ChapterLock;
		[SerializeField] public Text Txt_UnLockStar;
		[SerializeField] public Image Img_ChapterTitle;
		[SerializeField] public RectTransform Rt_GetStartInCurrentChapter;
		[SerializeField] public Text Txt_ChapterStartInfo;

		protected void Awake()
		{
			Btn_Chapter.AddOnClick(go =>
			{
				// mChapter and mMinOpenChapterStar are only set by CopySelf on the clone, so the
				// template checks chapter 0 and quotes 0 stars.
				if (FnIsUnLock(mChapter))
				{
					SendMsg(new QMjLevelMsg(typeof(MjLevel_Element), mChapter));
				}
				else
				{
					UIMgr.GetPanel<UITips>().FnPopupTips($"请先通关上一个章节，且星数达到{mMinOpenChapterStar}以上");
				}
			});
		}

		protected void OnEnable()
		{
			// Stopping coroutines first keeps a delayed FnAnimatorControl from an earlier enable
			// from overwriting the animators later; mChapter 0 means CopySelf never set this item
			// up, so the refresh is skipped.
			StopAllCoroutines();
			if (mChapter != 0)
			{
				FnSetUnlock(mChapter);
			}
		}

		private void FnSetUnlock(int chapter)
		{
			//刷新已解锁界面
			var isChapterUnLock = FnIsUnLock(chapter);
			Txt_ChapterStartInfo.text = MjLogicData.Instance.FnGetChapterScoreInfo(chapter);

			Rt_ChapterLock.SetActive(!isChapterUnLock);

			Txt_UnLockStar.text = FnGetUnLockStarCount(chapter).ToString();
			Rt_GetStartInCurrentChapter.SetActive(isChapterUnLock);
			FnSetAnimator(chapter, isChapterUnLock);
		}

		/// <summary>
		/// Chapter number this item stands for; stays 0 until CopySelf assigns it.
		/// </summary>
		private int mChapter;
		/// <summary>
		/// Star threshold quoted in the locked tip, copied once in CopySelf from the same table
		/// FnGetUnLockStarCount reads.
		/// </summary>
		private int mMinOpenChapterStar;

		public MjChapterItemElement CopySelf(int chapter)
		{
			// Cloning under the same parent places the copy in the same layout, while the template
			// keeps its own fields.
			var item = Instantiate(gameObject, transform.parent).GetComponent<MjChapterItemElement>();
			item.mChapter = chapter;
			item.Img_ChapterTitle.sprite = AtlasManager.Instance.FnGetSprite("DLMJAtlas", $"mj_zhangjie{chapter}");
			//刷新副标题
			item.Txt_ChapterStartInfo.text = MjLogicData.Instance.FnGetChapterScoreInfo(chapter);

			item.Btn_Chapter.sprite = AtlasManager.Instance.FnGetSprite("DLMJAtlas", $"mj_gkdi{chapter}");

			//解锁动画
			var isChapterUnLock = FnIsUnLock(chapter);
			item.Rt_ChapterLock.SetActive(!isChapterUnLock);

			item.FnSetAnimator(chapter, isChapterUnLock);

			// Only the animator matching chapter 1, 2 or 3 is shown; any other chapter number
			// shows none.
			item.Img_Chapter1.SetActive(chapter == 1);
			item.Img_Chapter2.SetActive(chapter == 2);
			item.Img_Chapter3.SetActive(chapter == 3);
			//设置解锁星星
			item.Txt_UnLockStar.text = FnGetUnLockStarCount(chapter).ToString();
			item.Rt_GetStartInCurrentChapter.SetActive(isChapterUnLock);

			item.mMinOpenChapterStar = ChapterDataControl.Instance.FnGetDataByChapterId(chapter).ChapterUnLockStartNum;

			return item;
		}
		public void FnSetAnimator(int chapter, bool isUnlock)
		{
			StartCoroutine(FnAnimatorControl(chapter, isUnlock));
		}

		/// <summary>
		/// Resets children 0 and 1 of each chapter animator to identity rotation and disables all
		/// three, waits 0.5 s for chapter 1, 2 s for chapter 2, 3 s for chapter 3 or not at all
		/// otherwise, then enables them only if unlocked; each animator needs at least two
		/// children.
		/// </summary>
		IEnumerator FnAnimatorControl(int chapter, bool isUnlock)
		{
			Img_Chapter1.transform.GetChild(0).SetLocalRotationIdentity();
			Img_Chapter1.transform.GetChild(1).SetLocalRotationIdentity();
			Img_Chapter2.transform.GetChild(0).SetLocalRotationIdentity();
			Img_Chapter2.transform.GetChild(1).SetLocalRotationIdentity();
			Img_Chapter3.transform.GetChild(0).SetLocalRotationIdentity();
			Img_Chapter3.transform.GetChild(1).SetLocalRotationIdentity();

			Img_Chapter1.GetComponent<Animator>().enabled = false;
			Img_Chapter2.GetComponent<Animator>().enabled = false;
			Img_Chapter3.GetComponent<Animator>().enabled = false;
			if (chapter == 1)
			{
				yield return new WaitForSeconds(0.5f);
			}
			else if (chapter == 2)
			{
				yield return new WaitForSeconds(2f);
			}
			else if (chapter == 3)
			{
				yield return new WaitForSeconds(3f);
			}
			Img_Chapter1.GetComponent<Animator>().enabled = isUnlock;
			Img_Chapter2.GetComponent<Animator>().enabled = isUnlock;
			Img_Chapter3.GetComponent<Animator>().enabled = isUnlock;
		}

		/// <summary>
		/// Unlocked only if no player entry from an earlier chapter has a score of 0 or less and
		/// the total score reaches the chapter's threshold, e.g. a threshold of 20 with a total of
		/// 18 stays locked even when every earlier chapter is scored.
		/// </summary>
		public static bool FnIsUnLock(int chapter)
		{
			//前一章解锁    前一章通关，且star>0
			if (MjLogicData.Instance.PlayerDataList.Find(x => x.Chapter < chapter && x.Score <= 0) != null)
			{
				return false;
			}
			//score数解锁  当前拥有数star>解锁star
			if (MjLogicData.Instance.FnGetAllPlayerScore() < FnGetUnLockStarCount(chapter))
			{
				return false;
			}
			return true;
		}
		public static int FnGetUnLockStarCount(int chapter)
		{
			return ChapterDataControl.Instance.FnGetDataByChapterId(chapter).ChapterUnLockStartNum;
		}

		protected override void OnBeforeDestroy()
		{
		}

		public override string ComponentName
		{
			get { return "MjChapterItemElement"; }
		}
		/// <summary>
		/// Drops the serialized references, so the item must not be refreshed after this.
		/// </summary>
		public void Clear()
		{
			Btn_Chapter = null;
			Img_Chapter1 = null;
			Img_Chapter2 = null;
			Img_Chapter3 = null;
			Rt_ChapterLock = null;
			Txt_UnLockStar = null;
			Img_ChapterTitle = null;
			Rt_GetStartInCurrentChapter = null;
			Txt_ChapterStartInfo = null;
		}
	}
}
