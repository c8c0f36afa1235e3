/*
 * Schedules and spawns five kinds of star from object pools, but only while the shared game status
 * is Play, using its own game clock that advances only during play. Tables read from
 * GlobalDataControl in Awake give each star kind a first delay, an interval and a random range,
 * plus per-difficulty reduction periods and ratios. FnInitStartGenerate must run before spawning
 * starts: it sets the unit, difficulty and score cap, resets every schedule and disposes the
 * pools. Each Update may first raise each star's reduction count, which shortens later intervals,
 * and then spawns any star that is due with a score from row 1001. FnStopGenerate disposes the
 * pools and halts spawning, and FnRecycleStar returns a hit star to the pool of its type.
 */
using System.Collections.Generic;
using QFramework;
using UnityEngine;
using UnityEngine.UI;
using DorraRo.Extension;
using DorraRo.AreaGame;

namespace QFramework.Example
{
    /// <summary>
    /// 星星管理器
    /// </summary>
    public class AreaGameStarMgrElement : UIElement
    {
        // 游戏单位，决定得分
        private AreaGame_Unit mAreaUint;

        // 关卡ID
        private int mLevelId;

        // 生成难度
        private int mAreaDiffcult;

        // 生成递减时间表
        private List<float> mGenerateReduceTimeList;

        // 生成递减比列表
        private List<float> mGenerateReduceRatioList;

        // 生成递减比次数
        private int mGenerateReduceNum;
        
        // 生成递减比计时器
        private float mGenerateTimer;

        // 停止生成
        private bool mStopGenerate;

        // 当前游戏已正常进行时间
        private float mGameTime;

        // 星星数据
        private Dictionary<System.Type, StarData> mStartDic = new Dictionary<System.Type, StarData>();

        // 积分上限
        private float mMaxScore = 10000f;

        // 星星池
        [SerializeField] public Image AGStarGreen;

        [SerializeField] public Image AGStarYellow;

        [SerializeField] public Image AGStarBlue;

        [SerializeField] public Image AGStarRed;

        [SerializeField] public Image AGStarBlack;
        
        private void Awake()
        {
            // Spawning stays off until FnInitStartGenerate runs; the tables are still loaded here
            // so the lists exist before any Update reads them.
            mStopGenerate = true;
            FnGlobalTableInit();
            FnGlobalTableOther();
            // The clock starts from Time.time but afterwards grows only by deltaTime while
            // spawning runs and the status is Play, so pauses do not move any star schedule.
            mGameTime = Time.time;
        }

        private void Update()
        {
            if (!mStopGenerate && MjLogicData.Instance.GameStatus == AreaGame_Status.Play)
            {
                mGameTime += Time.deltaTime;
                // Reduction runs before spawning, so a star that is due this frame already uses
                // any new reduction count.
                FnReduceGenerateTime();
                FnGenerateStar();
            }
        }

