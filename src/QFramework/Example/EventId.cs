/*
 * Each id takes its enuConsoleKey value, so casting between the two enums keeps the meaning; for
 * example, ENotifyAreaGameCtrlStep is 3007.
 */
using DorraRo;

namespace QFramework.Example
{
    /// <summary>
    /// QAreaGameMsg 的id，等于接收方 AreaGameUI 所判断的 enuConsoleKey
    /// </summary>
    public enum EventId
    {
        ENotifyAreaGameCtrlStep = (int)enuConsoleKey.MjDraging,
        EChangeTouchFingerScope = (int)enuConsoleKey.MjGuideDraging,
        EOnAreaDragEnd = (int)enuConsoleKey.MjGuideEnd,
        AGCDetailStarCollider = (int)enuConsoleKey.MjStarColliderResult,
    }
}
