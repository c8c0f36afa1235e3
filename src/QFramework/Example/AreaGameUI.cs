/*
 * Runs one round of the area game panel. A geometric shape is loaded into Rt_AreaScope, and a
 * piece, Rt_MagicPanel, is moved by drag messages while the star manager spawns scoring stars.
 * Each star collision adds to the total score. A total above OverLoadNum or a non-positive score
 * ends the round in a failure explosion. Moving the piece into the shape runs settlement, which
 * grades the ratio of score to the shape's area against tolerance bands. Pausing, resuming, the
 * area view and the detail answer all work by setting GameStatus, which lives in the MjLogicData
 * singleton and so also gates the star manager's Update.
 */
using System.Collections;
using System.Collections.Generic;

namespace QFramework.Example
{
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;
    using DorraRo;
    using DorraRo.Extension;
    using DorraRo.AreaGame;

    public class AreaGameUI : UIPanel
    {
        private ResLoader Loader;
        /// <summary>
        /// Game type passed to the difficulty table when OnOpen has to choose a random subject.
        /// </summary>
        private const int GAMETYPE = 3;
        // 游戏单位，决定游戏内容生成
        private AreaGame_Unit mGameUnit;

        // 总积分
        private float mNumTotalScore;

        // 得分容错设置
        private List<float> mGradeFaultTolerantList;

        // 封闭区域
        private AreaRecord mAreaRecord;

        // 是否可以查看详解
        private bool CanLookDetailAnswer;
        
        /// <summary>
        /// Forwards to the shared singleton, so any status set here also pauses or resumes star
        /// spawning.
        /// </summary>
        private AreaGame_Status GameStatus
        {
            get { return MjLogicData.Instance.GameStatus; }
            set { MjLogicData.Instance.GameStatus = value; }
        }

        /// <summary>
        /// Outside the new-player guide, a total score above this ends the round as an overload
        /// failure.
        /// </summary>
        private float OverLoadNum = 100f; // 全局控制超载阈值

        protected override void ProcessMsg(int eventId, QMsg msg)
        {
            // Only the branches that read areaMsg need it to be a QAreaGameMsg; events such as
            // MjGameContinue or MjGuideEnd never touch it.
            var areaMsg = (msg as QAreaGameMsg);
            switch (eventId)
            {
                case (int)enuConsoleKey.MjDraging:
                    FnDragingRcv(areaMsg.DragVector);
                    break;

                case (int)enuConsoleKey.MjGameContinue:
                    FnGameContinueRcv();
                    break;

                case (int)enuConsoleKey.MjStarColliderResult:
                    FnColliderRcv(areaMsg.ColliderTrans, areaMsg.ColliderStar, areaMsg.StarScroe);
                    break;
                case (int)enuConsoleKey.MjGuideDraging:
                    FnGuideDragingRcv(areaMsg.DragVector, areaMsg.DragScopeRect);
                    break;
                case (int)enuConsoleKey.MjGuideEnd:
                    // Clearing the flag also lets FnGameSettlement leave its wait loop during a
                    // guided round.
                    mData.NewPlayerGuide = false;
                    break;
                case (int)enuConsoleKey.MjAreaShowResult:
                    // Play resumes once the area view reports its result.
                    GameStatus = AreaGame_Status.Play;
                    break;
                case (int)enuConsoleKey.MjCloseAreaShow:
                    this.AreaShowElement.FnDoHide();
                    break;
                case (int)enuConsoleKey.MjAreaShow:
                    this.AreaShowElement.FnDoShowAndNoBg(mAreaRecord, mData.NewPlayerGuide);
                    break;
            }
        }

        #region UI

        #region UIStruct

        public const string NAME = "AreaGameUI";

        /// <summary>
        /// Rt_StartTitle
        /// </summary>
        [SerializeField] public RectTransform Rt_StartTitle;

        /// <summary>
        /// Tr_RangeOfActivity
        /// </summary>
        [SerializeField] public RectTransform Tr_RangeOfActivity;

