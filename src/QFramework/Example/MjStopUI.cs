/*
 * Pause panel for the Mj game. Its buttons restart the cached level, resume play, go back to level
 * selection, or toggle the sound and music settings, each by sending a message or event rather
 * than changing state here. Update copies the mute flags from MjLogicData onto the "XieGun" child
 * of each audio button every frame, so the icons follow the setting whatever changed it.
 */
using DG.Tweening;
using UnityEngine;
using QFramework;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.U2D;
using DorraRo;
using DorraRo.UI;
using Logger = UnityEngine.Logger;
using DorraRo.AreaGame;

namespace QFramework.Example
{
	public class MjStopUI : UIPanel
	{
		GameObject Obj_SoundXieGun;
		GameObject Obj_MusicXieGun;
		
		public const string NAME = "MjStopUI";

		[SerializeField] public Image Btn_Restart;
		[SerializeField] public Image Btn_SelectLevel;
		[SerializeField] public Image Btn_Continue;
		[SerializeField] public Image Btn_Sound;
		[SerializeField] public Image Btn_Music;

		protected override void ProcessMsg(int eventId, QMsg msg)
		{
		}
		
		protected override void OnInit(IUIData uiData = null)
		{
			// Falls back to a fresh data object when opened without MjStopUIData, so the restart
			// handler still has an object to read levelCache from.
			mData = uiData as MjStopUIData ?? new MjStopUIData();
			// please add init code here
			Btn_Restart.AddOnClick(go =>
			{
				SendMsg(new QMjLevelMsg(mData.levelCache));
			});
			Btn_Continue.AddOnClick(go =>
			{
				CloseSelf();
				// The panel closes before play is told to resume, in the order shown.
				SendMsg(new QMjLevelMsg(false));
				this.SendEvent<enuConsoleKey>(enuConsoleKey.MjGameContinue);
			});
			Btn_SelectLevel.AddOnClick(go =>
			{
				CloseSelf();
				// Level selection closes both this panel and the area game UI, shows UIGameBox,
				// then sends a level message carrying the MjLevel_Element type.
				UIManager.Instance.CloseUI<AreaGameUI>();
				UIMgr.ShowPanel(nameof(UIGameBox));
				SendMsg(new QMjLevelMsg(typeof(MjLevel_Element)));
			});
			
			Btn_Sound.AddOnClick(go =>
			{
				this.SendEvent<enuConsoleKey>(enuConsoleKey.Setting_Sound);
			});
			
			Btn_Music.AddOnClick(go =>
			{
				this.SendEvent<enuConsoleKey>(enuConsoleKey.Setting_Music);
			});
			
			// Transform.Find returns null when the button has no "XieGun" child, and reading
			// .gameObject on that null would throw during init.
			Obj_SoundXieGun = Btn_Sound.transform.Find("XieGun").gameObject;
			Obj_MusicXieGun = Btn_Music.transform.Find("XieGun").gameObject;
		}

		void Update()
		{
			Obj_SoundXieGun.SetActive(MjLogicData.Instance.GameAudioCache.IsSoundMuteOn);
			Obj_MusicXieGun.SetActive(MjLogicData.Instance.GameAudioCache.IsMusicMuteOn);
			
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
		
		
		
		
		
		public MjStopUIData mData
		{
			// Creates the data on first read, so the getter never returns null, even after
			// ClearUIComponents has set it to null.
			get => mPrivateData ?? (mPrivateData = new MjStopUIData());
			set
			{
				mUIData = value;
				mPrivateData = value;
			}
		}

		protected override void ClearUIComponents()
		{
			Btn_Restart = null;
			Btn_SelectLevel = null;
			Btn_Continue = null;
			Btn_Sound = null;
			Btn_Music = null;
			mData = null;
		}
		
		MjStopUIData mPrivateData = null;
	}
}
