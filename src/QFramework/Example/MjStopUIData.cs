/*
 * Panel data that carries a single LevelCache to its panel.
 */
using QFramework.Example;
using UnityEngine;
namespace QFramework.Example
{
    public class MjStopUIData : UIPanelData
    {
        public LevelCache levelCache;
    }
}
