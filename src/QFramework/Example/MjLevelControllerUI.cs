/*
 * Runs the level-select screen and the flow around each game. Three sub-panels (main, chapter and
 * level) are swapped by sliding tweens, with mDispPanelTypeInfo recording which one is shown and
 * Btn_Back stepping one panel back. ProcessMsg turns registered console messages into panel
 * changes, game start, scoring and game end. CurLevelCache holds the level in play from
 * FnStartLevelRcv until FnGameEnd or a panel change clears it. Update polls MjLogicData every
 * frame for physical, countdown and mute marks, so OnInit must run first, since it fetches the
 * mark objects Update writes to.
 */
using DG.Tweening;
using QFramework;
using QFramework.GameTools;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DorraRo;
using DorraRo.Extension;
using DorraRo.AreaGame;

namespace QFramework.Example
{


	public class MjLevelControllerUI : UIPanel
	{
		/// <summary>
		/// This is the level being played; it is set only when a game really starts and is read by
		/// the stop and end popups and by FnGameScore.
		/// </summary>
		private LevelCache CurLevelCache
		{
			get; set;
		} = null;


		#region 默认代码

		private System.Type mDispPanelTypeInfo = null;
		/// <summary>
		/// Records whether the add-physical button is shown, so Update calls SetActive only when
		/// the full or not-full state changes.
		/// </summary>
		private bool mIsCountDownShow = false;
		private GameObject Obj_SoundXieGun, Obj_MusicXieGun;
		private Tweener mSettingTweener = null;
		public const string NAME = "MjLevelControllerUI";


		[SerializeField]
		public MjMain_Element MjMain_Element;
		[SerializeField]
		public MjChapter_Element MjChapter_Element;
		[SerializeField]
		public MjLevel_Element MjLevel_Element;
		[SerializeField]
		public RectTransform Rt_Top;
		[SerializeField]
		public RectTransform Rt_PhysicalItem;
		[SerializeField]
		public Text Txt_Physical;
		[SerializeField]
		public Image Btn_AddPhysical;
		[SerializeField]
		public Text Txt_PhysicalCountDown;
		[SerializeField]
		public RectTransform Rt_TotalStarItem;
		[SerializeField]
		public Text Txt_TotalStart;
		[SerializeField]
		public RectTransform Rt_CrownlItem;
		[SerializeField]
		public Text Txt_Crown;
		[SerializeField]
		public RectTransform Rt_SettingItems;
		[SerializeField]
		public Image Btn_Audio;
		[SerializeField]
		public Image Btn_Music;
		[SerializeField]
		public Image Btn_Setting;
		[SerializeField]
		public RectTransform Rt_ShowPos, Rt_ShowHide;
		[SerializeField]
		public Image Btn_Back;
		[SerializeField]
		public Image Btn_Formula;
		[SerializeField]
		public FormulaElement FormulaElement_;
		private MjLevelControllerUIData mPrivateData;

		private MjLogicData PlayerMjLogicData
		{
			get
			{
				return MjLogicData.Instance;
			}
		}




		protected override void ProcessMsg(int eventId, QMsg msg)
		{
			// The message is read as QMjLevelMsg, and each case uses only the fields it needs.
			QMjLevelMsg data = msg as QMjLevelMsg;
			switch ((DorraRo.enuConsoleKey)eventId)
			{
				case DorraRo.enuConsoleKey.MjChangeElement:
					// Changing panels drops the level in play, so a later settlement message is
					// not credited to it.
					CurLevelCache = null;
					FnDisplayElement(data.OpenMjElement);
					break;

				case DorraRo.enuConsoleKey.MjSelectChapter:
					FnDisplayElement(typeof(MjLevel_Element));
					MjLevel_Element.FnDisplayLevelBySelectChapter(data.Chapter);
					break;

				case DorraRo.enuConsoleKey.MjAutoTuningPage:
					MjLevel_Element.FnAutoTurningPage();
					break;

				case DorraRo.enuConsoleKey.MjStopGame:
					FnActiveBannerAd(true);
					UIManager.Instance.OpenUI<MjStopUI>(UILevel.PopUI, new MjStopUIData()
					{
						levelCache = CurLevelCache,
					});
					break;

				case DorraRo.enuConsoleKey.MjStartGame:
					FnStartLevelRcv(data.Level);
					break;

				case DorraRo.enuConsoleKey.MjGameSettlement:
					FnGameScore(data.Score, data.IsGetCrown);
					break;

				case DorraRo.enuConsoleKey.MjGameEnd:
					FnGameEnd(data.Score, data.IsGetCrown);
					break;

				case DorraRo.enuConsoleKey.ReqBannerAd:
					FnActiveBannerAd(data.ActiveBanner);
					break;
				case DorraRo.enuConsoleKey.Setting_Music:
					FnSetVolume(false);
					break;
				case DorraRo.enuConsoleKey.Setting_Sound:
					FnSetVolume(true);
					break;
				case DorraRo.enuConsoleKey.MjUmengStatus:
					FnSetUMPlayerStatus(data.UmengStatus);
					break;
				default:
					break;
			}
		}