        /// <summary>
        /// 星星管理器
        /// </summary>
        [SerializeField] public AreaGameStarMgrElement AreaGameStarMgrElement;

        /// <summary>
        /// 虚拟摇杆
        /// </summary>
        [SerializeField] public MjGameVirsualRockerElement MjGameVirsualRockerElement;

        /// <summary>
        /// AreaScope
        /// </summary>
        [SerializeField] public RectTransform Rt_AreaScope;

        /// <summary>
        /// Img_ShowArea
        /// </summary>
        [SerializeField] public Image Img_ShowArea;

        /// <summary>
        /// Img_Success
        /// </summary>
        [SerializeField] public Image Img_Success;

        /// <summary>
        /// Rt_MagicPanel
        /// </summary>
        [SerializeField] public RectTransform Rt_MagicPanel;

        /// <summary>
        /// 触发图片
        /// </summary>
        [SerializeField] public Image Img_MagicColliderImage;

        /// <summary>
        /// 闪屏图片
        /// </summary>
        [SerializeField] public Image Img_LightingMagic;

        /// <summary>
        /// 黑白特写
        /// </summary>
        [SerializeField] public Image Img_MagicHeiBaiFrame;

        /// <summary>
        /// 局部爆炸
        /// </summary>
        [SerializeField] public Image Img_OverLoadExplode;

        /// <summary>
        /// XuanYun
        /// </summary>
        [SerializeField] public Image Img_XuanYun;

        /// <summary>
        /// 暂停
        /// </summary>
        [SerializeField] public Image Btn_Stop;

        /// <summary>
        /// 看详解
        /// </summary>
        [SerializeField] public Image Btn_DetailedAnswer;

        /// <summary>
        /// 蜜糖的分数
        /// </summary>
        [SerializeField] public Text Txt_Score;

        /// <summary>
        /// 新手指示元素
        /// </summary>
        [SerializeField] public MjNewPlayerGuideElement MjNewPlayerGuideElement;

        /// <summary>
        /// 展示元素
        /// </summary>
        [SerializeField] public AreaShowElement AreaShowElement;

        /// <summary>
        /// 详解组件
        /// </summary>
        [SerializeField] public DetailAnswerElement DetailAnswerElement;

        #endregion

        /// <summary>
        /// UIData数据定义
        /// </summary>
        private AreaGameUIData mPrivateData;

        /// <summary>
        /// UIData数据，只允许UI自己进行赋值UIData和访问UIData
        /// </summary>
        public AreaGameUIData mData
        {
            // Created on first read, so the getter never returns null even after
            // ClearUIComponents.
            get => mPrivateData ?? (mPrivateData = new AreaGameUIData());
            set
            {
                // Sets both the base panel's UI data and this typed copy, so the two stay the same
                // object.
                mUIData = value;
                mPrivateData = value;
            }
        }

        /// <summary>
        /// 清理UI组件引用
        /// </summary>
        protected override void ClearUIComponents()
        {
            Rt_StartTitle = null;
            Tr_RangeOfActivity = null;
            AreaGameStarMgrElement = null;
            MjGameVirsualRockerElement = null;
            Rt_AreaScope = null;
            Img_ShowArea = null;
            Img_Success = null;
            Rt_MagicPanel = null;
            Img_MagicColliderImage = null;
            Img_LightingMagic = null;
            Img_MagicHeiBaiFrame = null;
            Img_OverLoadExplode = null;
            Img_XuanYun = null;
            Btn_Stop = null;
            Btn_DetailedAnswer = null;
            Txt_Score = null;
            MjNewPlayerGuideElement = null;
            AreaShowElement = null;
            DetailAnswerElement = null;
            mData = null;
        }

        #endregion

        #region LifeCycle

