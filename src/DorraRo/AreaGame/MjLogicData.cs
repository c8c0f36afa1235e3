/*
 * Holds the area game's player state as a lazily created singleton and stores it in PlayerPrefs.
 * That state covers level progress, stamina, audio toggles, game status, the current chapter and a
 * few settings with config defaults. Init must run before the lists and caches are used. It loads
 * stamina, builds the level list from the level table with saved scores laid over it, loads audio
 * settings and sets the status to Waiting. Stamina regains one point every NumRecoverTime seconds:
 * Update counts PhysicalRecoverTimer down, and FnReadPhysicalData credits the time elapsed since
 * the stored timestamp. Stamina, progress and audio are each written back as strings as soon as
 * they change.
 */
namespace DorraRo.AreaGame
{
    using System.Collections.Generic;
    using UnityEngine;
    using QFramework;
    using DorraRo.Extension;
    using System;
    /// <summary>
    /// 数据管理器
    /// </summary>
    public class MjLogicData : LogicDataBase
    {
        private static MjLogicData instance;

        public static MjLogicData Instance
        {
            get
            {
                // Created on first access with no data loaded; Init is not called here.
                if (instance == null)
                {
                    instance = new MjLogicData();
                }
                return instance;
            }
        }

        #region 游戏关卡数据

        /// <summary>
        /// 玩家数据
        /// </summary>
        public List<LevelCache> PlayerDataList { get; set; }

        #endregion

        #region 游戏体力数据

        public PhysicalCache PlayerPhysicalCache { get; set; }


        /// <summary>
        /// Seconds left until the next stamina point; 0 means no countdown is running.
        /// </summary>
        public float PhysicalRecoverTimer { get; private set; }

        /// <summary>
        /// This value and the two below are read from config in FnReadPhysicalData, and a value
        /// that fails to parse becomes 0.
        /// </summary>
        public int NumDefaultMaxPhysical { get; private set; }

        public int NumRecoverTime { get; private set; }

        public int NumConsumePhysical { get; private set; }
        #endregion

        #region 游戏状态数据

        /// <summary>
        /// Each star's FixedUpdate reads this to decide whether to move.
        /// </summary>
        public AreaGame_Status GameStatus { get; set; }

        #endregion

        #region 游戏音频数据

        public AudioCache GameAudioCache { get; private set; }

        #endregion

        #region 游戏自身数据

        public int CurrentChapter { get; set; }

        public int FnGetRecordPlayerGameCount()
        {
            // Each call counts one more game and saves it, so the first call returns 1.
            int count = PlayerPrefs.GetInt(GameConst.PLAYERGAMECONST, 0);
            count++;
            PlayerPrefs.SetInt(GameConst.PLAYERGAMECONST, count);
            return count;
        }

        #endregion
        /// <summary>
        /// 广告展示类型
        /// </summary>
        public int Int_AdType
        {
            get
            {
                // The default is parsed with int.Parse before PlayerPrefs is checked, so a
                // non-integer config value throws even when a saved value exists.
                return PlayerPrefs.GetInt("AdType", int.Parse(GlobalDataControl.Instance.GetValueById(1016)));
            }
            set
            {
                PlayerPrefs.SetInt("AdType", value);
            }
        }
        /// <summary>
        /// 版本号
        /// </summary>
        /// <value></value>
        public string Str_Version
        {
            get
            {
                return PlayerPrefs.GetString("Version", "1.0.0." + GameLogic.Instance.Cls_PlatformSetting.Int_PostPlatformId);
            }
            set
            {
                PlayerPrefs.SetString("Version", value);
            }
        }
        /// <summary>
        /// 广告平台
        /// </summary>
        /// <value></value>
        public int Int_AdPlatform
        {
            get
            {
                return PlayerPrefs.GetInt("adPlatform", int.Parse(GlobalDataControl.Instance.GetValueById(1017)));
            }
            set
            {
                PlayerPrefs.SetInt("adPlatform", value);
            }
        }
        /// <summary>
        /// 是否展示管盒子
        /// </summary>
        public bool Is_ShowGameBox
        {
            get
            {
                return PlayerPrefs.GetInt("showGameBox", 0) == 1;
            }
            set
            {
                PlayerPrefs.SetInt("showGameBox", value ? 1 : 0);
            }
        }

        #region Method

        public void Init()
        {
            FnReadPhysicalData();
            FnReadPlayerData();
            FnReadAudioData();
            GameStatus = AreaGame_Status.Waiting;
        }