		protected override void OnInit(IUIData uiData = null)
		{
			UnityEngine.Input.multiTouchEnabled = false;
			// With no data passed, a fresh MjLevelControllerUIData is used.
			mData = uiData as MjLevelControllerUIData ?? new MjLevelControllerUIData();
			GameLogic.Instance.Cls_AudioManager.FnPlayBg("Audio_BgMain");
			// The first child of each audio button is the mark that Update shows while that
			// channel is muted.
			Obj_MusicXieGun = Btn_Music.transform.GetChild(0).gameObject;
			Obj_SoundXieGun = Btn_Audio.transform.GetChild(0).gameObject;
			// The cached flags store mute state, so they are inverted to switch the players on or
			// off.
			GameLogic.Instance.Cls_AudioManager.FnSetBgOnOff(!PlayerMjLogicData.GameAudioCache.IsMusicMuteOn);
			GameLogic.Instance.Cls_AudioManager.FnSetEffectOnOff(!PlayerMjLogicData.GameAudioCache.IsSoundMuteOn);

			// The main panel counts as the one on screen, and the first FnDisplayElement call
			// slides away whatever this names.
			mDispPanelTypeInfo = typeof(MjMain_Element);

			RegisterEvents(enuConsoleKey.MjChangeElement, enuConsoleKey.MjSelectChapter, enuConsoleKey.MjStartGame, enuConsoleKey.MjGameSettlement, enuConsoleKey.MjGameEnd, enuConsoleKey.Setting_Music, enuConsoleKey.MjAutoTuningPage, enuConsoleKey.MjStopGame, enuConsoleKey.MjUmengStatus, enuConsoleKey.ReqBannerAd, enuConsoleKey.Setting_Sound);
			Txt_TotalStart.text = PlayerMjLogicData.FnGetAllPlayerScore().ToString();
			Txt_Crown.text = PlayerMjLogicData.FnGetAllPlayerCrown().ToString();
			// Starting with the flag false and the button hidden lets Update's first not-full
			// frame show the button.
			mIsCountDownShow = false;
			Btn_AddPhysical.SetActive(false);
			if (MjLogicData.Instance.Is_ShowGameBox)
				UIMgr.OpenPanel("UIGameBox", UILevel.Const);

			SendMsg(new QMjLevelMsg(GameConst.UM_StartGame));
		}

		protected override void RegisterUIEvent()
		{
			base.RegisterUIEvent();
			Btn_Back.AddOnClick((GameObject go) =>
			{
				// Back moves one step, chapter to main or level to chapter; on the main panel it
				// does nothing.
				if (mDispPanelTypeInfo == typeof(MjChapter_Element))
				{
					FnDisplayElement(typeof(MjMain_Element));
				}
				else if (mDispPanelTypeInfo == typeof(MjLevel_Element))
				{
					FnDisplayElement(typeof(MjChapter_Element));
				}
			});

			Btn_Setting.AddOnClick((GameObject go) =>
			{
				FnDoSettingAnim();
			});

			Btn_Audio.AddOnClick((GameObject go) =>
			{

				FnSetVolume(true);
			});

			Btn_Music.AddOnClick((GameObject go) =>
			{
				FnSetVolume(false);
			});

			Btn_AddPhysical.AddOnClick((GameObject go) =>
			{
				FnOpenPhysicalRecoverUI();
			});
			Btn_Formula.AddOnClick((GameObject go) =>
			{
				FormulaElement_.FnShow(true);
			});
		}