        protected override void OnInit(IUIData uiData = null)
        {
            // The loader keeps the shape asset loaded and is recycled in OnBeforeDestroy.
            Loader = ResLoader.Allocate();
            mData = uiData as AreaGameUIData ?? new AreaGameUIData();

            // 初始化全局配置的容错范围
            mGradeFaultTolerantList = new List<float>();
            bool isRuKe = false;
            // Row 1021 lists special FBIDs as '|' entries; a match selects the tolerance bands of
            // row 1020 instead of row 1011.
            string[] levelArr = GlobalDataControl.Instance.GetValueById(1021).Split('|');
            foreach (var item in levelArr)
            {
                if (item.Equals(mData.FBID.ToString()))
                {
                    MyDebug.Log($"当前关卡未特殊关卡！{mData.FBID}");
                    isRuKe = true;
                }
            }
            // This value is always replaced by one of the two branches below.
            string[] faultArr = string.Empty.Split('|');
            if (isRuKe)
            {
                faultArr = GlobalDataControl.Instance.GetValueById(1020).Split('|');
            }
            else
            {
                faultArr = GlobalDataControl.Instance.GetValueById(1011).Split('|');
            }
            for (int i = 0; i < faultArr.Length; i++)
            {
                // Tolerances are stored in ten-thousandths, so 500 becomes 0.05; FnCheckGrade maps
                // list index i to grade i + 1.
                mGradeFaultTolerantList.Add(faultArr[i].TryToFloatOrZero() / 10000f);
            }

            // 接收事件
            this.RegisterEvents
                (
                    enuConsoleKey.MjDraging, enuConsoleKey.MjStarColliderResult, enuConsoleKey.MjGameContinue, enuConsoleKey.MjGuideDraging,
                    enuConsoleKey.MjAreaShowResult, enuConsoleKey.MjCloseAreaShow, enuConsoleKey.MjAreaShow, enuConsoleKey.MjGuideEnd
                );
            
            // 暂停
            Btn_Stop.AddOnClick(go =>
            {
                FnGameStopRcv();
            });

            // 看区域
            Img_ShowArea.AddOnClick(go =>
            {
                // The area can be viewed only during play, and viewing it pauses the game until
                // the view sends MjAreaShowResult.
                if (GameStatus == AreaGame_Status.Play)
                {
                    this.AreaShowElement.FnDoShow(mAreaRecord);
                    GameStatus = AreaGame_Status.Stop;
                }
            });

            // 看详解
            Btn_DetailedAnswer.AddOnClick(FnGetDetailAnswerClick);
        }

        protected override void OnOpen(IUIData uiData = null)
        {
            mData = uiData as AreaGameUIData ?? new AreaGameUIData();

            // 关卡类型
            mGameUnit = mData.NewPlayerGuide ? AreaGame_Unit.PingFang : (AreaGame_Unit)Random.Range(0, 3);

            // 实例化对应的几何形状
            string assetName = mData.AssetName;
            // With no asset given, a random subject for this game type at DifficultLevel + 1
            // supplies the resource name.
            if (assetName == null)
            {
                int subjectId = FBDifficultyDataControl.Instance
                    .FnGetDataListByTypeAndLevel(GAMETYPE, mData.DifficultLevel + 1).GetRandomData().Int_SubjectId;
                assetName = ResourceDataControl.Instance.FnGetDataById(subjectId).Str_resourceName;
            }
            // Any shape from an earlier open is destroyed before the new one is created under
            // Rt_AreaScope.
            mAreaRecord.DestroyGameObjSafely();
            mAreaRecord = Instantiate(Loader.LoadSync<GameObject>(assetName), Rt_AreaScope).GetComponent<AreaRecord>();
            mAreaRecord.FnInitData(mGameUnit);

            // 初始化UI
            FnInitStatus();

            // 面板弹出动画
            this.transform.localScale = Vector3.zero;
            // The panel grows from zero to full size in 0.1 seconds, and the guide is set up only
            // after that finishes.
            transform.DOScale(1, 0.1f).OnComplete(FnOnShowCompleted);

            // 展示区域
            this.AreaShowElement.FnDoShowAndNoBg(mAreaRecord, mData.NewPlayerGuide);
            
            // 本关游戏场景数数据埋点
            if (mData.LevelId == 1)
            {
                SendMsg(new QMjLevelMsg(GameConst.UM_InTheFirstPass));
            }
            else if (mData.LevelId == 2)
            {
                SendMsg(new QMjLevelMsg(GameConst.UM_InTheSecondPass));
            }
        }

