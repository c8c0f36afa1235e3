/*
 * Makes an Image pulse in transparency. Start picks a random direction, a random uniform scale and
 * a starting alpha that is either random or fixed. Update then moves the alpha linearly between 0
 * and 1, reversing direction at each end.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ui Alpha 闪烁效果
/// </summary>
public class UIAlphaFlicker : MonoBehaviour
{
    #region 变量

    [Header("是否是随机Alpha起点")]
    [SerializeField] bool mIsRandomStartAlpha;
    [Header("随机缩放的最小缩放")]
    [SerializeField] float mMinRandonScale = 0.7f;
    [Header("非随机的Alpha起点对应的起始Alpha值")]
    [SerializeField] float mFixedStartAlpha = 1;
    [Header("渐变速度")]
    [SerializeField] float mSpeed = 0.3f;

    private Image selfImage;
    private bool isIncrease;
    private float alpha;

    #endregion

    void Start()
    {
        selfImage = GetComponent<Image>();
        isIncrease = Random.Range(0, 2) == 0 ? true : false;
        // The scale is drawn between mMinRandonScale and 1, and only x and y are scaled.
        float scale = Random.Range(mMinRandonScale, 1);
        transform.localScale = new Vector3(scale, scale, 1f);

        if (mIsRandomStartAlpha)
        {
            selfImage.color = new Color(selfImage.color.r, selfImage.color.g, selfImage.color.b, Random.Range(0f, 1f));
        }
        else
        {
            selfImage.color = new Color(selfImage.color.r, selfImage.color.g, selfImage.color.b, mFixedStartAlpha);
        }
    }

    void Update()
    {
        // The alpha is read back from the image each frame, so any outside change to the colour
        // becomes part of the cycle.
        alpha = selfImage.color.a;
        if (isIncrease)
        {
            // With mSpeed 0.3, a full sweep from 0 to 1 takes about 3.3 seconds.
            alpha += mSpeed * Time.deltaTime;
            if (alpha >= 1f)
            {
                isIncrease = false;
                alpha = 1f;
            }
            selfImage.color = new Color(selfImage.color.r, selfImage.color.g, selfImage.color.b, alpha);
        }
        else
        {
            alpha -= mSpeed * Time.deltaTime;
            if (alpha <= 0)
            {
                isIncrease = true;
                alpha = 0f;
            }
            selfImage.color = new Color(selfImage.color.r, selfImage.color.g, selfImage.color.b, alpha);
        }
    }
}