		void OnApplicationPause(bool pauseStatus)
		{
			MjLogicData.Instance.OnApplicationPause(pauseStatus);
		}

		void Update()
		{
			PlayerMjLogicData.Update();
			Obj_SoundXieGun.SetActive(MjLogicData.Instance.GameAudioCache.IsSoundMuteOn);
			Obj_MusicXieGun.SetActive(MjLogicData.Instance.GameAudioCache.IsMusicMuteOn);
			Txt_Physical.text = PlayerMjLogicData.FnGetPhysicalDisplay();
			if (PlayerMjLogicData.FnIsFullPhysical() == true)
			{
				if (mIsCountDownShow == true)
				{
					mIsCountDownShow = false;
					Btn_AddPhysical.SetActive(false);
				}
				Txt_PhysicalCountDown.text = FnConvetIntToTimeFormat(0);
			}
			else
			{
				if (mIsCountDownShow == false)
				{
					mIsCountDownShow = true;
					Btn_AddPhysical.SetActive(true);
				}
				// The remaining recovery time is cut to whole seconds, so 125.7 becomes 125 and
				// shows as 02:05.
				Txt_PhysicalCountDown.text = FnConvetIntToTimeFormat((int)PlayerMjLogicData.PhysicalRecoverTimer);
			}
		}

		#endregion

		Tweener oldTweener = null;
		Tweener newTwener = null;

		/// <summary>
		/// Toggles the settings strip with a 0.2 s slide. A running slide is killed without
		/// completing, so the new one starts from where the old one stopped. A visible strip slides
		/// to Rt_ShowHide and is then deactivated. A hidden strip opens only when forceHide is
		/// false, so FnDoSettingAnim(true) can close the strip but never open it.
		/// </summary>
		void FnDoSettingAnim(bool forceHide = false)
		{
			if (mSettingTweener != null)
				mSettingTweener.Kill(false);
			if (Rt_SettingItems.IsNullOrInactive() == false)
			{
				mSettingTweener = Rt_SettingItems.transform.DOMove(Rt_ShowHide.position, 0.2f).OnComplete(delegate ()
				{
					mSettingTweener = null;
					Rt_SettingItems.SetActive(false);
				});
			}
			else
			{
				if (forceHide == false)
				{
					Rt_SettingItems.SetActive(true);
					mSettingTweener = Rt_SettingItems.transform.DOMove(Rt_ShowPos.position, 0.2f).OnComplete(delegate ()
					{
						mSettingTweener = null;
					});
				}
			}
		}


		/// <summary>
		/// 调整音量
		/// </summary>
		/// <param name="isSetSound"></param>
		void FnSetVolume(bool isSetSound)
		{
			
			// Passing true flips the sound-effect setting and false flips the music; the mute
			// marks follow in Update.
			if (isSetSound == true)
			{
				PlayerMjLogicData.FnReversalBgSoundData();
			}
			else
			{
				PlayerMjLogicData.FnReversalBgMusicData();
			}
		}

		// 时间转换
		string FnConvetIntToTimeFormat(int time)
		{
			// Builds mm:ss from whole seconds with one digit per slot: 125 gives min 2 and sec 5,
			// so the result is "02:05". From 100 minutes up the first slot holds more than one
			// digit, so 6000 gives "100:00".
			string format = "{0}{1}:{2}{3}";

			int min = time / 60;
			int sec = time % 60;
			return string.Format(format, min / 10, min % 10, sec / 10, sec % 10);
		}