        // 查看详解按钮点击
        void FnGetDetailAnswerClick(GameObject go)
        {
            // With ad platform 0, or once an ad has already been watched on this panel, the detail
            // opens at once; otherwise it opens only during play, behind MjGameDetailUI, whose
            // completion shows the detail and unlocks it for later clicks.
            if (MjLogicData.Instance.Int_AdPlatform == 0 || CanLookDetailAnswer)
            {
                GameStatus = AreaGame_Status.Stop;
                SendMsg(new QMjLevelMsg(true));
                this.DetailAnswerElement.FnSetDetail(mData.DetailAnswerAsset);
            }
            else
            {
                if (GameStatus == AreaGame_Status.Play)
                {
                    SendMsg(new QMjLevelMsg(true));
                    UIMgr.OpenPanel<MjGameDetailUI>(uiData: new MjGameDetailUIData()
                    {
                        AdPlayCompleteCallback = () =>
                        {
                            this.DetailAnswerElement.FnSetDetail(mData.DetailAnswerAsset);
                            CanLookDetailAnswer = true;
                        },
                        AdPlayCancle = () =>
                        {
                            // Cancelling sends MjGameContinue, which this panel handles in
                            // FnGameContinueRcv to resume play.
                            SendEvent(enuConsoleKey.MjGameContinue);
                        }
                    });
                    GameStatus = AreaGame_Status.Stop;
                }
            }
        }

        /// <summary>
        /// 面板显示完毕的回调
        /// </summary>
        void FnOnShowCompleted()
        {
            this.MjNewPlayerGuideElement.FnSetNewPlayerGuide(Rt_MagicPanel, Rt_StartTitle.gameObject, mData.NewPlayerGuide);
        }

        /// <summary>
        /// 游戏继续
        /// </summary>
        void FnGameContinueRcv()
        {
            if (GameStatus == AreaGame_Status.Stop)
            {
                GameStatus = AreaGame_Status.Play;
            }
        }

        /// <summary>
        /// 游戏暂停
        /// </summary>
        void FnGameStopRcv()
        {
            // Pausing is only allowed from Play; MjStopGame is sent before the status changes.
            if (GameStatus == AreaGame_Status.Play)
            {
                this.SendEvent(enuConsoleKey.MjStopGame);
                GameStatus = AreaGame_Status.Stop;
            }
        }

        /// <summary>
        /// 重置游戏状态
        /// </summary>
        void FnInitStatus()
        {
            mNumTotalScore = 0;
            GameStatus = AreaGame_Status.Play;
            Rt_StartTitle.SetActive(true);
            // Stopping here clears the pools, so stars from the last round disappear; spawning
            // restarts only on the first formal drag.
            AreaGameStarMgrElement.FnStopGenerate();
            Rt_MagicPanel.SetActive(true);
            // For example, the text reads "0" followed by the unit name and the squared sign.
            Txt_Score.text = "0" + mGameUnit + "²";
        }

