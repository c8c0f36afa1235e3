/*
 * Message ids numbered from 3001 upward; 3018 is skipped, and MjGetResult is an alias of
 * MjGameSettlement.
 */
namespace DorraRo
{
    /// <summary>
    /// 面板间消息id（与 QMjLevelMsg / EventId 的取值一致）
    /// </summary>
    public enum enuConsoleKey
    {
        MjStartGame = 3001,
        MjStopGame = 3002,
        MjGameSettlement = 3003,
        /// <summary>
        /// Shares the value 3003, so a switch can use only one of the two names, and ToString may
        /// print either.
        /// </summary>
        MjGetResult = MjGameSettlement,
        MjGameEnd = 3004,
        MjAutoTuningPage = 3005,
        MjGameContinue = 3006,
        MjDraging = 3007,
        MjStarColliderResult = 3008,
        MjChangeElement = 3009,
        MjSelectChapter = 3010,
        MjGuideDraging = 3011,
        MjGuideEnd = 3012,
        MjAreaShow = 3013,
        MjAreaShowResult = 3014,
        MjCloseAreaShow = 3015,
        Setting_Music = 3016,
        Setting_Sound = 3017,
        MjUmengStatus = 3019,
        ReqBannerAd = 3020,
    }
}