		void FnDisplayElement(System.Type openElement)
		{

			FnActiveBannerAd(true);
			// The chapter panel stays closed until the main panel's agreement toggle is on, and a
			// tip is shown instead.
			if (openElement == typeof(MjChapter_Element) && MjMain_Element.Toggle.isOn == false)
			{
				UIMonoManager.Instance.Cls_UITips.FnPopupTips("请确认及勾选同意服务条款，即可进入游戏");
				return;
			}
			// Asking for the panel already shown only reactivates it, with no slide.
			if (openElement == mDispPanelTypeInfo)
			{
				FnGetPanel(openElement).SetActive(true);
				return;
			}else
			{
				// Unfinished slides are completed, so the previous outgoing panel's OnComplete
				// still deactivates it before the new tweens start.
				if (oldTweener != null)
					oldTweener.Kill(true);
				if (newTwener != null)
					newTwener.Kill(true);
			}

			Btn_Back.SetActive(openElement != typeof(MjMain_Element));
			Btn_Setting.SetActive(openElement == typeof(MjMain_Element));
			// This is read after Btn_Back is set, so the formula button follows the back button
			// while their parents are active.
			Btn_Formula.SetActive(Btn_Back.gameObject.activeInHierarchy);

			Rt_PhysicalItem.SetActive(openElement != typeof(MjMain_Element));
			Rt_TotalStarItem.SetActive(openElement != typeof(MjMain_Element));
			Rt_CrownlItem.SetActive(Rt_PhysicalItem.gameObject.activeInHierarchy);

			RectTransform newPanel = FnGetPanel(openElement);
			newPanel.SetActive(true);
			// The new panel starts one screen width to the right and slides in over 0.5 s, while
			// the old one slides one width to the left and is hidden when it completes.
			newPanel.anchoredPosition = new Vector2(UIManager.Instance.GetResolution().x, 0);
			newTwener = newPanel.DOAnchorPos(Vector2.zero, 0.5f);

			RectTransform oldPanel = FnGetPanel(mDispPanelTypeInfo);
			oldTweener = oldPanel.DOAnchorPos(new Vector2(-UIManager.Instance.GetResolution().x, 0), 0.5f).OnComplete(delegate ()
			{
				oldPanel.SetActive(false);
			});
			// This is updated only after the old panel was looked up, because
			// FnGetPanel(mDispPanelTypeInfo) must still name the outgoing panel.
			mDispPanelTypeInfo = openElement;
			FnDoSettingAnim(true);
		}

		RectTransform FnGetPanel(System.Type type)
		{
			if (type == typeof(MjMain_Element)) return MjMain_Element.GetComponent<RectTransform>();
			if (type == typeof(MjChapter_Element)) return MjChapter_Element.GetComponent<RectTransform>();
			// Any type other than the main or chapter element, null included, maps to the level
			// panel.
			return MjLevel_Element.GetComponent<RectTransform>();
		}

		void FnStartLevelRcv(LevelCache levelCache)
		{
			// With no physical left, the recovery popup opens, and the level is neither started
			// nor stored.
			if (MjLogicData.Instance.FnGetPhysicalCount() <= 0)
			{
				FnOpenPhysicalRecoverUI();
				return;
			}
			CurLevelCache = levelCache;
			FnDoSettingAnim(true);
			// The stop, end and game popups are closed first, so only one game panel is open after
			// the call.
			UIManager.Instance.CloseUI<MjStopUI>();
			UIManager.Instance.CloseUI<MjGameEndUI>();
			UIManager.Instance.CloseUI<AreaGameUI>();
			var asset = MjFBDataControl.Insance.FnGetAsset(levelCache.Chapter, levelCache.Level);
			string assetName = asset.SubjectId;
			string detailAsset = asset.DetailedAnswerAsset;
			int difficultLevel = MjFBDataControl.Insance.FnGetDifficult(levelCache.Chapter, levelCache.Level);

			UIManager.Instance.OpenUI<AreaGameUI>(UILevel.Common,
				new AreaGameUIData()
				{
					DifficultLevel = difficultLevel,
					AssetName = assetName,
					NewPlayerGuide = FnIsNewPlayerGuideCondition(levelCache),
					DetailAnswerAsset = detailAsset,
					LevelId = levelCache.Level,
					FBID = levelCache.FBId
				});
			UIMgr.HidePanel("UIGameBox");
			FnActiveBannerAd(false);
		}