        /// <summary>
        /// 接收到碰撞物体
        /// </summary>
        void FnColliderRcv(Transform colliderTrans, AGStarBase colliderObj, float score)
        {
            // 回收被触发的星星
            AreaGameStarMgrElement.FnRecycleStar(colliderObj);
            // 碰撞蜜糖的情况
            if (colliderTrans.parent.gameObject == Rt_MagicPanel.gameObject)
            {
                if (score > 0)
                {
                    GameLogic.Instance.Cls_AudioManager.FnPlayEffect("Audio_Eat");
                    mNumTotalScore += score;
                    // Rounds the total to two decimals through a string round trip: 3.14159
                    // becomes 3.14.
                    mNumTotalScore = float.Parse(mNumTotalScore.ToString("F2"));

                    // 文本积分更新
                    Txt_Score.text = mNumTotalScore + mGameUnit.ToString() + "²";
                    Txt_Score.GetComponent<Animator>().enabled = true;
                    // Toggling the text off and on restarts its enabled Animator, so each hit
                    // replays the score animation.
                    Txt_Score.SetActive(false).SetActive(true);
                    
                    // Overload ends the round before the eat flash, and it never triggers during
                    // the guide.
                    if (mNumTotalScore > OverLoadNum && !mData.NewPlayerGuide)
                    {
                        StartCoroutine(FnGameOverFailed(false));
                        return;
                    }
                    // The flash is started by name so it can be stopped by name: a hit during the
                    // flash restarts its 0.3 seconds.
                    StopCoroutine(nameof(FnDoEatEffect));
                    StartCoroutine(nameof(FnDoEatEffect));
                }
                else
                {
                    if (!mData.NewPlayerGuide)
                    {
                        // A star worth zero or less fails the round, except during the guide.
                        StartCoroutine(FnGameOverFailed(true));
                    }
                }
            }
        }

        /// <summary>
        /// 吃的效果
        /// </summary>
        /// <returns></returns>
        IEnumerator FnDoEatEffect()
        {
            Img_LightingMagic.SetActive(true);
            yield return new WaitForSeconds(0.3f);
            Img_LightingMagic.SetActive(false);
        }

        /// <summary>
        /// 接收到拖拽消息(引导)
        /// </summary>
        /// <param name="dragVector"></param>
        void FnGuideDragingRcv(Vector3 dragVector, RectTransform dragScopeRect)
        {
            // 引导拖动直接进入游戏
            if (Rt_StartTitle.gameObject.activeInHierarchy)
            {
                // A guide drag hides the start title and area view but, unlike FnDragingRcv, never
                // starts star spawning.
                Rt_StartTitle.SetActive(false);
                this.AreaShowElement.FnDoHide();
            }
            // 蜜糖移动
            this.Rt_MagicPanel.position += dragVector;
            var deltaPos = FnGetOutOfRange(dragScopeRect, Rt_MagicPanel);
            // The overflow from FnGetOutOfRange is subtracted, pulling the piece back inside
            // dragScopeRect.
            Rt_MagicPanel.anchoredPosition -= deltaPos;
            FnGameEndCheck();
        }

        /// <summary>
        /// 接收到拖拽消息(正式游戏)
        /// </summary>
        /// <param name="dragVector"></param>
        void FnDragingRcv(Vector3 dragVector)
        {
            // In the guide, the first formal drag only hides the title and does not move the
            // piece.
            if (mData.NewPlayerGuide && Rt_StartTitle.gameObject.activeInHierarchy)
            {
                Rt_StartTitle.SetActive(false);
                this.AreaShowElement.FnDoHide();
                return;
            }
            // 点击开始图片后开始游戏
            if (Rt_StartTitle.gameObject.activeInHierarchy)
            {
                Rt_StartTitle.SetActive(false);
                this.AreaShowElement.FnDoHide();
                // The first drag starts spawning, with the shape's area passed as the level score
                // used for the star score cap.
                AreaGameStarMgrElement.FnInitStartGenerate(mGameUnit, mData.DifficultLevel, mData.LevelId, mAreaRecord.GeometricArea);
                return;
            }
            if (GameStatus == AreaGame_Status.Play)
            {
                // 蜜糖移动
                this.Rt_MagicPanel.position += dragVector;
                FnGetOutOfRange(Tr_RangeOfActivity, Rt_MagicPanel);
                var deltaPos = FnGetOutOfRange(Tr_RangeOfActivity, Rt_MagicPanel);
                Rt_MagicPanel.anchoredPosition -= deltaPos;
                FnGameEndCheck();
            }
        }