        public override void Update()
        {
            // Ticks only while positive. On reaching zero it clamps to 0 and calls
            // FnRecoverPhysical, which restarts the countdown if stamina is still below the
            // maximum.
            if (PhysicalRecoverTimer > 0)
            {
                PhysicalRecoverTimer -= Time.deltaTime;

                if (PhysicalRecoverTimer <= 0)
                {
                    PhysicalRecoverTimer = 0;
                    FnRecoverPhysical();
                }
            }
        }
        /// <summary>
        /// 获取大关下所有大小关
        /// </summary>
        /// <returns></returns>
        public List<LevelCache> FnGetChapterLevel()
        {
            // Returns a new list, empty if the chapter has no levels.
            return PlayerDataList.FindAll(x => x.Chapter == CurrentChapter);
        }
        /// <summary>
        /// 获取大关下解锁但是未通关的小关
        /// </summary>
        /// <returns></returns>
        public LevelCache FnGetChapterUnlockNotPassLevel()
        {
            // Returns the first level in list order in the current chapter with no score yet, or
            // null if all are scored.
            return PlayerDataList.Find(x => x.Chapter == CurrentChapter && x.Score <= 0);
        }
        /// <summary>
        /// 获取下个解锁按钮
        /// </summary>
        /// <param name="curLevel"></param>
        /// <returns></returns>
        public LevelCache FnGetNextLevel(LevelCache curLevel)
        {
            // Returns null for a null level and when no Level + 1 exists in the same chapter, such
            // as after the last level.
            if (curLevel == null)
            {
                return null;
            }
            int nextLevel = curLevel.Level + 1;
            return PlayerDataList.Find(x => x.Chapter == curLevel.Chapter && x.Level == nextLevel);
        }

        /// <summary>
        /// 保存玩家数据
        /// </summary>
        public void FnSavePlayerData()
        {
            string saveTxt = "";
            // Each entry gets a leading '|' and Substring(1) drops the first one, so the list must
            // not be empty. FnReadPlayerData splits on '|' and parses each piece with JsonUtility,
            // so each LevelCache.ToString must give JSON with no '|'.
            for (var i = 0; i < PlayerDataList.Count; i++)
            {
                saveTxt = saveTxt + '|' + PlayerDataList[i].ToString();
            }
            PlayerPrefs.SetString(GameConst.LOCALINDICATION, saveTxt.Substring(1));
        }
        /// <summary>
        /// 获取所有关卡分数
        /// </summary>
        /// <returns></returns>
        public int FnGetAllPlayerScore()
        {
            int score = 0;
            PlayerDataList.ForEach(item => score += item.Score);
            return score;
        }
        /// <summary>
        /// 获取所有关卡获取的皇冠总数
        /// </summary>
        /// <returns></returns>
        public int FnGetAllPlayerCrown()
        {
            int crownCount = 0;
            PlayerDataList.ForEach(item =>
            {
                if (item.IsGetCrown)
                {
                    crownCount++;
                }
            });
            return crownCount;
        }
        /// <summary>
        /// 获取章节中获取的分数总数
        /// </summary>
        /// <returns></returns>
        public string FnGetChapterScoreInfo(int chapter)
        {
            int totalScore = 0, playerScore = 0;
            PlayerDataList.ForEach(item =>
            {
                if (item.Chapter == chapter)
                {
                    // The maximum adds (int)AreaGame_Grade.S per level, so scores 3, 2, 0 and 0
                    // give "5/" followed by 4 × (int)S.
                    totalScore += (int)AreaGame_Grade.S;
                    playerScore += item.Score;
                }
            });
            return playerScore + "/" + totalScore;
        }

        public int FnGetChapterScoreCount(int chapter)
        {
            int playerScore = 0;
            PlayerDataList.ForEach(item =>
            {
                if (item.Chapter == chapter)
                {
                    playerScore += item.Score;
                }
            });
            return playerScore;
        }

        #endregion

        #region 游戏体力操作

