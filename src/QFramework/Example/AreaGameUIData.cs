/*
 * Carries the level, difficulty, asset names and guide flag handed to an area-game panel when it
 * opens.
 */
using QFramework;

namespace QFramework.Example
{
	public class AreaGameUIData : UIPanelData
	{
		public int LevelId { get; set; }

        public int DifficultLevel { get; set; }

        public int FBID;

        public string AssetName { get; set; }

        public string DetailAnswerAsset { get; set; }

        public bool NewPlayerGuide;
    }
}