		bool FnIsNewPlayerGuideCondition(LevelCache levelCache)
		{
			// Only level 1 of chapter 1 with no score yet gets the guide; a replay after scoring
			// does not.
			if (levelCache.Level == 1 && levelCache.Score <= 0 && levelCache.Chapter == 1)
			{
				return true;
			}
			return false;
		}

		void FnOpenPhysicalRecoverUI()
		{
			UIManager.Instance.OpenUI<MjPhysicalRecoveryUI>(UILevel.PopUI, new MjPhysicalRecoveryUIData()
			{
				BindTextCountDown = Txt_PhysicalCountDown,
				BindTextPhysical = Txt_Physical
			});
		}

		void FnGameEnd(int score, bool isGetCouwn)
		{

			// The end popup receives the level cache before it is cleared below.
			UIManager.Instance.OpenUI<MjGameEndUI>(UILevel.Common, new MjGameEndUIData()
			{
				CurrentLevelCache = CurLevelCache,
				Score = score,
				IsGetCrown = isGetCouwn
			});
			CurLevelCache = null;
			MjLevel_Element.RefreshAllPage();

			SendMsg(new QMjLevelMsg(true));
			// Physical is consumed here only when the score equals the Error grade.
			if (score == (int)AreaGame_Grade.Error)
				PlayerMjLogicData.FnConsumePhysical();
		}


		IEnumerator FnCloseLoadingMask()
		{
			UIManager.Instance.OpenUI<LoadingPanelUI>(UILevel.PopUI, new LoadingPanelUIData() { Content = "加载中" });
			yield return new WaitForSeconds(2f);
			UIManager.Instance.CloseUI<LoadingPanelUI>();
		}

		void FnGameScore(int score, bool isGetCrown)
		{
			// Nothing is recorded without a level in play, or when the score is not positive and
			// no crown was won. Otherwise the totals are refreshed from the updated data.
			if (CurLevelCache != null && (score > 0 | isGetCrown))
			{
				PlayerMjLogicData.FnRefreshPlayerData(CurLevelCache.Chapter, CurLevelCache.Level, score, isGetCrown);
				Txt_TotalStart.text = PlayerMjLogicData.FnGetAllPlayerScore().ToString();
				Txt_Crown.text = PlayerMjLogicData.FnGetAllPlayerCrown().ToString();
			}
		}

		void FnActiveBannerAd(bool active)
		{
		}

		void FnSetUMPlayerStatus(string status)
		{
			// A PlayerPrefs key per status marks that status as sent, so each status is reported
			// once per stored preferences. An empty string is saved because only the key's
			// existence is checked.
			string saveUmStauts = "UM_" + status;
			if (PlayerPrefs.HasKey(saveUmStauts))
			{
				return;
			}
			else
			{
				Umeng.Analytics.Event(status);
				MyDebug.Log.Invoke("发送友盟数据 = " + status);
				PlayerPrefs.SetString(saveUmStauts, "");
			}

		}


		protected override void OnBeforeDestroy()
		{
			// Removes the message registrations this panel made in OnInit.
			ConsoleCenter.UnRigisterMsg(this);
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
		public MjLevelControllerUIData mData
		{
			get
			{
				// The getter creates a default object on first read, so it never returns null,
				// even after ClearUIComponents assigns null.
				return mPrivateData ?? (mPrivateData = new MjLevelControllerUIData());
			}
			set
			{
				// The setter keeps the base class's mUIData and the typed copy in step.
				mUIData = value;
				mPrivateData = value;
			}
		}

		protected override void ClearUIComponents()
		{
			this.MjMain_Element = null;
			this.MjChapter_Element = null;
			this.MjLevel_Element = null;
			Rt_Top = null;
			Rt_PhysicalItem = null;
			Txt_Physical = null;
			Btn_AddPhysical = null;
			Txt_PhysicalCountDown = null;
			Rt_TotalStarItem = null;
			Txt_TotalStart = null;
			Rt_CrownlItem = null;
			Txt_Crown = null;
			Rt_SettingItems = null;
			Btn_Audio = null;
			Btn_Music = null;
			Btn_Setting = null;
			Rt_ShowPos = null;
			Rt_ShowHide = null;
			Btn_Back = null;
			Btn_Formula = null;
			FormulaElement_ = null;

			mData = null;
		}
	}
}