        /// <summary>
        /// 生成星星
        /// </summary>
        void FnGenerateStar()
        {
            mStartDic.ForEach((type, item) =>
            {
                if (item.NextGenerateTime <= mGameTime)
                {
                    // 反正是递减系数
                    float ratio = 1 - mGenerateReduceRatioList[mAreaDiffcult] * item.ReduceNum;
                    // 生成时间
                    item.NextGenerateTime = mGameTime;
                    // The factor shrinks both the interval and the range by the per-difficulty
                    // ratio once per reduction step: with a ratio of 0.1 and ReduceNum 3 the
                    // factor is 0.7, and a 5-second interval becomes 3.5.
                    float curGenerateTime = item.NextGenerateTime + item.GenerateInterval * ratio;
                    // The next spawn is never earlier than the end of the previous random window.
                    curGenerateTime = Mathf.Max(curGenerateTime, item.NextRangeMaxTime);
                    // The window end advances from its own previous end by the scaled range, not
                    // from the current time.
                    float curRangeMaxTime = item.NextRangeMaxTime + item.GenerateRange * ratio;
                    item.NextGenerateTime = Random.Range(curGenerateTime, curRangeMaxTime);
                    item.NextRangeMaxTime = curRangeMaxTime;
                    // Once a kind has spawned, FnReduceGenerateTime may start reducing its
                    // interval.
                    item.GenerateNum++;
                    // 生成星星得分
                    var scoreRange = new List<float>();
                    var curScore = 0;
                    // Row 1001 is split by commas at this star's index into a minimum and a
                    // maximum score; if that lookup fails, the star spawns with score 0.
                    if (GlobalDataControl.Instance.GetFloatValueBySplit(1001, item.PrefabStarType.FnGetStarIndex(), ',', scoreRange, 2))
                    {
                        if (scoreRange[0] > mMaxScore)
                        {
                            // This return leaves only the lambda for this star kind: its schedule
                            // has already moved on, so this spawn is skipped and the remaining
                            // kinds are still checked.
                            return;
                        }
                        else
                        {
                            scoreRange[1] = Mathf.Min(scoreRange[1], mMaxScore);
                        }
                        // The integer Random.Range excludes its upper bound, hence the +1: a
                        // minimum of 3 and a maximum of 7.9 give a score from 3 to 7.
                        curScore = Random.Range((int)scoreRange[0], (int)scoreRange[1] + 1);
                    }
                    // 实例化物体
                    item.StarPool.Allocate().FnStartInit(mAreaUint, mAreaDiffcult, curScore);
                }
            });
        }

        /// <summary>
        /// 衰减生成时间
        /// </summary>
        private void FnReduceGenerateTime()
        {
            // Runs once per reduction period taken from mGenerateReduceTimeList for the current
            // difficulty, timed on the same game clock.
            if (mGenerateTimer > mGameTime)
                return;
            var interval = mGenerateReduceTimeList[mAreaDiffcult];
            mGenerateTimer = mGameTime + interval;
            // 进行递减操作
            mStartDic.ForEach((type, item) =>
            {
                // Only kinds that have spawned at least once are reduced, and because the check
                // comes before the increment, ReduceNum can reach one more than
                // mGenerateReduceNum.
                if (item.GenerateNum > 0 && item.ReduceNum <= mGenerateReduceNum)
                {
                    item.ReduceNum++;
                }
            });
        }

        /// <summary>
        /// 初始化开始生成
        /// </summary>
        public void FnInitStartGenerate(AreaGame_Unit unit, int diffcultLevel, int levelId, float levelScore)
        {
            this.SetActive(true);

            // 初始化积分上限
            var levelIds = GlobalDataControl.Instance.GetValueById(1018).Split('|');
            // The cap changes only when the level id appears in the '|' list of row 1018;
            // otherwise mMaxScore keeps its previous value, which starts at 10000.
            foreach (var item in levelIds)
            {
                if (item.Equals(levelId.ToString()))
                {
                    // For example, a levelScore of 50 and a row 1019 value of 12000 give a cap of
                    // 60.
                    mMaxScore = levelScore * GlobalDataControl.Instance.GetValueById(1019).TryToFloatOrZero() / 10000;
                    break;
                }
            }
            // 初始化关卡信息
            mLevelId = levelId;
            mAreaUint = unit;
            mAreaDiffcult = diffcultLevel;
            // Rebuilt here because mGenerateReduceNum depends on mAreaDiffcult, which is set just
            // above.
            FnGlobalTableOther();
            mStopGenerate = false;
            // The first reduction comes one full period after the start.
            mGenerateTimer = mGameTime + mGenerateReduceTimeList[diffcultLevel];
            // 初始化时间信息
            mStartDic.ForEach((type, item) =>
            {
                // Disposing clears any stars left from a previous round before the schedules
                // restart.
                item.StarPool.Dispose();
                item.NextGenerateTime = mGameTime + item.FirstGenerateTime;
                // For example, a first time of 3 and a range of 2 at game time 10 give a first
                // spawn at 13 and a window end of 15.
                item.NextRangeMaxTime = item.NextGenerateTime + item.GenerateRange;
                item.GenerateNum = 0;
                item.ReduceNum = 0;
            });
        }

