using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DorraRo;

namespace QFramework.Example
{
	public class MjGameEndUIData : UIPanelData
	{
		public LevelCache CurrentLevelCache { get; set; }

		public int Score { get; set; }

		public bool IsGetCrown;
	}
	
}
