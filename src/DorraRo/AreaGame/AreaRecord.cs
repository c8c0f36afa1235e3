/*
 * Drives one area container in the area game: it prepares a fill image, unit labels and
 * background, then animates how much of the area a score covers. FnInitData must run before
 * FnAreaInjectDisplay, because it sets mAreaImage and LineRoot. It gives the image its own
 * material with _UpToDepth at 0 and fills the {0} placeholders in the labels. The coroutine hides
 * the labels and raises _UpToDepth toward the row height at which score / area of the image's
 * opaque pixels lies below. It then plays sounds and picks one of three endings by grade and
 * overflow. OnDestroy hands back the loader and the material copy.
 */
namespace DorraRo.AreaGame
{
    using System.Collections;
    using QFramework;
    using UnityEngine;
    using UnityEngine.UI;
    using DorraRo.Extension;

    public class AreaRecord : MonoBehaviour
    {
        // 描述
        [SerializeField] string mAreaDescribe;

        // 规格面积【平米】
        [SerializeField] float mGeometricArea;

        /// <summary>
        /// Allocated in Awake and used to load the hit and explode prefabs; it is recycled in
        /// OnDestroy.
        /// </summary>
        private ResLoader Loader;

        [HideInInspector]
        public Image mAreaImage;

        [SerializeField]
        private Color mBoomColor;

        public float GeometricArea => mGeometricArea;

        public Transform LineRoot;

        /// <summary>
        /// Overwritten for each label in FnInitData, so it holds the font size of the last label
        /// found; FnHandleText applies it to every label.
        /// </summary>
        private int OriginTextSize;

        //图片枢轴
        public Vector2 showPivot;

