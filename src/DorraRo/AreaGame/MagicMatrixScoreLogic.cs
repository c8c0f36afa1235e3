/*
 * Defines the falling star blocks of the area game and AGShelter, which hides itself on any 2D
 * trigger. FnStartInit in AGStarBase starts a star at a random point on the parent's top edge and
 * aims it at a random point on the bottom edge within a configured share of the width. It may
 * convert the shown size into another unit and write the size and unit labels. FixedUpdate moves
 * the star only while MjLogicData reports Play. Touching anything other than another star sends a
 * QAreaGameMsg carrying mOriginalScore. Subclasses mainly supply the index that picks per-type
 * config values. AGStarNewPlayerGuide instead uses inspector values, moves down without checking
 * status and filters hits by parent and collider name.
 */
namespace DorraRo.AreaGame
{
    using UnityEngine;
    using UnityEngine.UI;
    using QFramework;
    using DorraRo.Extension;


    /// <summary>
    /// 底部生成一个图片，该图片是不被剪切的
    /// </summary>
    public class AGShelter : MonoBehaviour
    {
        /// <summary>
        /// Deactivates on the first trigger of any kind, whatever collider enters.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D collision)
        {
            this.gameObject.SetActive(false);
        }
    }
    public class AGStarGreen : AGStarBase
    {
        protected override void Awake()
        {
            base.Awake();
        }

        protected override void FixedUpdate()
        {
            base.FixedUpdate();
        }

        protected override void OnTriggerEnter2D(Collider2D collision)
        {
            base.OnTriggerEnter2D(collision);
        }

        /// <summary>
        /// Index 0 selects this type's values from the split config lists read in FnGetScore and
        /// FnGetSpeed.
        /// </summary>
        public override int FnGetStarIndex()
        {
            return 0;
        }
    }

    public abstract class AGStarBase : MonoBehaviour
    {
        /// <summary>
        /// Movement speed per second along mFryDir, set at the end of FnStartInit.
        /// </summary>
        protected float float_Speed;

        /// <summary>
        /// Unit-length direction, so the distance per step depends only on float_Speed.
        /// </summary>
        protected Vector3 mFryDir;

        /// <summary>
        /// The value sent in QAreaGameMsg; FnScoreTransition may scale it by 10 or by 1/10.
        /// </summary>
        protected float mOriginalScore;

        protected RectTransform selfTrans;

        public abstract int FnGetStarIndex();

        protected virtual void Awake()
        {
            // Null if this object's transform is not a RectTransform.
            selfTrans = transform as RectTransform;
        }
        protected virtual void FixedUpdate()
        {
            // Stars hold their place in any status other than Play.
            if (MjLogicData.Instance.GameStatus == AreaGame_Status.Play)
            {
                selfTrans.position += mFryDir * Time.deltaTime * float_Speed;
            }
        }

        protected virtual void OnTriggerEnter2D(Collider2D collision)
        {
            // Hits between two stars send nothing.
            if (collision.gameObject.GetComponent<AGStarBase>() == null)
            {
                UIManager.Instance.SendMsg(new QFramework.Example.QAreaGameMsg(collision.transform, this, mOriginalScore));
            }
        }


        public virtual void FnStartInit(AreaGame_Unit unit, int difficultLevel, float generateScore)
        {
            // Moves the star to the end of its parent's children, so it draws over its siblings.
            transform.SetAsLastSibling();
            mOriginalScore = generateScore;

            float speed = FnGetSpeed();
            //分数转换
            float convertScore = FnScoreTransition(difficultLevel, ref unit, ref mOriginalScore);
            transform.Find("Txt_Size").GetComponent<Text>().text = convertScore.ToString();
            transform.Find("Txt_Unit").GetComponent<Text>().text = unit.ToString() + '²';
            //设置最初始的坐标点
            Vector3[] corners = new Vector3[4];
            (transform.parent as RectTransform).GetWorldCorners(corners);
            float x = Random.Range(corners[1].x, corners[2].x);
            Vector3 initStarPos = corners[1];
            initStarPos.x = x;
            transform.position = initStarPos;

            float endPer = FnGetEndRatio();
            // The end point lies within endPer of the width on either side of the start x, clamped
            // to the bottom edge. With a width of 1000, endPer 0.2 and x 100 over a span from 0 to
            // 1000, the window [-100, 300] becomes [0, 300].
            float endLeft = x - endPer * (corners[3].x - corners[0].x);
            float endRight = x + endPer * (corners[3].x - corners[0].x);
            float left = Mathf.Max(endLeft, corners[0].x);
            float right = Mathf.Min(endRight, corners[3].x);
            x = Random.Range(left, right);
            Vector3 endPos = new Vector3(x, corners[0].y, corners[0].z);
            //计算方向向量
            mFryDir = (endPos - initStarPos).normalized;
            //初始化数据
            float_Speed = speed;
        }

