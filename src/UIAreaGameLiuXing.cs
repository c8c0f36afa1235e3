/*
 * Shooting-star effect on an Image. It stays invisible for a random interval, then appears at
 * nearly full alpha and slides along its negative right axis while fading. Once fully transparent,
 * it returns to its local origin and waits again.
 */
using UnityEngine;

/// <summary>
/// UI特效。流行倒地效果
/// </summary>
public class UIAreaGameLiuXing : MonoBehaviour
{
    #region 变量

    [SerializeField] float mMoveSpeed = 10;     //移动速度，单位：像素/秒
    [SerializeField] float mAlphaSpeed = 100;   //渐隐速度，单位：透明度/秒

    private UnityEngine.UI.Image selfImage;
    private Transform selfTrans;
    private float mIntervalTimer;           //间隔出现的时间点记录器
    private const float INTERVALTIME = 5f;  //间隔出现的周期

    #endregion

    // Use this for initialization
    void Start()
    {
        selfImage = GetComponent<UnityEngine.UI.Image>();
        selfTrans = this.transform;
        // The first wait is 0.1 to 5 seconds, so copies of the effect start at different times.
        mIntervalTimer = Random.Range(0.1f, INTERVALTIME);
        selfImage.color = new Color(1f, 1f, 1f, 0f);
    }

    // Update is called once per frame
    void Update()
    {
        // While the timer is positive the frame only counts down. At expiry the alpha is set to
        // 0.9 to 1 and the timer is pinned to 0, so the following frames animate.
        if (mIntervalTimer > 0f)
        {
            mIntervalTimer -= Time.deltaTime;
            if (mIntervalTimer <= 0f)
            {
                this.selfImage.color = new Color(this.selfImage.color.r, this.selfImage.color.g, this.selfImage.color.b, Random.Range(0.9f, 1f));
                mIntervalTimer = 0f;
            }
            return;
        }

        float alpha = this.selfImage.color.a;
        // The alpha runs from 0 to 1, so at the default rate of 100 per second an alpha of 1 is
        // gone after 0.01 seconds.
        alpha -= mAlphaSpeed * Time.deltaTime * 1;
        if (alpha <= 0)
        {
            alpha = 0;
            selfTrans.localPosition = Vector3.zero;
            // Later waits last 1 to 5 seconds.
            mIntervalTimer = UnityEngine.Random.Range(1f, INTERVALTIME);
            selfImage.color = new Color(selfImage.color.r, selfImage.color.g, selfImage.color.b, 0f);
            return;
        }

        selfImage.color = new Color(selfImage.color.r, selfImage.color.g, selfImage.color.b, alpha);
        // The movement is in world space along transform.right, while the reset above uses
        // localPosition.
        selfTrans.position -= this.selfTrans.right * mMoveSpeed * Time.deltaTime; //位置变化
    }
}