        private void Awake()
        {
            Loader = ResLoader.Allocate();
        }
        /// <summary>
        /// 初始化容器数据
        /// </summary>
        /// <param name="unit"></param>
        public void FnInitData(AreaGame_Unit unit)
        {
            this.SetLocalIdentity();
            mAreaImage = this.transform.Find("Img_Level").GetComponent<Image>();

            //记录下图片的枢轴造成的差异
            showPivot = mAreaImage.GetComponent<RectTransform>().pivot;
            mAreaImage.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
            // The copy means _UpToDepth changes affect only this image and not others sharing the
            // material; OnDestroy destroys it.
            mAreaImage.material = new Material(mAreaImage.material);
            mAreaImage.material.SetFloat("_UpToDepth", 0);
            LineRoot = this.transform.Find("Img_Level/ImaginaryLine");

            Sprite sprite = Singleton<AtlasManager>.Instance.FnGetSprite("DLMJAtlas", "mj_zfdi1");
            this.transform.Find("MagicMatrix/Bg").GetComponent<Image>().sprite = sprite;

            Text[] txtGroup = this.LineRoot.GetComponentsInChildren<Text>();
            if (txtGroup != null)
            {
                for (int i = 0; i < txtGroup.Length; i++)
                {
                    // Each label's own text is the format string, so a {0} in it becomes the enum
                    // name, e.g. "cm" for AreaGame_Unit.cm.
                    txtGroup[i].text = string.Format(txtGroup[i].text, unit.ToString());
                    OriginTextSize = txtGroup[i].fontSize;
                    // MinSize on both axes shrinks each label's rect to its text's minimum size.
                    var fitter = txtGroup[i].gameObject.AddComponent<ContentSizeFitter>();
                    fitter.verticalFit = ContentSizeFitter.FitMode.MinSize;
                    fitter.horizontalFit = ContentSizeFitter.FitMode.MinSize;
                }
            }

            MyDebug.Log.Invoke($"面积游戏加载....... 资源= {gameObject.name}, 面积 = {mGeometricArea},单位= {unit}");
            FnHandleText();
        }
        /// <summary>
        /// 处理字体显示
        /// </summary>
        private void FnHandleText()
        {
            // A scale of 0.4 paired with a font size of 2.5 times the original gives 0.4 × 2.5 =
            // 1, so the text keeps its visual size while rendering at a larger font. With an
            // original size of 20 it is drawn at 50 and scaled back to look like 20. Since
            // scaleValue is fixed, the first branch of the conditional is the one taken.
            float scaleValue = 0.4f;
            Text[] txtGroup = this.LineRoot.GetComponentsInChildren<Text>();
            for (int i = 0; i < txtGroup.Length; i++)
            {
                txtGroup[i].transform.localScale = new Vector3(scaleValue, scaleValue, 1);
                txtGroup[i].fontSize = scaleValue < 1 ? (int)(OriginTextSize * 2.5f) : 1;
            }
        }
        /// <summary>
        /// 游戏游戏过关后跑马灯效果面积注入
        /// </summary>
        /// <param name="score"></param>
        /// <param name="grade"></param>
        /// <returns></returns>
        public IEnumerator FnAreaInjectDisplay(float score, AreaGame_Grade grade)
        {
            float startTime = Time.time;
            float intervalTime = 1.5f;
            float endTime = Time.time + intervalTime;
            // ratio stays unclamped so the S branch can detect overflow, while uv caps the fill at
            // the whole image. Score 120 on area 100 gives ratio 1.2 and uv 1.
            float ratio = score / mGeometricArea;
            float uv = Mathf.Min(ratio, 1);

            LineRoot.SetActive(false);
            //取图片不透明像素个数作为alpha通道的依据。
            float opacityPixel = FnGetOpacityPixelCount(mAreaImage.sprite.texture);
            GameLogic.Instance.Cls_AudioManager.FnPlayEffect("Audio_Storing", false);
            // time runs from 0 to 1 over the 1.5 s window. When it passes uv, the loop breaks
            // early, so uv 0.5 ends the fill after about 0.75 s.
            while (Time.time <= endTime)
            {
                float time = (Time.time - startTime) / intervalTime;
                if (time <= uv)
                {

                    time = Mathf.Min(time, uv);
                    float dep = FnGetGreatPixelRatioOfV(time, opacityPixel, mAreaImage.sprite.texture);
                    mAreaImage.material.SetFloat("_UpToDepth", dep);
                    // Waiting Time.deltaTime seconds resumes roughly one frame later.
                    yield return new WaitForSeconds(Time.deltaTime);
                }
                else
                {
                    yield return new WaitForSeconds(Time.deltaTime);
                    break;
                }
            }
            // Sets the exact final depth, since the last frame of the loop may have stopped short
            // of uv.
            float targetDepth = FnGetGreatPixelRatioOfV(uv, opacityPixel, mAreaImage.sprite.texture);
            mAreaImage.material.SetFloat("_UpToDepth", targetDepth);
            GameLogic.Instance.Cls_AudioManager.FnStopEffect("Audio_Storing");
            //播放跑马灯结束后的音效
            yield return new WaitForSeconds(0.1f);
            //音效和播放爆炸一起
            GameLogic.Instance.Cls_AudioManager.FnPlayEffect("Audio_StoringDing", false);

            // If the grade is not S, a hit effect is spawned at this position and the background
            // swaps to the other sprite, then a sound plays. An S grade with score above the area
            // spawns a tinted explosion and fades the image. Otherwise the image flickers while
            // the caller waits one second.
            if (grade != AreaGame_Grade.S)
            {
                GameObject go = GameObject.Instantiate(Loader.LoadSync<GameObject>("AreaGamehit"), this.transform.parent);
                go.transform.position = this.transform.position;

                yield return new WaitForSeconds(1.5f);
                Sprite sprite = Singleton<AtlasManager>.Instance.FnGetSprite("DLMJAtlas", "mj_zfdi");
                this.transform.Find("MagicMatrix/Bg").GetComponent<Image>().sprite = sprite;
                yield return new WaitForSeconds(0.53f);
                GameLogic.Instance.Cls_AudioManager.FnPlayEffect("Audio_Full", false);
            }
            else if (ratio > 1.0f)
            {
                //图片爆炸爆炸完毕以后销毁
                Transform go = GameObject.Instantiate(Loader.LoadSync<GameObject>("AreaGameExplode"), this.transform).transform;
                go.SetLocalIdentity();
                var main = go.GetComponent<ParticleSystem>().main;
                main.startColor = new ParticleSystem.MinMaxGradient(mBoomColor);
                // Not awaited, so in this branch the coroutine ends while the fade is still
                // running.
                StartCoroutine(FnFadeImage());
            }
            else
            {
                // FnFlickerImage loops without end, so it keeps running as long as this component
                // stays active.
                StartCoroutine(FnFlickerImage(targetDepth));
                //等闪烁1秒后继续游戏
                yield return new WaitForSeconds(1.0f);
            }
        }
        /// <summary>
        /// 渐渐消失图片
        /// </summary>
        /// <returns></returns>
        private IEnumerator FnFadeImage()
        {
            // 20 frames × 0.05 removes 1.0 alpha, so a fully opaque image reaches 0 on the last
            // frame; Max keeps it from going negative.
            float deltaAlpha = 0.05f;
            for (int i = 0; i < 20; i++)
            {
                float alpha = Mathf.Max(0, mAreaImage.color.a - deltaAlpha);
                mAreaImage.SetAlpha(alpha);
                yield return null;
            }
        }
        /// <summary>
        /// 闪烁图片
        /// </summary>
        /// <param name="depth"></param>
        /// <returns></returns>
        private IEnumerator FnFlickerImage(float depth)
        {
            // Toggles the fill off and back on every 0.5 s, a full cycle each second.
            while (true)
            {

                yield return new WaitForSeconds(0.5f);

                mAreaImage.material.SetFloat("_UpToDepth", 0);
                yield return new WaitForSeconds(0.5f);
                mAreaImage.material.SetFloat("_UpToDepth", depth);
            }
        }
        /// <summary>
        /// 获取图片不等于0的像素数量
        /// </summary>
        /// <param name="tex"></param>
        /// <returns></returns>
        private static int FnGetOpacityPixelCount(Texture2D tex)
        {
            // Counts pixels with alpha above 0.4, the same threshold FnGetGreatPixelRatioOfV uses,
            // so both counts agree.
            int result = 0;
            for (int i = 0; i < tex.height; i++)
                for (int j = 0; j < tex.width; j++)
                    if (tex.GetPixel(j, i).a > 0.4f)
                        result += 1;
            return result;
        }
        /// <summary>
        /// 获取像素占比
        /// </summary>
        /// <param name="ratio"></param>
        /// <param name="opacityPixelCount"></param>
        /// <param name="tex"></param>
        /// <returns></returns>
        private static float FnGetGreatPixelRatioOfV(float ratio, float opacityPixelCount, Texture2D tex)
        {
            // Walks rows upward and keeps a running count of opaque pixels. It returns (i + 1) /
            // height for the first row where that count reaches ratio of the total. With 100 rows,
            // 1000 opaque pixels and ratio 0.5, it returns (i + 1) / 100 at the first row whose
            // running count reaches 500. It returns 1 if the ratio is never reached.
            float count = 0;
            for (int i = 0; i < tex.height; i++)
            {
                for (int j = 0; j < tex.width; j++)
                    if (tex.GetPixel(j, i).a > 0.4f)
                        count += 1;
                if (count / opacityPixelCount >= ratio)
                {
                    return ((i + 1) * 1.0f) / tex.height;
                }
            }
            return 1;
        }

        private void OnDestroy()
        {
            if (Loader != null)
            {
                Loader.Recycle2Cache();
            }
            // Releases the material copy made in FnInitData.
            if (mAreaImage != null)
            {
                Destroy(mAreaImage.material);
            }
        }
    }
}
