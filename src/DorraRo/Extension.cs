/*
 * Extension methods shared by the project: lenient number parsing from strings, transform and
 * visibility helpers on components, a child lookup by name, a point-in-rectangle test for UI, and
 * random pick and pair iteration over collections.
 */
namespace DorraRo.Extension
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// 项目常用扩展方法
    /// </summary>
    public static class ExtensionMethods
    {
        #region string

        public static int TryToIntOrZero(this string str)
        {
            int result;
            // Uses integer style with invariant culture: "12" gives 12, while null, "", "1.5" or a
            // value outside int range gives 0, the same as a real "0".
            return int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        public static float TryToFloatOrZero(this string str)
        {
            float result;
            // Invariant culture, so "1.5" gives 1.5 under any device locale, while "1,5" fails and
            // gives 0.
            return float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        #endregion

        #region Component

        /// <summary>
        /// 设置所在物体的显隐，返回自身便于链式调用
        /// </summary>
        public static T SetActive<T>(this T self, bool active) where T : Component
        {
            self.gameObject.SetActive(active);
            return self;
        }

        /// <summary>
        /// 为空或不在层级中激活
        /// </summary>
        public static bool IsNullOrInactive(this Component self)
        {
            // Unity's overloaded null check, so a destroyed component counts as null;
            // activeInHierarchy is false if any parent is inactive.
            return self == null || !self.gameObject.activeInHierarchy;
        }

        public static void SetLocalIdentity(this Component self)
        {
            self.transform.localPosition = Vector3.zero;
            self.transform.localRotation = Quaternion.identity;
            self.transform.localScale = Vector3.one;
        }

        public static void SetLocalRotationIdentity(this Component self)
        {
            self.transform.localRotation = Quaternion.identity;
        }

        public static void SetLocalScaleXY(this Component self, float x, float y)
        {
            self.transform.localScale = new Vector3(x, y, self.transform.localScale.z);
        }

        public static void SetPosition(this Component self, Vector3 position)
        {
            self.transform.position = position;
        }

        public static void SetPositionX(this Component self, float x)
        {
            Vector3 position = self.transform.position;
            position.x = x;
            self.transform.position = position;
        }

        /// <summary>
        /// 按名字（或路径）找子物体（含未激活的）上的组件，找不到返回null
        /// </summary>
        public static T GetComponentInChildByName<T>(this Component self, string name) where T : Component
        {
            if (self == null || string.IsNullOrEmpty(name))
            {
                return null;
            }
            // Find takes a direct child name or a slash path. When that fails, the whole subtree
            // is searched, including inactive objects and this object itself, and the first exact
            // name match wins.
            Transform child = self.transform.Find(name);
            if (child == null)
            {
                foreach (Transform item in self.GetComponentsInChildren<Transform>(true))
                {
                    if (item.name == name)
                    {
                        child = item;
                        break;
                    }
                }
            }
            // A match that lacks T gives null, and further objects with the same name are not
            // tried.
            return child == null ? null : child.GetComponent<T>();
        }

        public static void DestroyGameObjSafely(this Component self)
        {
            if (self != null)
            {
                UnityEngine.Object.Destroy(self.gameObject);
            }
        }

        public static void DestroyGameObjAfterDelay(this Component self, float delay)
        {
            UnityEngine.Object.Destroy(self.gameObject, delay);
        }

        public static void SetAlpha(this Graphic self, float alpha)
        {
            Color color = self.color;
            color.a = alpha;
            self.color = color;
        }

        /// <summary>
        /// 世界坐标点是否在矩形内（屏幕空间UI下世界坐标即屏幕坐标）
        /// </summary>
        public static bool IsWorldInRectangle(this RectTransform self, Vector3 worldPoint)
        {
            Vector3[] corners = new Vector3[4];
            self.GetWorldCorners(corners);
            // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so 0 and 2 are
            // the minimum and maximum of an unrotated rectangle; edge points count as inside and z
            // is ignored.
            return worldPoint.x >= corners[0].x && worldPoint.x <= corners[2].x
                && worldPoint.y >= corners[0].y && worldPoint.y <= corners[2].y;
        }

        #endregion

        #region Collection

        /// <summary>
        /// 随机取一个元素
        /// </summary>
        public static T GetRandomData<T>(this IList<T> list)
        {
            // Int Range excludes its maximum, so indices run 0 to Count-1; an empty list throws,
            // because Range(0, 0) returns 0.
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        public static void ForEach<K, V>(this Dictionary<K, V> dic, Action<K, V> action)
        {
            foreach (KeyValuePair<K, V> pair in dic)
            {
                action(pair.Key, pair.Value);
            }
        }

        #endregion
    }
}