        /// <summary>
        /// 停止生成
        /// </summary>  
        public void FnStopGenerate()
        {
            mStartDic.ForEach((type, item) =>
            {
                item.StarPool.Dispose();
            });
            mStopGenerate = true;
        }

        /// <summary>
        /// 星星碰撞后回收
        /// </summary>
        /// <param name="star"></param>
        public void FnRecycleStar(AGStarBase star)
        {
            // Pools are keyed by the star's runtime type; a star of any other type is only hidden.
            if (mStartDic.ContainsKey(star.GetType()))
            {
                mStartDic[star.GetType()].StarPool.Recycle(star);
            }
            else
            {
                star.SetActive(false);
            }
        }
        
        /// <summary>
        /// 数据初始化
        /// </summary>
        void FnGlobalTableInit()
        {
            // Each StarData is built from one of the five serialized images, so all of them must
            // be assigned before Awake.
            mStartDic = new Dictionary<System.Type, StarData>();
            // 实例化预制体并缓存类型
            mStartDic.Add(typeof(AGStarGreen), new StarData(AGStarGreen.gameObject));
            mStartDic.Add(typeof(AGStarYellow), new StarData(AGStarYellow.gameObject));
            mStartDic.Add(typeof(AGStarBlue), new StarData(AGStarBlue.gameObject));
            mStartDic.Add(typeof(AGStarRed), new StarData(AGStarRed.gameObject));
            mStartDic.Add(typeof(AGStarBlack), new StarData(AGStarBlack.gameObject));
            // 从字典中加载基础数据
            var firstTime = GlobalDataControl.Instance.GetValueById(1003).Split('|');
            var generateTime = GlobalDataControl.Instance.GetValueById(1004).Split('|');
            var generateRange = GlobalDataControl.Instance.GetValueById(1005).Split('|');
            mStartDic.ForEach((type, star) =>
            {
                var index = star.StarIndex;
                // Each kind reads its own entry by StarIndex from the '|' lists of rows 1003, 1004
                // and 1005; an entry that cannot be parsed becomes 0.
                star.FirstGenerateTime = firstTime[index].TryToFloatOrZero();
                star.GenerateInterval = generateTime[index].TryToFloatOrZero();
                star.GenerateRange = generateRange[index].TryToFloatOrZero();
            });
        }

        /// <summary>
        /// 数据初始化其他
        /// </summary>
        void FnGlobalTableOther()
        {
            // 生成时间递减
            mGenerateReduceTimeList = new List<float>();
            var tempTime = GlobalDataControl.Instance.GetValueById(1006).Split('|');
            for (int i = 0; i < tempTime.Length; i++)
            {
                mGenerateReduceTimeList.Add(tempTime[i].TryToFloatOrZero());
            }
            // 生成概率递减
            mGenerateReduceRatioList = new List<float>();
            var tempRatio = GlobalDataControl.Instance.GetValueById(1007).Split('|');
            for (int i = 0; i < tempRatio.Length; i++)
            {
                // Ratios are stored in ten-thousandths, so a value of 1000 becomes 0.1.
                mGenerateReduceRatioList.Add(tempRatio[i].TryToFloatOrZero() / 10000);
            }
            // 生成概率递减终止比
            var tempEndRatio = GlobalDataControl.Instance.GetValueById(1008).TryToFloatOrZero() / 10000;
            // In Awake mAreaDiffcult is still 0; FnInitStartGenerate runs this again for the
            // level's difficulty. For example, 0.5 divided by 0.1 gives 5 steps; a zero ratio
            // divides by zero.
            mGenerateReduceNum = (int)(tempEndRatio / mGenerateReduceRatioList[mAreaDiffcult]); // 计算衰减次数

        }
        
        protected override void OnBeforeDestroy()
        {
            
        }

        /// <summary>
        /// 清除星星引用
        /// </summary>
        public void Clear()
        {
            // Drops only the image references; the pools already built from them in mStartDic are
            // not touched.
            AGStarGreen = null;
            AGStarYellow = null;
            AGStarBlue = null;
            AGStarRed = null;
            AGStarBlack = null;
        }

        // 资源名称
        public override string ComponentName => "AreaGameStarMgrElement";
    }
}
