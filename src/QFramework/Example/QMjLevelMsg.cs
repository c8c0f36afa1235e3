/*
 * Carries level-flow requests between panels: each constructor picks the event id from
 * enuConsoleKey and fills only the fields that event uses, leaving the rest at defaults. The
 * overload chosen decides the event, so passing a Type, a LevelCache, a string or a bool sends
 * different events.
 */
using System;
using QFramework.Example;
using UnityEngine;
using DorraRo;
using DorraRo.Extension;

namespace QFramework.Example
{
    /// <summary>
    /// 派发的事件，用以接收相关事件
    /// </summary>
    public class QMjLevelMsg : QMsg
    {
        public string UmengStatus;
        public QMjLevelMsg(Type type) : base((int)enuConsoleKey.MjChangeElement)
        {
            OpenMjElement = type;
        }

        public QMjLevelMsg(Type type, int chapter) : base((int)enuConsoleKey.MjSelectChapter)
        {
            OpenMjElement = type;
            Chapter = chapter;
        }

        public QMjLevelMsg(LevelCache level) : base((int)enuConsoleKey.MjStartGame)
        {
            Level = level;
        }

        /// <summary>
        /// The only constructor that does not fix an event id; the caller supplies it along with
        /// the score and crown flag.
        /// </summary>
        public QMjLevelMsg(int score, int eventId, bool isGetCrown = false)
        {
            Score = score;
            IsGetCrown = isGetCrown;
            EventID = eventId;
        }

        public Type OpenMjElement
        {
            get; set;
        }

        public int Chapter
        {
            get; set;
        }

        public QMjLevelMsg(string umengStatus) : base((int)enuConsoleKey.MjUmengStatus)
        {
            UmengStatus = umengStatus;
        }

        public bool ActiveBanner;

        public QMjLevelMsg(bool activeBanner) : base((int)enuConsoleKey.ReqBannerAd)
        {
            ActiveBanner = activeBanner;
        }

        public LevelCache Level
        {
            get; set;
        }

        public int Score
        {
            get; set;
        }

        public bool IsGetCrown
        {
            get; set;
        }
    }
}