        /// <summary>
        /// 恢复体力
        /// </summary>
        public void FnRecoverPhysicalByLookAd()
        {
            MyDebug.Log.Invoke($"当前体力值{PlayerPhysicalCache.mPhysicalCount}");
            // At or above the maximum nothing changes and nothing is saved.
            if (PlayerPhysicalCache.mPhysicalCount >= NumDefaultMaxPhysical)
            {
                return;
            }
            // Adds the configured reward and clamps it to the maximum: with max 10, count 7 and
            // reward 5, the count becomes 10. Reaching the maximum stops the countdown.
            PlayerPhysicalCache.mPhysicalCount += GlobalDataControl.Instance.GetValueById(1015).TryToIntOrZero();
            PlayerPhysicalCache.mPhysicalCount = Mathf.Min(NumDefaultMaxPhysical, PlayerPhysicalCache.mPhysicalCount);
            MyDebug.Log.Invoke($"看完广告后体力值{PlayerPhysicalCache.mPhysicalCount}");
            if (PlayerPhysicalCache.mPhysicalCount >= NumDefaultMaxPhysical)
            {
                PhysicalRecoverTimer = 0;
            }
            PlayerPrefs.SetString(GameConst.PHYSICALDATA, PlayerPhysicalCache.ToString());
            MyDebug.Log.Invoke($"保存后体力值{PlayerPhysicalCache.mPhysicalCount}");
        }
        /// <summary>
        /// 自动恢复体力
        /// </summary>
        private void FnRecoverPhysical()
        {
            if (PlayerPhysicalCache.mPhysicalCount >= NumDefaultMaxPhysical)
            {
                return;
            }
            // Adds one point. If still below the maximum, it restarts the countdown and stamps the
            // current time, the base FnReadPhysicalData measures from.
            PlayerPhysicalCache.mPhysicalCount += 1;
            PlayerPhysicalCache.mPhysicalCount = Mathf.Min(NumDefaultMaxPhysical, PlayerPhysicalCache.mPhysicalCount);
            if (PlayerPhysicalCache.mPhysicalCount < NumDefaultMaxPhysical)
            {
                PhysicalRecoverTimer = NumRecoverTime;
                PlayerPhysicalCache.mPhysicalTime = TimeUtil.GetTimeStamp(true);
            }
            PlayerPrefs.SetString(GameConst.PHYSICALDATA, PlayerPhysicalCache.ToString());
        }
        /// <summary>
        /// 消费体力
        /// </summary>
        /// <returns></returns>
        public bool FnConsumePhysical()
        {
            // Too little stamina returns false without saving, after lifting a negative count to
            // 0.
            if (PlayerPhysicalCache.mPhysicalCount < NumConsumePhysical)
            {
                PlayerPhysicalCache.mPhysicalCount = Mathf.Max(0, PlayerPhysicalCache.mPhysicalCount);
                return false;
            }
            PlayerPhysicalCache.mPhysicalCount -= NumConsumePhysical;
            // Recovery only runs below the maximum, so the countdown starts only when this spend
            // takes stamina down from full. With max 5 and cost 1, going from 5 to 4 starts it,
            // while going from 4 to 3 leaves the running countdown alone.
            if (PlayerPhysicalCache.mPhysicalCount + NumConsumePhysical == NumDefaultMaxPhysical)
            {
                PlayerPhysicalCache.mPhysicalTime = TimeUtil.GetTimeStamp(true);
                PhysicalRecoverTimer = NumRecoverTime;
            }
            PlayerPrefs.SetString(GameConst.PHYSICALDATA, PlayerPhysicalCache.ToString());
            return true;
        }
        /// <summary>
        /// 获取体力数量显示
        /// </summary>
        /// <returns></returns>
        public string FnGetPhysicalDisplay()
        {
            return string.Concat(PlayerPhysicalCache.mPhysicalCount, '/', NumDefaultMaxPhysical);
        }

        public int FnGetPhysicalCount()
        {
            return PlayerPhysicalCache.mPhysicalCount;
        }

        public bool FnIsFullPhysical()
        {
            return PlayerPhysicalCache.mPhysicalCount >= NumDefaultMaxPhysical;
        }
        public void OnApplicationPause(bool isPause)
        {
            // On resume the data is reloaded, so time spent away is credited and the countdown is
            // recomputed.
            if (!isPause)
            {
                FnReadPhysicalData();
            }
        }
        #endregion

