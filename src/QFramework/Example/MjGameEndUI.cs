/*
 * Shows the end-of-level panel for a round: OnInit reads the score from the passed data, picks the
 * success or failure layout, wires the three buttons to level messages and starts the opening
 * animation. A score of zero or less counts as failure and any positive score as success. Success
 * also loads an effect prefab through the panel's ResLoader, which OnBeforeDestroy hands back, and
 * may start a looping crown animation. mData caches the panel data and falls back to a fresh
 * MjGameEndUIData when none is set.
 */
using System.Collections;
using DG.Tweening;
using static MyDebug;
using QFramework.Example;
using UnityEngine;
using UnityEngine.UI;
using DorraRo.Extension;
using DorraRo.AreaGame;

namespace QFramework.Example
{
    public class MjGameEndUI : UIPanel
    {
        /// <summary>
        /// Allocated in OnInit and used to load the success effect prefab, so it is null until
        /// OnInit runs.
        /// </summary>
        private ResLoader Loader;
        public const string NAME = "MjGameEndUI";
        [SerializeField] public RectTransform Rt_Success;
        [SerializeField] public RectTransform Rt_SucCharacter;
        [SerializeField] public Text Txt_Success;
        [SerializeField] public Image Img_Success;
        [SerializeField] public RectTransform Rt_SuccessEffect;
        [SerializeField] public RectTransform Rt_Crown;
        [SerializeField] public RectTransform Rt_SuccStarPos;
        [SerializeField] public RectTransform Rt_Failure;
        [SerializeField] public RectTransform Rt_FailCharacter;
        [SerializeField] public Image Img_Tips;
        [SerializeField] public RectTransform Rt_FailStarPos;
        [SerializeField] public Image Btn_Retry;
        [SerializeField] public Image Btn_SelectLevel;
        [SerializeField] public Image Btn_NextLevel;
        [SerializeField] public RectTransform Rt_Star;
        [SerializeField] public Image Img_Grade1;
        [SerializeField] public Image Img_Grade2;
        [SerializeField] public Image Img_Grade3;

        /// <summary>
        /// Backing field for mData, kept as the same object as the base mUIData by the setter.
        /// </summary>
        private MjGameEndUIData mPrivateData = null;

        protected override void ProcessMsg(int eventId, QMsg msg)
        {
        }

        protected override void OnInit(IUIData uiData)
        {
            this.Loader = ResLoader.Allocate();
            // A missing or differently typed uiData falls back to a new MjGameEndUIData, so later
            // reads of mData never see null.
            this.mData = uiData as MjGameEndUIData ?? new MjGameEndUIData();

            FnForceAd();

            this.Btn_Retry.AddOnClick(go =>
            {
                // Replays the level that just ended by sending a start-game message for it.
                this.SendMsg(new QMjLevelMsg(this.mData.CurrentLevelCache));
            });

            // Queried once here; the click handler below sends whatever level this returned, even
            // if progress changes before the click.
            LevelCache nextLevel = MjLogicData.Instance.FnGetChapterUnlockNotPassLevel();
            // FnSetFailure hides the button again, so this only decides visibility on success and
            // must run before that call.
            this.Btn_NextLevel.SetActive(nextLevel != null);
            this.Btn_NextLevel.AddOnClick(go =>
            {
                this.SendMsg(new QMjLevelMsg(nextLevel));
            });

            this.Btn_SelectLevel.AddOnClick(go =>
            {
                // Closes this panel and the area game view before any box panel opens, then
                // switches to the level selection element.
                this.CloseSelf();
                UIManager.Instance.CloseUI<AreaGameUI>();

                //打开宝箱界面
                if (MjLogicData.Instance.Is_ShowGameBox)
                {
                    UIMgr.ShowPanel("UIGameBox");
                }
                this.SendMsg(new QMjLevelMsg(typeof(MjLevel_Element)));
            });

            // Example: Score 0 or -1 shows the failure layout; Score 1 shows success with one
            // filled star.
            if (this.mData.Score <= 0)
            {
                this.FnSetFailure();
            }
            else
            {
                this.FnSetSuccess();
            }

            // Runs after the layout is chosen, so the star images already hold their final sprites
            // when they pop in.
            StartCoroutine(this.FnDoAnimation());
        }