        /// <summary>
        /// Reads two values for this star's index and returns a random whole number between them,
        /// both ends included; the +1 is needed because the int overload excludes its maximum.
        /// Values 5 and 10 give 5 to 10. It returns 0 if the lookup fails.
        /// </summary>
        protected virtual float FnGetScore()
        {
            // x,y
            var arr = new System.Collections.Generic.List<float>();
            if (GlobalDataControl.Instance.GetFloatValueBySplit(1001, FnGetStarIndex(), ',', arr, 2))
            {
                return UnityEngine.Random.Range((int)arr[0], (int)arr[1] + 1);
            }
            return 0;
        }
        /// <summary>
        /// 获取速度
        /// </summary>
        /// <returns></returns>
        protected float FnGetSpeed()
        {
            var arr = new System.Collections.Generic.List<float>();
            if (GlobalDataControl.Instance.GetFloatValueBySplit(1010, FnGetStarIndex(), ',', arr, 2))
            {
                return UnityEngine.Random.Range(arr[0], arr[1]);
            }
            return 0;
        }

        /// <summary>
        /// 获取结束点
        /// </summary>
        /// <returns></returns>
        protected float FnGetEndRatio()
        {
            // The stored value is scaled by 1/10000, so 2500 means a quarter of the width.
            return GlobalDataControl.Instance.GetValueById(1009).TryToFloatOrZero() / 10000;
        }

        protected float FnGetUnitConversioProbability(int diffcult)
        {
            // Splits the entry on '|' and indexes it by difficulty, so difficulty must be a valid
            // position in that list. A value of 3000 gives a probability of 0.3.
            return GlobalDataControl.Instance.GetValueById(1002).Split('|')[diffcult].TryToIntOrZero() / 10000.0f;
        }

        /// <summary>
        /// Returns the number to display. A non-positive score returns 0 with the unit and score
        /// untouched. Otherwise, with the configured probability, it picks one of four outcomes for
        /// the current unit with equal odds. In outcomes 1 and 3 only the displayed number is
        /// rescaled. Outcomes 0 and 2 also scale oriScore by 10 or 1/10.
        /// </summary>
        protected float FnScoreTransition(int difficultLevel, ref AreaGame_Unit unit, ref float oriScore)
        {
            float convertScore = oriScore;
            if (convertScore <= 0)
            {
                return 0;
            }
            float probability = FnGetUnitConversioProbability(difficultLevel);
            if (probability > 0)
            {
                if (Random.value < probability)
                {
                    switch (unit)
                    {
                        case AreaGame_Unit.cm:
                            // Take 500 cm: outcome 0 gives 50 dm with oriScore 5000; outcome 1
                            // gives 5 dm with oriScore 500; outcome 2 gives 0.5 m with oriScore
                            // 5000; outcome 3 gives 0.05 m.
                            switch (UnityEngine.Random.Range(0, 4))
                            {
                                case 0:
                                    unit = AreaGame_Unit.dm;
                                    oriScore = oriScore * 10;
                                    convertScore /= 10;
                                    break;
                                case 1:
                                    unit = AreaGame_Unit.dm;
                                    convertScore /= 100;
                                    break;
                                case 2:
                                    unit = AreaGame_Unit.m;
                                    oriScore = oriScore * 10;
                                    convertScore /= 1000;
                                    break;
                                default:
                                    unit = AreaGame_Unit.m;
                                    convertScore /= 10000;
                                    break;
                            }
                            break;
                        case AreaGame_Unit.dm:
                            // Take 50 dm: outcome 0 gives 5 m with oriScore 500; outcome 1 gives
                            // 0.5 m; outcome 2 gives 500 cm with oriScore 5; outcome 3 gives 5000
                            // cm.
                            switch (UnityEngine.Random.Range(0, 4))
                            {
                                case 0:
                                    unit = AreaGame_Unit.m;
                                    oriScore = oriScore * 10;
                                    convertScore /= 10;
                                    break;
                                case 1:
                                    unit = AreaGame_Unit.m;
                                    convertScore /= 100;
                                    break;
                                case 2:
                                    unit = AreaGame_Unit.cm;
                                    oriScore = oriScore / 10;
                                    convertScore *= 10;
                                    break;
                                default:
                                    unit = AreaGame_Unit.cm;
                                    convertScore *= 100;
                                    break;
                            }
                            break;
                        case AreaGame_Unit.m:
                            // Take 2 m: outcome 0 gives 20 dm with oriScore 0.2; outcome 1 gives
                            // 200 dm; outcome 2 gives 2000 cm with oriScore 0.2; outcome 3 gives
                            // 20000 cm.
                            switch (UnityEngine.Random.Range(0, 4))
                            {
                                case 0:
                                    unit = AreaGame_Unit.dm;
                                    oriScore = oriScore / 10;
                                    convertScore *= 10;
                                    break;
                                case 1:
                                    unit = AreaGame_Unit.dm;
                                    convertScore *= 100;
                                    break;
                                case 2:
                                    unit = AreaGame_Unit.cm;
                                    oriScore = oriScore / 10;
                                    convertScore *= 1000;
                                    break;
                                default:
                                    unit = AreaGame_Unit.cm;
                                    convertScore *= 10000;
                                    break;
                            }
                            break;
                    }
                }
            }
            return convertScore;
        }
    }

