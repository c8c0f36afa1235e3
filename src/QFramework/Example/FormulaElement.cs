/*
 * Shows a help panel with two views, a formula image and a game rule image, and only one of them
 * is visible at a time. Awake sets the starting state with the rule image showing and wires three
 * buttons. Two buttons swap the views, and the third hides the whole element through FnShow.
 */
using UnityEngine;
using UnityEngine.UI;
using QFramework;
using System;

namespace QFramework.Example
{
    using DorraRo.Extension;

	public class FormulaElement : UIElement
	{
        [SerializeField]
        public Image Img_Formula;
        [SerializeField]
        public Image Img_GameRule;
        [SerializeField]
        public Text Txt_Rule;
        [SerializeField]
        public Image Btn_CloseFormula;
        [SerializeField]
        public Image Btn_GameRule;
        [SerializeField]
        public Image Btn_Formula;
        void Awake()
		{
            Btn_Formula.SetActive(true);
            Btn_GameRule.SetActive(false);
            Img_Formula.SetActive(false);
            Img_GameRule.SetActive(true);
            // Each $InsteadSpace marker in the rule text becomes eight non-breaking spaces, which
            // Text neither collapses nor breaks a line on.
            Txt_Rule.text = Txt_Rule.text.Replace("$InsteadSpace", "\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0");
            Btn_CloseFormula.AddOnClick((go) =>
            {
                FnShow(false);
            });
            // Each view button hides itself and shows the other one, so the visible button always
            // leads to the hidden view.
            Btn_Formula.AddOnClick((go) =>
            {
                Img_Formula.SetActive(true);
                Img_GameRule.SetActive(false);
                Btn_Formula.SetActive(false);
                Btn_GameRule.SetActive(true);
            });
            Btn_GameRule.AddOnClick((go) =>
            {
                Btn_Formula.SetActive(true);
                Btn_GameRule.SetActive(false);
                Img_Formula.SetActive(false);
                Img_GameRule.SetActive(true);
            });
        }

        public void FnShow(bool show = true)
        {
            gameObject.SetActive(show);
        }

        protected override void OnBeforeDestroy()
		{
		}

        public void Clear()
        {
            Img_Formula = null;
            Img_GameRule = null;
            Txt_Rule = null;
            Btn_CloseFormula = null;
            Btn_GameRule = null;
            Btn_Formula = null;
        }

        public override string ComponentName
		{
			get { return "FormulaElement" ; }
		}
	}
}
