/*
 * Shows a detailed-answer sprite from the DetailedAnswerAtlas. Its close button hides the element,
 * sends QMjLevelMsg(false) and fires MjGameContinue.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DorraRo;

namespace QFramework.Example
{
	public class DetailAnswerElement : UIElement
	{
		[SerializeField]
		public Image Img_DetailAnswer;
		[SerializeField]
		public Image Btn_CloseDetailAnswer;

		void Awake()
		{
			Btn_CloseDetailAnswer.AddOnClick(go => 
			{
				gameObject.SetActive(false);
				SendMsg(new QMjLevelMsg(false));
				this.SendEvent<enuConsoleKey>(enuConsoleKey.MjGameContinue);
			} , true);					
		}

		public void FnSetDetail(string assetName)
		{
			Img_DetailAnswer.sprite = Singleton<AtlasManager>.Instance.FnGetSprite("DetailedAnswerAtlas", assetName);
			// Sprites differ in size, so the rect is resized to each new sprite's pixel size.
			Img_DetailAnswer.SetNativeSize();
			gameObject.SetActive(true);
		}
		
		protected override void OnBeforeDestroy()
		{
		}

		public void Clear()
		{
			Img_DetailAnswer = null;
			Btn_CloseDetailAnswer = null;
		}

		public override string ComponentName
		{
			get { return "DetailAnswerElement";}
		}
	}
}