    /// <summary>
    /// 黑色矩阵
    /// </summary>
    public class AGStarBlack : AGStarBase
    {
        protected override void Awake()
        {
            base.Awake();
        }

        protected override void FixedUpdate()
        {
            base.FixedUpdate();
        }

        /// <summary>
        /// Always reports 0, whatever the config holds for index 4.
        /// </summary>
        protected override float FnGetScore()
        {
            return 0;
        }

        protected override void OnTriggerEnter2D(Collider2D collision)
        {
            base.OnTriggerEnter2D(collision);
        }

        public override int FnGetStarIndex()
        {
            // Index 4 selects this type's speed in FnGetSpeed.
            return 4;
        }
    }

    public class AGStarBlue : AGStarBase
    {
        protected override void Awake()
        {
            base.Awake();
        }

        protected override void FixedUpdate()
        {
            base.FixedUpdate();
        }

        protected override void OnTriggerEnter2D(Collider2D collision)
        {
            base.OnTriggerEnter2D(collision);
        }
        public override int FnGetStarIndex()
        {
            return 2;
        }
    }

    public class AGStarNewPlayerGuide : AGStarBase
    {
        [SerializeField]
        private int mScore;
        [SerializeField]
        private AreaGame_Unit mUnit;
        [SerializeField]
        private int mSpeed;
        [SerializeField]
        private GameObject mColliderDestroy;
        /// <summary>
        /// A guide star with a score of 0 counts as black.
        /// </summary>
        private bool mIsBlack => mScore == 0;

        protected override void Awake()
        {
            base.Awake();
        }

        private void Start()
        {
            // Set in Start from the inspector, since FnStartInit does nothing for this type.
            mOriginalScore = mScore;
            mFryDir = Vector3.down;
        }

        protected override void FixedUpdate()
        {
            // Moves whatever the game status, at mSpeed along mFryDir.
            selfTrans.position += mSpeed * mFryDir * Time.deltaTime;
        }

        public void FnSetSpeed()
        {
            // Restores the downward direction after a sibling hit has set it to zero.
            mFryDir = Vector3.down;
        }

        protected override void OnTriggerEnter2D(Collider2D collision)
        {

            if (mIsBlack)
            {
                // A hit from another child of the same parent stops the star and hides
                // mColliderDestroy. Only colliders named RecycleStarColliderBorder or
                // Img_MagicColliderImage send the message.
                if (collision.transform.parent == transform.parent)
                {
                    mFryDir = Vector3.zero;
                    mColliderDestroy.SetActive(false);
                }
                else if (collision.gameObject.name == "RecycleStarColliderBorder" || collision.gameObject.name == "Img_MagicColliderImage")
                {
                    UIManager.Instance.SendMsg(new QFramework.Example.QAreaGameMsg(collision.transform, this, mOriginalScore));
                }
            }
            else
            {
                if (collision.transform.parent == transform.parent)
                {
                    mFryDir = Vector3.zero;
                    mColliderDestroy.SetActive(false);
                }
                else if (collision.gameObject.name == "RecycleStarColliderBorder" || collision.gameObject.name == "Img_MagicColliderImage")
                {
                    UIManager.Instance.SendMsg(new QFramework.Example.QAreaGameMsg(collision.transform, this, mOriginalScore));
                }
            }
        }

        /// <summary>
        /// Left empty, so the guide star keeps its inspector score, unit and speed and its position
        /// in the scene.
        /// </summary>
        public override void FnStartInit(AreaGame_Unit unit, int difficultLevel, float score)
        {
        }

        public override int FnGetStarIndex()
        {
            return 2;
        }
    }
}