        #region 加载数据
        /// <summary>
        /// 加载游戏体力数据
        /// </summary>
        private void FnReadPhysicalData()
        {
            // Resets the countdown; it restarts below only if stamina stays under the maximum.
            PhysicalRecoverTimer = 0;
            NumDefaultMaxPhysical = GlobalDataControl.Instance.GetValueById(1012).TryToIntOrZero();
            NumConsumePhysical = GlobalDataControl.Instance.GetValueById(1013).TryToIntOrZero();
            NumRecoverTime = GlobalDataControl.Instance.GetValueById(1014).TryToIntOrZero();
            if (PlayerPrefs.HasKey(GameConst.PHYSICALDATA))
            {
                PlayerPhysicalCache = JsonUtility.FromJson<PhysicalCache>(PlayerPrefs.GetString(GameConst.PHYSICALDATA));
            }
            else
            {
                PlayerPhysicalCache = new PhysicalCache();
            }
            if (PlayerPhysicalCache.mPhysicalCount < NumDefaultMaxPhysical)
            {
                int time = TimeUtil.GetTimeStamp(true) - PlayerPhysicalCache.mPhysicalTime;
                time = Mathf.Max(0, time);
                // NumRecoverTime must be positive for these divisions. With 300 s per point, 700 s
                // elapsed, count 2 and max 10, recover is 2 and surTime is 100. The count becomes
                // 4, the countdown 200 s, and the timestamp moves on 600 s so the leftover 100 s
                // is counted next time.
                int recover = time / NumRecoverTime;
                int surTime = time % NumRecoverTime;
                //恢复倒计时
                if (PlayerPhysicalCache.mPhysicalCount + recover >= NumDefaultMaxPhysical)
                {
                    // Reaching the maximum leaves the countdown at 0 and the timestamp unchanged.
                    PlayerPhysicalCache.mPhysicalCount = NumDefaultMaxPhysical;
                }
                else
                {
                    PlayerPhysicalCache.mPhysicalCount = PlayerPhysicalCache.mPhysicalCount + recover;
                    PhysicalRecoverTimer = NumRecoverTime - surTime;
                    PlayerPhysicalCache.mPhysicalTime += recover * NumRecoverTime;
                }
                PlayerPrefs.SetString(GameConst.PHYSICALDATA, PlayerPhysicalCache.ToString());
            }
        }
        /// <summary>
        /// 加载玩家进度信息
        /// </summary>
        private void FnReadPlayerData()
        {
            // Rebuilt from the level table each time, so levels missing from the save start with
            // no score. Saved entries are matched by chapter and level, and saved entries for
            // levels not in the table are dropped.
            PlayerDataList = new List<LevelCache>();
            MjFBDataControl.Insance.FnGetAllData().ForEach((k, v) =>
            {
                PlayerDataList.Add(new LevelCache { Level = v.Level_Id, Chapter = v.Chapter, FBId = v.Id });
            });
            if (PlayerPrefs.HasKey(GameConst.LOCALINDICATION))
            {
                var saveDatas = PlayerPrefs.GetString(GameConst.LOCALINDICATION).Split('|');
                for (var i = 0; i < saveDatas.Length; i++)
                {
                    var bufferData = JsonUtility.FromJson<LevelCache>(saveDatas[i]);
                    PlayerDataList.ForEach(v =>
                    {
                        if (v.Chapter == bufferData.Chapter && v.Level == bufferData.Level)
                        {
                            v.Score = bufferData.Score;
                            v.IsGetCrown = bufferData.IsGetCrown;
                        }
                    });
                }
            }
        }
        /// <summary>
        /// 加载游戏音频数据
        /// </summary>
        private void FnReadAudioData()
        {
            GameAudioCache = new AudioCache();
            if (PlayerPrefs.HasKey(GameConst.AUDIODATA))
            {
                GameAudioCache = JsonUtility.FromJson<AudioCache>(PlayerPrefs.GetString(GameConst.AUDIODATA));
            }
            // Falls back to defaults if parsing the saved string yields null.
            if (GameAudioCache == null)
            {
                GameAudioCache = new AudioCache();
            }
        }

        #endregion

        #region 数据修改

        public void FnReversalBgMusicData()
        {
            GameAudioCache.IsMusicMuteOn = !GameAudioCache.IsMusicMuteOn;
            // The audio manager takes "on", the opposite of the stored mute flag.
            GameLogic.Instance.Cls_AudioManager.FnSetBgOnOff(!GameAudioCache.IsMusicMuteOn);
            PlayerPrefs.SetString(GameConst.AUDIODATA, GameAudioCache.ToString());
        }

        public void FnReversalBgSoundData()
        {
            GameAudioCache.IsSoundMuteOn = !GameAudioCache.IsSoundMuteOn;
            GameLogic.Instance.Cls_AudioManager.FnSetEffectOnOff(!GameAudioCache.IsSoundMuteOn);
            PlayerPrefs.SetString(GameConst.AUDIODATA, GameAudioCache.ToString());
        }

        /// <summary>
        /// An unknown chapter or level is ignored. The crown is set only when the score equals
        /// (int)S, a crown is earned and none is held yet. The score only rises, so 1 after a
        /// stored 2 changes nothing. It saves only if something changed.
        /// </summary>
        public void FnRefreshPlayerData(int chapter, int level, int score, bool isGetCrown)
        {
            LevelCache curLevelCache = PlayerDataList.Find(x => x.Chapter == chapter && x.Level == level);
            if (curLevelCache != null)
            {
                bool isRefresh = false;
                if (score == (int)AreaGame_Grade.S && isGetCrown && !curLevelCache.IsGetCrown)
                {
                    curLevelCache.IsGetCrown = isGetCrown;
                    isRefresh = true;
                }
                if (curLevelCache.Score < score)
                {
                    curLevelCache.Score = score;
                    isRefresh = true;
                }
                if (isRefresh)
                {
                    FnSavePlayerData();
                }
            }
        }
        #endregion
    }
}
