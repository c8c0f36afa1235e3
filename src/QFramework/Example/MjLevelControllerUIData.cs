/*
 * Empty panel data type, adding nothing beyond what UIPanelData provides.
 */
using UnityEngine;

namespace QFramework.Example
{
    public class MjLevelControllerUIData : UIPanelData
    {
    }
}