        private void FnSetSuccess()
        {
            // Activates one random character child; the other children are left as they are.
            this.FnRandomActiveSubObj(this.Rt_SucCharacter);
            this.Rt_Failure.SetActive(false);
            this.Rt_Success.SetActive(true);

            // Moves the shared star row to the success anchor; FnSetFailure moves it to the
            // failure anchor instead.
            this.Rt_Star.position = this.Rt_SuccStarPos.position;

            GameObject.Instantiate(this.Loader.LoadSync<GameObject>("SuccessEffect"), this.Rt_SuccessEffect);

            // Star n gets suffix 1 when Score reaches n and suffix 2 otherwise; for Score 2 the
            // three stars get 1, 1, 2.
            this.Img_Grade1.sprite = AtlasManager.Instance.FnGetSprite("DLMJAtlas", "js_xingxing" + (this.mData.Score >= 1 ? 1 : 2));
            this.Img_Grade2.sprite = AtlasManager.Instance.FnGetSprite("DLMJAtlas", "js_xingxing" + (this.mData.Score >= 2 ? 1 : 2));
            this.Img_Grade3.sprite = AtlasManager.Instance.FnGetSprite("DLMJAtlas", "js_xingxing" + (this.mData.Score >= 3 ? 1 : 2));

            // Only an exact match with grade S picks the alternative headline sprite.
            bool isWinAll = this.mData.Score == (int)AreaGame_Grade.S;
            this.Img_Success.sprite = AtlasManager.Instance.FnGetSprite("DLMJAtlas", isWinAll ? "mj_tg_wmgg" : "mj_tg_gxgg");
            // Resizes the image to the new sprite, since the two headline sprites may differ in
            // size.
            this.Img_Success.SetNativeSize();

            // Started by name, so renaming FnCrownAimi without updating this string stops the
            // crown animating with no compile error.
            StartCoroutine("FnCrownAimi");

            GameLogic.Instance.Cls_AudioManager.FnPlayEffect("Audio_Victory");
        }


        /// <summary>
        /// With IsGetCrown set, waits 0.5 s, grows the crown from zero to full size over 0.35 s,
        /// then pulses its Icon child between 0.9 and 1.1 scale every 0.3 s until the coroutine is
        /// stopped with the panel.
        /// </summary>
        private IEnumerator FnCrownAimi()
        {
            if (this.mData.IsGetCrown)
            {
                yield return new WaitForSeconds(0.5f);
                this.Rt_Crown.SetActive(true);
                this.Rt_Crown.SetLocalScaleXY(0, 0);
                this.Rt_Crown.DOScale(Vector3.one, 0.35f);
            
                yield return new WaitForSeconds(0.35f);
            
                var animTrans = this.Rt_Crown.Find("Icon");
                var loopTimer = 0.3f;
                while (true)
                {
                    animTrans.DOScale(new Vector3(0.9f, 0.9f, 0.9f), loopTimer);
                    yield return new WaitForSeconds(loopTimer);
                    animTrans.DOScale(new Vector3(1.1f, 1.1f, 1.1f), loopTimer);
                    yield return new WaitForSeconds(loopTimer);
                }
            }
            // Only reached when IsGetCrown is false, because the loop above never exits on its
            // own.
            Log.Invoke("皇冠动画结束");
        }

        private void FnSetFailure()
        {
            // Looks up per-level data by the chapter and level of the level that ended, to choose
            // its hint sprite.
            MjFBData fbData = MjFBDataControl.Insance.FnGetAsset(this.mData.CurrentLevelCache.Chapter, this.mData.CurrentLevelCache.Level);
            this.Img_Tips.sprite = AtlasManager.Instance.FnGetSprite("AreaTipsAtlas", fbData.Tips);
            this.Img_Tips.SetNativeSize();
            this.Img_Tips.SetLocalIdentity();
            this.Rt_Failure.SetActive(true);
            this.Rt_Success.SetActive(false);

            this.Rt_Star.position = this.Rt_FailStarPos.position;
            // Overrides the visibility OnInit set, so no next-level button shows after a failure.
            this.Btn_NextLevel.SetActive(false);

            this.FnRandomActiveSubObj(this.Rt_FailCharacter);

            // All three stars take the suffix-2 sprite, the one FnSetSuccess gives a star the
            // score did not reach.
            this.Img_Grade1.sprite = AtlasManager.Instance.FnGetSprite("DLMJAtlas", "js_xingxing2");
            this.Img_Grade2.sprite = this.Img_Grade1.sprite;
            this.Img_Grade3.sprite = this.Img_Grade2.sprite;

            GameLogic.Instance.Cls_AudioManager.FnPlayEffect("Audio_Fail");
        }

        /// <summary>
        /// Random.Range with ints excludes the upper bound, so index runs 0 to childCount - 1; a
        /// parent with no children gives index 0 and GetChild throws.
        /// </summary>
        private void FnRandomActiveSubObj(Transform parent)
        {
            int index = UnityEngine.Random.Range(0, parent.childCount);
            parent.GetChild(index).SetActive(true);
        }

