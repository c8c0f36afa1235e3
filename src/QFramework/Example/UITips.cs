/*
 * Pops up short tip messages using a pool of five TipsShow objects made from a prefab. Other code
 * queues text through the static action_AddTips, which points at the last panel to run OnInit.
 * Update drains that queue into FnPopupTips each frame. A popup first calls ChangeType on every
 * active tip, then shows the text on the first inactive one and records it in dic_tips under its
 * id. FnRecycleTips resets a tip and removes it by id.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using QFramework;
using UnityEngine;
using DorraRo;

namespace QFramework.Example
{
	public class UITipsData : UIPanelData
	{
	}

	public class UITips : UIPanel
	{
		public List<string> ServerTips = new List<string>();

		private List<TipsShow> list_tips = new List<TipsShow>();
		public Dictionary<int, TipsShow> dic_tips = new Dictionary<int, TipsShow>();

		public string Str_Res = "Resources/Prefabs/Tips/Tips";

		/// <summary>
		/// Static, so callers need no panel reference. Queued text appears on the panel's next
		/// Update.
		/// </summary>
		public static Action<string> action_AddTips;

		public const string NAME = "UITips";

		ResLoader loader;

		protected override void ProcessMsg(int eventId, QMsg msg)
		{
		}

		protected override void OnInit(IUIData uiData = null)
		{
			mData = uiData as UITipsData ?? new UITipsData();
			// please add init code here
			loader = ResLoader.Allocate();

			action_AddTips = FnAddServerTips;
			InitCreatTips();
		}


		private void Update()
		{
			if (ServerTips.Count > 0)
			{
				for (int i = 0, len = ServerTips.Count; i < len; i++)
				{
					FnPopupTips(ServerTips[i]);
				}

				// The queue is cleared only after every queued text has been passed to
				// FnPopupTips.
				ServerTips.Clear();
			}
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
			if (loader != null)
			{
				// Releases the loader's cached resources when the panel closes, and nulls it so a
				// second close skips this.
				loader.Recycle2Cache();
				loader = null;
			}
		}

		public void FnAddServerTips(string tips)
		{
			ServerTips.Add(tips);
		}

		/// <summary>
		/// If all five tips are active, the second loop finds none free and the text is not shown.
		/// </summary>
		public void FnPopupTips(string txt = "暂未开放，敬请期待")
		{
			//把上一轮的动了物体换下来
			for (int i = 0; i < list_tips.Count; i++)
			{
				if (list_tips[i].b_isActive)
				{
					list_tips[i].ChangeType();
				}
			}

			for (int i = 0; i < list_tips.Count; i++)
			{
				if (!list_tips[i].b_isActive)
				{
					list_tips[i].Show(txt);
					// Dictionary.Add throws if the id is already a key, so a tip's id must be
					// removed through FnRecycleTips before it is added again.
					dic_tips.Add(list_tips[i].n_id, list_tips[i]);
					break;
				}
			}
		}

		public void FnRecycleTips(int id)
		{
			// The indexer throws KeyNotFoundException for an id that is not currently in dic_tips.
			dic_tips[id].Init();
			dic_tips.Remove(id);
		}

		public void InitCreatTips()
		{
			GameObject tips_model = loader.LoadSync<GameObject>(Str_Res);
			// Five tips are created, and their ids 0 to 4 match their positions in list_tips.
			for (int i = 0; i < 5; i++)
			{
				GameObject go_tipsCreate = GameObject.Instantiate<GameObject>(tips_model);
				TipsShow tempTips = go_tipsCreate.GetComponent<TipsShow>();
				go_tipsCreate.transform.SetParent(transform);
				tempTips.n_id = i;
				tempTips.cls_TipsControl = this;
				tempTips.Init();
				tempTips.b_isActive = false;
				list_tips.Add(tempTips);
			}
		}

		public UITipsData mData
		{
			get => mPrivateData ?? (mPrivateData = new UITipsData());
			set
			{
				mUIData = value;
				mPrivateData = value;
			}
		}

		protected override void ClearUIComponents()
		{
			mData = null;
		}

		UITipsData mPrivateData = null;
	}
}
