/*
 * Holds spawn timing and counters for one kind of star, built from a template object whose
 * AGStarBase supplies the table index. The template is hidden and passed to a nested pool. The
 * pool clones it under the template's parent, reuses hidden clones before making new ones, and
 * tracks clones in use so that Dispose can recycle them all at once.
 */
namespace DorraRo.AreaGame
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// 一种星星的生成数据与对象池
    /// </summary>
    public class StarData
    {
        // 模板上的星星脚本
        public AGStarBase PrefabStarType;

        // 配置表各列表中的下标
        public int StarIndex;

        // 首次生成时间、生成间隔、生成时间范围
        public float FirstGenerateTime;
        public float GenerateInterval;
        public float GenerateRange;

        // 下次生成时间、本次时间窗口的结束
        public float NextGenerateTime;
        public float NextRangeMaxTime;

        // 已生成次数、已递减次数
        public int GenerateNum;
        public int ReduceNum;

        public Pool StarPool;

        public StarData(GameObject template)
        {
            PrefabStarType = template.GetComponent<AGStarBase>();
            StarIndex = PrefabStarType.FnGetStarIndex();
            // Clones copy this inactive state, and Allocate activates them, so the template itself
            // never shows as a star.
            template.SetActive(false);
            StarPool = new Pool(template);
        }

        /// <summary>
        /// 模板的拷贝放在模板的父节点下，回收后隐藏待复用
        /// </summary>
        public class Pool
        {
            GameObject mTemplate;
            List<AGStarBase> mUsed = new List<AGStarBase>();
            Stack<AGStarBase> mFree = new Stack<AGStarBase>();

            public Pool(GameObject template)
            {
                mTemplate = template;
            }

            public AGStarBase Allocate()
            {
                AGStarBase star = mFree.Count > 0 ? mFree.Pop()
                    : Object.Instantiate(mTemplate, mTemplate.transform.parent).GetComponent<AGStarBase>();
                star.gameObject.SetActive(true);
                mUsed.Add(star);
                return star;
            }

            public void Recycle(AGStarBase star)
            {
                // Only a star that this pool handed out and has not yet taken back is hidden and
                // stacked, so recycling one twice, or recycling a foreign star, does nothing.
                if (mUsed.Remove(star))
                {
                    star.gameObject.SetActive(false);
                    mFree.Push(star);
                }
            }

            /// <summary>
            /// 回收全部使用中的拷贝
            /// </summary>
            public void Dispose()
            {
                // Loops over a copy because Recycle removes entries from mUsed during the loop.
                foreach (AGStarBase star in mUsed.ToArray())
                {
                    Recycle(star);
                }
            }
        }
    }
}