        /// <summary>
        /// 判断封闭区域是否已进入蜜糖
        /// </summary>
        void FnGameEndCheck()
        {
            // Checking activeSelf means settlement starts at most once, because the piece is
            // hidden right after.
            if (Rt_MagicPanel.gameObject.activeSelf && Rt_AreaScope.IsWorldInRectangle(Rt_MagicPanel.position))
            {
                Rt_MagicPanel.SetActive(false);
                // Hiding the piece stops further star collisions on it, and further drags from
                // settling again, while settlement runs.
                StartCoroutine(FnGameSettlement());
            }
        }

        /// <summary>
        /// 获取矫正偏移量(移出需要返回)
        /// </summary>
        /// <param name="referRect"></param>
        /// <param name="checkRect"></param>
        /// <returns></returns>
        Vector2 FnGetOutOfRange(RectTransform referRect, RectTransform checkRect)
        {
            // The reference bounds are measured in its own space and the checked rect relative to
            // it; minimum edges contribute only negative overshoot and maximum edges only
            // positive. For example, a reference spanning x -100 to 100 and a checked rect
            // spanning -120 to -80 give x -20, and subtracting it moves the rect 20 to the right.
            var referBounds = RectTransformUtility.CalculateRelativeRectTransformBounds(referRect);
            var checkBounds = RectTransformUtility.CalculateRelativeRectTransformBounds(referRect, checkRect);
            var result = Vector2.zero;
            var deltaX = checkBounds.min.x - referBounds.min.x;
            var deltaY = checkBounds.min.y - referBounds.min.y;
            result += new Vector2(Mathf.Min(deltaX, 0), Mathf.Min(deltaY, 0));
            deltaX = checkBounds.max.x - referBounds.max.x;
            deltaY = checkBounds.max.y - referBounds.max.y;
            result += new Vector2(Mathf.Max(deltaX, 0), Mathf.Max(deltaY, 0));
            return result;
        }

        /// <summary>
        /// 游戏失败
        /// </summary>
        /// <param name="isDestroy"></param>
        /// <returns></returns>
        IEnumerator FnGameOverFailed(bool isDestroy)
        {
            // Spawning stops and the status becomes End before the explosion, so Update no longer
            // advances stars.
            this.AreaGameStarMgrElement.FnStopGenerate();
            GameStatus = AreaGame_Status.End;
            yield return StartCoroutine(FnMagicExplode());
            yield return new WaitForSeconds(1.6f);
            // The round is reported as ended with the Error grade and no crown.
            SendMsg(new QMjLevelMsg((int)AreaGame_Grade.Error, (int)enuConsoleKey.MjGameEnd, false));
        }

        /// <summary>
        /// 蜜糖penpen爆炸损坏效果
        /// </summary>
        /// <returns></returns>
        IEnumerator FnMagicExplode()
        {
            var changeCount = 0;
            var isToLarger = true;
            // Twelve steps alternately grow to 1.0–1.2 and shrink to 0.8–1.0 scale, each lasting
            // about 0.04 seconds, for a shake of about half a second.
            while (changeCount < 12)
            {
                changeCount++;
                float scaleTarget;
                if (isToLarger)
                {
                    scaleTarget = Random.Range(1.0f, 1.2f);
                }
                else
                {
                    scaleTarget = Random.Range(0.8f, 1f);
                }

                isToLarger = !isToLarger;
                this.Img_MagicColliderImage.transform.DOScale(scaleTarget, 0.04f);
                yield return new WaitForSeconds(0.041f);
            }

            // 超载爆炸
            GameLogic.Instance.Cls_AudioManager.FnPlayEffect("Audio_knock");
            // A new material is made on each explosion and applied to this image; it is released
            // when the image is swapped out on frame 8.
            this.Img_MagicColliderImage.material = new Material(Shader.Find("Xy/UI/White"));
            this.Img_MagicColliderImage.color = new Color(1, 0.9f, 0.28f, 1);
            this.Img_MagicColliderImage.transform.DOScale(1.2f, 0.2f);
            yield return new WaitForSeconds(0.21f);
            this.Img_OverLoadExplode.SetActive(true);
            // The coroutine returns right after the sequence starts; on frame 8 the piece image is
            // replaced by the black-and-white sequence, which is destroyed 2.5 seconds later, and
            // on the last frame the explosion is hidden.
            this.Img_OverLoadExplode.GetComponent<UISecquenceFrame>().SetPlay(true, false).PlayPerFrameCallback = (curFrame, totalFrame) =>
            {
                if (curFrame == 8)
                {
                    this.Img_MagicColliderImage.SetActive(false);
                    Destroy(this.Img_MagicColliderImage.material);
                    this.Img_MagicHeiBaiFrame.SetActive(true);
                    this.Img_MagicHeiBaiFrame.GetComponent<UISecquenceFrame>().SetPlay(true, true).SetActive(true);
                    this.Img_MagicHeiBaiFrame.DestroyGameObjAfterDelay(2.5f);
                }
                else if (curFrame == totalFrame - 1)
                {
                    this.Img_OverLoadExplode.SetActive(false);
                }
            };
        }

