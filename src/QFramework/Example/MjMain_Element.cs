/*
 * Title screen element. On Start it shows the version string and plays a short DOTween intro in
 * which the title scales in, the character slides from one marker position to another and then the
 * moon scales in. Update spins a windmill transform. The start button sends a QMjLevelMsg for
 * MjChapter_Element, and the tips text opens the agreement panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QFramework;
using QFramework.Example;
using DG.Tweening;
using DorraRo.Extension;
using UnityEngine.UI;
using DorraRo.AreaGame;

namespace QFramework.Example
{
	public class MjMain_Element:UIElement
	{
		[SerializeField] public Image Btn_Start;
		[SerializeField] public RectTransform Tr_YueLiang;
		[SerializeField] public RectTransform Tr_CongWuPos1;
		[SerializeField] public RectTransform Tr_CongWuPos2;
		[SerializeField] public Image Img_CongWu;
		[SerializeField] public RectTransform Tr_WenZi;
		[SerializeField] public RectTransform Rt_FengChe;
		[SerializeField] public Text Txt_Version;
		[SerializeField] public Toggle Toggle;
		[SerializeField] public Text Text_Tips;

		protected void Awake()
		{
			Btn_Start.AddOnClick(go =>
			{
				SendMsg(new QMjLevelMsg(typeof(MjChapter_Element)));
			});
			TouchEventTrigger.Get(Text_Tips.gameObject).onClick = FnmShowAgreement;
			Toggle.onValueChanged.AddListener((value) =>
			{
				FnmChangedToggle(value);
			});
		}

		void Start()
		{
			StopAllCoroutines();
			StartCoroutine(FnDoAnimation());
			Txt_Version.text =$"V.{MjLogicData.Instance.Str_Version}";
		}
		IEnumerator FnDoAnimation()
		{
			//初始化界面
			Tr_WenZi.localScale = Vector3.zero;
			// Placing the image at the first marker lets the later DOMove travel to the second.
			Img_CongWu.transform.position = Tr_CongWuPos1.position;
			Img_CongWu.SetActive(false);
			Tr_YueLiang.localScale = Vector3.zero;
			// Each wait matches its tween's 0.12 s, so the steps play one after another.
			yield return new WaitForSeconds(0.05f);
			//出现标题
			var time = 0.12f;
			Tr_WenZi.DOScale(Vector3.one, 0.12f);
			yield return new WaitForSeconds(time);
			//重现女主
			Img_CongWu.SetActive(true);
			time = 0.12f;
			Img_CongWu.transform.DOMove(Tr_CongWuPos2.position, 0.12f);
			yield return new WaitForSeconds(time);
			//月亮出现
			Tr_YueLiang.DOScale(Vector3.one, 0.12f);
		}
		float mSpeed = 300f;
		void Update()
		{
			// Turns 300 degrees per second about Z, independent of frame rate.
			Rt_FengChe.localEulerAngles += new Vector3(0f, 0f, Time.deltaTime * mSpeed);
		}
		protected override void OnBeforeDestroy()
		{
		}

		private void FnmShowAgreement(GameObject obj)
		{
			UIMgr.OpenPanel<UIAgreement>(UILevel.PopUI);
		}
		/// <summary>
		/// Sets isOn to the value the toggle just reported.
		/// </summary>
		private void FnmChangedToggle(bool value)
		{
			Toggle.isOn = value;
		}
		public override string ComponentName
		{
			get { return "MjMain_Element"; }
		}
		public void Clear()
		{
			Btn_Start = null;
			Tr_YueLiang = null;
			Tr_CongWuPos1 = null;
			Tr_CongWuPos2 = null;
			Img_CongWu = null;
			Tr_WenZi = null;
			Rt_FengChe = null;
			Txt_Version = null;
			Toggle = null;
			Text_Tips = null;
		}

	}
}
