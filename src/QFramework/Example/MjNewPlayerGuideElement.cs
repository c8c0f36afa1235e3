/*
 * Hooks this overlay into NewPlayerGuideUI, which drives the tutorial through four callbacks.
 * FnSetNewPlayerGuide activates the overlay only for a new player, so Start, and with it the guide
 * panel, runs only then. It also passes the magic panel and start title that Step8 and Step2 read.
 * FnGuideNextCondition gates Step2 and Step16 on game state. The end callback sends
 * QAreaGameMsg(true) and hides the overlay. Two buttons forward their presses as MjAreaShow and
 * MjCloseAreaShow events.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DorraRo.Extension;
using DorraRo;
using DG.Tweening;
using DorraRo.AreaGame;
namespace QFramework.Example
{
	/// <summary>
	/// Drives the tutorial overlay: before each step every rocker hint and area button is hidden,
	/// then only that step's is shown. A guide star, once shown, stays in play.
	/// </summary>
	public class MjNewPlayerGuideElement : UIElement
	{
		/// <summary>
		/// These two fields are not serialized and are set only by FnSetNewPlayerGuide.
		/// </summary>
		RectTransform Rt_MagicPanel;
		GameObject Obj_StartTitle;

		[SerializeField]
		public Image Img_Mask;
		[SerializeField]
		public BoxCollider2D Box_Shelter;
		[SerializeField]
		public Image Img_AGStarGreen;
		[SerializeField]
		public Image Img_GreenVrisualRocker;
		[SerializeField]
		public Image Img_AGStarYellow;
		[SerializeField]
		public Image Img_YellowVrisualRocker;
		[SerializeField]
		public Image Img_AGStarBlack;
		[SerializeField]
		public Image Img_BlackVrisualRocker;
		[SerializeField]
		public Image Img_AGStarBlue;
		[SerializeField]
		public Image Img_BlueVrisualRocker;
		[SerializeField]
		public Image Img_ToMagicVrisualRocker;
		[SerializeField]
		public Image Btn_CloseAreaShow;
		[SerializeField]
		public Image Btn_AreaShow;
		void Start()
		{
			// The grandparent object is handed to the guide panel together with the four
			// callbacks.
			UIManager.Instance.OpenUI<NewPlayerGuideUI>(UILevel.PopUI,new NewPlayerGuideUIData(transform.parent.parent.gameObject,FnBeforeCallback,FnAfterCallback,FnGuideNextCondition,GuideEndCallback));
			// The shelter collider starts off and is turned on only at Step9.
			Box_Shelter.SetActive(false);
			Btn_CloseAreaShow.AddOnClick(go => 
			{
				this.SendEvent<enuConsoleKey>(enuConsoleKey.MjCloseAreaShow);
			} , true);

			Btn_AreaShow.AddOnClick(go => 
			{
				this.SendEvent<enuConsoleKey>(enuConsoleKey.MjAreaShow);
			} , true);
		}

		public void FnSetNewPlayerGuide(RectTransform magicPanel,GameObject startObj,bool isNewPlayerGuide)
		{
			// Start runs only on the first frame the object is active, so passing false here also
			// keeps the guide panel from opening.
			gameObject.SetActive(isNewPlayerGuide);
			Rt_MagicPanel = magicPanel;
			Obj_StartTitle = startObj;
		}

		void GuideEndCallback()
		{
			SendMsg(new QAreaGameMsg(true));
			this.SetActive(false);
		}


		bool FnGuideNextCondition(int guideId)
		{
			// Any id other than Step2 and Step16 returns false.
			var isNext = false;
			switch (guideId)
			{
				case (int)enuMJPlayerGuideIndex.Step2:		//新手引导-第1动　当开场动画结束时
				{
					isNext = !Obj_StartTitle.activeInHierarchy && MjLogicData.Instance.GameStatus == AreaGame_Status.Play;
				}
				break;
				case (int)enuMJPlayerGuideIndex.Step16:		//新手引导-第15动　当排在第一位的大魔王回到起终点时
				{
					isNext = MjLogicData.Instance.GameStatus == AreaGame_Status.Settlement;
				}
				break;
			}
			return isNext;
		}

		void FnBeforeCallback(int guideId)
		{
			// The mask is turned back on before every step, and only Step1 clears it.
			Img_Mask.SetActive(true);
			Img_GreenVrisualRocker.SetActive(false);
			Img_YellowVrisualRocker.SetActive(false);
			Img_BlackVrisualRocker.SetActive(false);
			Img_BlueVrisualRocker.SetActive(false);
			Img_ToMagicVrisualRocker.SetActive(false);
			Btn_CloseAreaShow.SetActive(false);
			Btn_AreaShow.SetActive(false);

			// Default sits first but still only catches ids not listed, so those steps keep the
			// mask and show no new hint.
			switch (guideId)
			{
				default:
					break;
				case (int)enuMJPlayerGuideIndex.Step1:			//新手引导-第0动　介绍自己的颜色时
					Img_Mask.SetActive(false);
					break;
				case (int)enuMJPlayerGuideIndex.Step2:			//新手引导-第1动　指向自己的游戏角色时
					Img_AGStarGreen.SetActive(true);
					break;
				case (int)enuMJPlayerGuideIndex.Step3:			//新手引导-第2动　介绍摇杆操作时
					Img_GreenVrisualRocker.SetActive(true);
					break;
				case (int)enuMJPlayerGuideIndex.Step5:			//新手引导-第4动　指向席德的游戏角色时
					Img_AGStarYellow.SetActive(true);
					break;
				case (int)enuMJPlayerGuideIndex.Step6:			//新手引导-第5动　席德是黄色的棒棒糖时
					Img_YellowVrisualRocker.SetActive(true);
					break;
				case (int)enuMJPlayerGuideIndex.Step8:			//新手引导-第7动　指向大魔王的时候 X坐标对应魔法阵面板
					// This reads Rt_MagicPanel, so FnSetNewPlayerGuide must have run before this
					// step.
					Img_AGStarBlack.SetPositionX(Rt_MagicPanel.position.x);
					Img_AGStarBlack.SetActive(true);
					break;
				case (int)enuMJPlayerGuideIndex.Step9:			//新手引导-第8动　大魔王要写名前时
					Img_BlackVrisualRocker.SetActive(true);
					// Box_Shelter is not reset at the top of this method, so once enabled it stays
					// on for every later step.
					Box_Shelter.SetActive(true);
					break;
				case (int)enuMJPlayerGuideIndex.Step10:			//新手引导-第9动　+押框颜色为黑时
					// This needs an AGStarNewPlayerGuide component on the black star image;
					// without one, GetComponent returns null and the call throws.
					Img_AGStarBlack.GetComponent<AGStarNewPlayerGuide>().FnSetSpeed();
					break;
				case (int)enuMJPlayerGuideIndex.Step11:			//新手引导-第10动　当大魔王的角色想走路时
					Btn_AreaShow.SetActive(true);
					break;
				case (int)enuMJPlayerGuideIndex.Step12:			//新手引导-第11动　当大魔王的角色想走路时
					Btn_CloseAreaShow.SetActive(true);
					break;
				case (int)enuMJPlayerGuideIndex.Step13:			//新手引导-第12动　指向蓝颜色的游戏角色
					Img_AGStarBlue.SetActive(true);
					break;
				case (int)enuMJPlayerGuideIndex.Step14:			//新手引导-第13动　做出说明时
					Img_BlueVrisualRocker.SetActive(true);
					break;
				case (int)enuMJPlayerGuideIndex.Step15:			//新手引导-第14动　当迷惑的表情变成了平静的表情时
					Img_ToMagicVrisualRocker.SetActive(true);
					break;
			}
		}
		void FnAfterCallback(int guideId)
		{
			
		}
		protected override void OnBeforeDestroy()
		{
		}

		public void Clear()
		{
			Img_Mask = null;
			Box_Shelter = null;
			Img_AGStarGreen = null;
			Img_GreenVrisualRocker = null;
			Img_AGStarYellow = null;
			Img_YellowVrisualRocker = null;
			Img_AGStarBlack = null;
			Img_BlackVrisualRocker = null;
			Img_AGStarBlue = null;
			Img_BlueVrisualRocker = null;
			Img_ToMagicVrisualRocker = null;
			Btn_CloseAreaShow = null;
			Btn_AreaShow = null;
		}

		public override string ComponentName
		{
			get { return "MjNewPlayerGuideElement";}
		}
	}
}