        /// <summary>
        /// 游戏结算
        /// </summary>
        /// <returns></returns>
        IEnumerator FnGameSettlement()
        {
            GameStatus = AreaGame_Status.Settlement;
            // For example, a total of 45 on a shape of area 50 gives a ratio of 0.9.
            var ratio = mNumTotalScore / mAreaRecord.GeometricArea;
            this.AreaGameStarMgrElement.FnStopGenerate();
            var grade = FnCheckGrade(ratio);
            var isGetCrown = false;
            if (grade != AreaGame_Grade.Error)
            {
                // A crown needs equal integer parts, so 50.3 on an area of 50 still earns one.
                isGetCrown = (int)mNumTotalScore == (int)mAreaRecord.GeometricArea;
                if (mData.LevelId == 1)
                {
                    SendMsg(new QMjLevelMsg(GameConst.UM_FinishFirstPass));
                }
            }
            // The result message is sent before the shape animates; MjGameEnd follows only after
            // the display and waits finish.
            SendMsg(new QMjLevelMsg((int)grade, (int)enuConsoleKey.MjGetResult, isGetCrown));
            // 恢复区域大小位置
            mAreaRecord.transform.DOMove(transform.position, 0.2f);
            mAreaRecord.transform.DOScale(new Vector3(1.5f, 1.5f, 1), 0.2f);
            yield return new WaitForSeconds(0.2f);
            yield return StartCoroutine(mAreaRecord.FnAreaInjectDisplay(mNumTotalScore, grade));
            GameStatus = AreaGame_Status.End;
            // 新手引导时等待引导结束
            while (mData.NewPlayerGuide)
            {
                yield return null;
            }

            yield return new WaitForSeconds(0.8f);
            SendMsg(new QMjLevelMsg((int)grade, (int)enuConsoleKey.MjGameEnd, isGetCrown));
        }

        /// <summary>
        /// 检查得分达到什么等级
        /// </summary>
        /// <param name="ratio"></param>
        /// <returns></returns>
        AreaGame_Grade FnCheckGrade(float ratio)
        {
            // 等级从高到低
            for (int i = mGradeFaultTolerantList.Count - 1; i >= 0; i--)
            {
                var tolerance = mGradeFaultTolerantList[i];
                if (ratio <= 1 && ratio >= (1 - tolerance))
                {
                    return (AreaGame_Grade)(i + 1);
                }
            }
            return AreaGame_Grade.Error;
        }
        
        protected override void OnBeforeDestroy()
        {
            base.OnBeforeDestroy();
            // On destroy, MjAutoTuningPage is sent and the asset loader is returned to the cache
            // if one was allocated.
            this.SendEvent(enuConsoleKey.MjAutoTuningPage);
            Loader?.Recycle2Cache();
        }

        protected override void OnShow()
        {

        }

        protected override void OnHide()
        {

        }

        protected override void OnClose()
        {
            // Closing sets the shared status back to Waiting, which also keeps the star manager
            // from spawning.
            MjLogicData.Instance.GameStatus = AreaGame_Status.Waiting;
        }

        #endregion
    }
}
