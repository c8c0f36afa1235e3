/*
 * On each show, writes the first '|' field of every shared app entry into the text, one per line,
 * with no trailing newline.
 */
using UnityEngine;
using UnityEngine.UI;

namespace QFramework.Example
{
	/// <summary>
	/// 游戏盒子：列出服务器下发的应用链接名（Const.list_postAppInfo）
	/// </summary>
	public class UIGameBox : UIPanel
	{
		[SerializeField] public Text Txt_Links;

		protected override void OnShow()
		{
			string text = "";
			foreach (string info in Const.list_postAppInfo)
			{
				text += info.Split('|')[0] + "\n";
			}
			Txt_Links.text = text.TrimEnd('\n');
		}

		protected override void ClearUIComponents()
		{
			Txt_Links = null;
		}
	}
}