        private IEnumerator FnDoAnimation()
        {
            // Resets scale and hides the stars so each can pop in below from a known state.
            this.Img_Grade1.transform.localScale = Vector3.one;
            this.Img_Grade2.transform.localScale = Vector3.one;
            this.Img_Grade3.transform.localScale = Vector3.one;

            this.Img_Grade1.SetActive(false);
            this.Img_Grade2.SetActive(false);
            this.Img_Grade3.SetActive(false);

            Tweener tweener;

            // The panel pops from half size to 1.1 over 0.2 s, then settles to 1 over another 0.2
            // s while the stars start.
            this.transform.localScale = Vector3.one * 0.5f;
            this.transform.DOScale(Vector3.one * 1.1f, 0.2f);
            yield return new WaitForSeconds(0.2f);
            this.transform.DOScale(Vector3.one, 0.2f);

            // Each button squeezes to 0.8, swells to 1.2, then settles at 1, 0.1 s per step
            // chained by OnComplete; the three run at once and this coroutine does not wait for
            // them.
            this.Btn_NextLevel.transform.DOScale(Vector3.one * 0.8f, 0.1f).OnComplete(() =>
            {
                this.Btn_NextLevel.transform.DOScale(Vector3.one * 1.2f, 0.1f).OnComplete(() =>
                {
                    this.Btn_NextLevel.transform.DOScale(Vector3.one, 0.1f);
                });
            });

            this.Btn_Retry.transform.DOScale(Vector3.one * 0.8f, 0.1f).OnComplete(() =>
            {
                this.Btn_Retry.transform.DOScale(Vector3.one * 1.2f, 0.1f).OnComplete(() =>
                {
                    this.Btn_Retry.transform.DOScale(Vector3.one, 0.1f);
                });
            });

            this.Btn_SelectLevel.transform.DOScale(Vector3.one * 0.8f, 0.1f).OnComplete(() =>
            {
                this.Btn_SelectLevel.transform.DOScale(Vector3.one * 1.2f, 0.1f).OnComplete(() =>
                {
                    this.Btn_SelectLevel.transform.DOScale(Vector3.one, 0.1f);
                });
            });

            // Stars appear one at a time, each doubling over 0.08 s and shrinking back over 0.08
            // s, so they start 0.16 s apart: at 0.2, 0.36 and 0.52 s after the coroutine begins.
            this.Img_Grade1.SetActive(true);
            tweener = this.Img_Grade1.transform.DOScale(Vector3.one * 2, 0.08f).OnComplete(() => tweener = null);
            yield return new WaitForSeconds(0.08f);
            tweener = this.Img_Grade1.transform.DOScale(Vector3.one, 0.08f).OnComplete(() => tweener = null);
            yield return new WaitForSeconds(0.08f);

            this.Img_Grade2.SetActive(true);
            tweener = this.Img_Grade2.transform.DOScale(Vector3.one * 2, 0.08f).OnComplete(() => tweener = null);
            yield return new WaitForSeconds(0.08f);
            tweener = this.Img_Grade2.transform.DOScale(Vector3.one, 0.08f).OnComplete(() => tweener = null);
            yield return new WaitForSeconds(0.08f);

            this.Img_Grade3.SetActive(true);
            tweener = this.Img_Grade3.transform.DOScale(Vector3.one * 2, 0.08f).OnComplete(() => tweener = null);
            yield return new WaitForSeconds(0.08f);
            tweener = this.Img_Grade3.transform.DOScale(Vector3.one, 0.08f).OnComplete(() => tweener = null);
        }


        private void FnForceAd()
        {
            if(MjLogicData.Instance.Int_AdPlatform == 0)
            {
                return;
            }
            int count = GlobalDataControl.Instance.GetValueById(1022).TryToIntOrZero();
            int recordCount = MjLogicData.Instance.FnGetRecordPlayerGameCount();
            if (count != 0 && recordCount % count == 0)
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    Log.Invoke("当前未联网，无法获取广告！");
                    return;
                }
            }
        }

        protected override void OnBeforeDestroy()
        {
            // Hands back the loader allocated in OnInit, which loaded the success effect prefab.
            this.Loader.Recycle2Cache();
        }

        protected override void OnOpen(IUIData uiData)
        {
        }

        protected override void OnShow()
        {
        }

        protected override void OnHide()
        {
        }

        protected override void OnClose()
        {
        }

        public MjGameEndUIData mData
        {
            get
            {
                // Lazily creates default data so reads never return null, even after
                // ClearUIComponents sets it to null.
                return mPrivateData ?? (mPrivateData = new MjGameEndUIData());
            }
            set
            {
                // Writes the base mUIData too, so the framework's copy and this typed copy stay
                // the same object.
                mUIData = value;
                mPrivateData = value;
            }
        }
        protected override void ClearUIComponents()
        {
            this.Rt_Success = null;
            this.Rt_SucCharacter = null;
            this.Txt_Success = null;
            this.Img_Success = null;
            this.Rt_SuccessEffect = null;
            this.Rt_Crown = null;
            this.Rt_SuccStarPos = null;
            this.Rt_Failure = null;
            this.Rt_FailCharacter = null;
            this.Img_Tips = null;
            this.Rt_FailStarPos = null;
            this.Btn_Retry = null;
            this.Btn_SelectLevel = null;
            this.Btn_NextLevel = null;
            this.Rt_Star = null;
            this.Img_Grade1 = null;
            this.Img_Grade2 = null;
            this.Img_Grade3 = null;
            // Nulls both backing fields through the setter; the next mData read then builds fresh
            // default data.
            this.mData = null;
        }
    }
}
