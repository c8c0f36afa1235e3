// Stand-in for the Unity engine's Transform, RectTransform and RectTransformUtility: plain working replacement,
// called members only. 2D layout: one screen-space overlay, 1 world unit = 1 screen pixel; a root RectTransform is
// laid out against the screen's rectangle.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Vector3 m_LocalScale = Vector3.one;
        [SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value, true); }
        }
        public int childCount { get { return mChildren.Count; } }
        public Transform GetChild(int index) { return mChildren[index]; }
        /// <summary>
        /// Enumerates a copy of the child list, so reparenting inside a foreach does not disturb
        /// the loop; Unity's enumerator reads the live children by index.
        /// </summary>
        public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }

        public virtual Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }
        public Quaternion rotation
        {
            get { return mParent == null ? m_LocalRotation : mParent.rotation * m_LocalRotation; }
            set { m_LocalRotation = mParent == null ? value : mParent.rotation.Inverse() * value; }
        }
        public Vector3 lossyScale { get { return mParent == null ? m_LocalScale : Vector3.Scale(mParent.lossyScale, m_LocalScale); } }
        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
            set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 v = rotation.Inverse() * (p - position);
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Vector3 scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (mParent != null) mParent.mChildren.Remove(this);
            else EngineHost.sRoots.Remove(gameObject);
            mParent = p;
            if (p != null) p.mChildren.Add(this);
            else if (!gameObject.mIsAsset) EngineHost.sRoots.Add(gameObject);
            // Only scale and position are restored; the local rotation is kept as it was. With
            // worldPositionStays, Unity also keeps the world rotation.
            if (worldPositionStays)
            {
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
                position = pos;
            }
            if (wasActive || gameObject.activeInHierarchy) EngineHost.RefreshActive(gameObject);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.mChildren)
                {
                    if (c.name == part && !c.mDestroyed)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public void SetSiblingIndex(int i)
        {
            if (mParent == null) return;
            mParent.mChildren.Remove(this);
            mParent.mChildren.Insert(Math.Max(0, Math.Min(i, mParent.mChildren.Count)), this);
        }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        internal void Walk(Action<Transform> action)
        {
            action(this);
            foreach (Transform c in mChildren.ToArray())
            {
                c.Walk(action);
            }
        }

        internal RectTransform ToRect()
        {
            RectTransform rt = this as RectTransform;
            if (rt != null) return rt;
            rt = new RectTransform { mGameObject = mGameObject, mParent = mParent, m_LocalScale = m_LocalScale, m_LocalRotation = m_LocalRotation };
            rt.mChildren = mChildren;
            foreach (Transform c in mChildren) c.mParent = rt;
            if (mParent != null) mParent.mChildren[mParent.mChildren.IndexOf(this)] = rt;
            mGameObject.mComponents[0] = rt;
            rt.anchoredPosition3D = m_LocalPosition;
            return rt;
        }
    }

    public class RectTransform : Transform
    {
        [SerializeField] Vector2 m_AnchoredPosition;
        [SerializeField] float m_PosZ;
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
        [SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; } }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }

        /// <summary>The parent's rectangle in the parent's local space; the screen for a root.</summary>
        Rect ParentRect
        {
            get
            {
                RectTransform p = mParent as RectTransform;
                if (p != null) return p.rect;
                return mParent == null ? new Rect(0, 0, Screen.width, Screen.height) : new Rect(0, 0, 0, 0);
            }
        }
        public Rect rect
        {
            get
            {
                Rect pr = ParentRect;
                Vector2 size = m_SizeDelta + new Vector2((m_AnchorMax.x - m_AnchorMin.x) * pr.width, (m_AnchorMax.y - m_AnchorMin.y) * pr.height);
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }
        Vector2 AnchorReference
        {
            get
            {
                Rect pr = ParentRect;
                Rect r = rect;
                // The anchored position is the pivot's offset from the anchor point (anchors apart: their pivot-weighted point).
                float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
                float ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
                return new Vector2(pr.x + ax * pr.width, pr.y + ay * pr.height);
            }
        }
        public override Vector3 localPosition
        {
            get
            {
                Vector2 p = AnchorReference + m_AnchoredPosition;
                return new Vector3(p.x, p.y, m_PosZ);
            }
            set
            {
                m_AnchoredPosition = (Vector2)value - AnchorReference;
                m_PosZ = value.z;
            }
        }
        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(m_AnchoredPosition.x, m_AnchoredPosition.y, m_PosZ); }
            set { m_AnchoredPosition = value; m_PosZ = value.z; }
        }
        public void SetSizeWithCurrentAnchors(RectTransform.Axis axis, float size)
        {
            Rect pr = ParentRect;
            if (axis == Axis.Horizontal) m_SizeDelta.x = size - (m_AnchorMax.x - m_AnchorMin.x) * pr.width;
            else m_SizeDelta.y = size - (m_AnchorMax.y - m_AnchorMin.y) * pr.height;
        }
        public enum Axis { Horizontal, Vertical }

        /// <summary>Corners in world space: bottom-left, top-left, top-right, bottom-right.</summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>Overlay canvas, no camera: a screen point is a world point.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // The camera and the rectangle's rotation are ignored, and the method always returns
            // true. Unity casts a ray from the camera, or straight along z when cam is null, onto
            // the rectangle's plane and returns false when the ray misses that plane.
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }

        public static Bounds CalculateRelativeRectTransformBounds(Transform root, Transform child)
        {
            RectTransform[] rects = child.GetComponentsInChildren<RectTransform>(false);
            if (rects.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
            Vector3[] corners = new Vector3[4];
            Bounds b = new Bounds();
            bool first = true;
            foreach (RectTransform r in rects)
            {
                r.GetWorldCorners(corners);
                foreach (Vector3 c in corners)
                {
                    Vector3 p = root.InverseTransformPoint(c);
                    if (first)
                    {
                        b = new Bounds(p, Vector3.zero);
                        first = false;
                    }
                    b.Encapsulate(p);
                }
            }
            return b;
        }
        public static Bounds CalculateRelativeRectTransformBounds(Transform trans) { return CalculateRelativeRectTransformBounds(trans, trans); }
    }
}
