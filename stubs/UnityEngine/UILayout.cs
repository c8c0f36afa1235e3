// Stand-in for the Unity engine's UI layout groups (HorizontalLayoutGroup, GridLayoutGroup): plain working
// replacement for the views, which lay out the copies the game makes of its templates (pages, level items, chapter
// cards, page points). Active children are placed each frame, from the group's upper left or centred.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UnityEngine.EventSystems.UIBehaviour
    {
        [SerializeField] protected TextAnchor m_ChildAlignment;
        public TextAnchor childAlignment { get { return m_ChildAlignment; } set { m_ChildAlignment = value; } }
        protected bool Centred { get { return (int)m_ChildAlignment % 3 == 1; } }

        protected List<RectTransform> Children
        {
            get { return transform.mChildren.Where(c => c.gameObject.activeSelf).OfType<RectTransform>().ToList(); }
        }

        /// <summary>Puts a child's rectangle with its upper left corner at (left, top) of the group's local space.</summary>
        protected static void Place(RectTransform child, float left, float top)
        {
            Rect r = child.rect;
            child.localPosition = new Vector3(left - r.xMin, top - r.yMax, child.localPosition.z);
        }

        protected abstract void Arrange();
        protected virtual void LateUpdate() { Arrange(); }
    }

    public class HorizontalLayoutGroup : LayoutGroup
    {
        [SerializeField] float m_Spacing;
        public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }

        protected override void Arrange()
        {
            List<RectTransform> children = Children;
            Rect area = ((RectTransform)transform).rect;
            float width = children.Sum(c => c.rect.width) + m_Spacing * (children.Count - 1);
            float x = Centred ? area.center.x - width / 2 : area.xMin;
            foreach (RectTransform c in children)
            {
                Place(c, x, area.center.y + c.rect.height / 2);
                x += c.rect.width + m_Spacing;
            }
        }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField] Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] Vector2 m_Spacing;
        [SerializeField] int m_ConstraintCount = 1;
        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = value; } }

        protected override void Arrange()
        {
            List<RectTransform> children = Children;
            Rect area = ((RectTransform)transform).rect;
            int columns = Mathf.Max(1, Mathf.Min(m_ConstraintCount, children.Count));
            float width = columns * m_CellSize.x + (columns - 1) * m_Spacing.x;
            float left = Centred ? area.center.x - width / 2 : area.xMin;
            for (int i = 0; i < children.Count; i++)
            {
                children[i].sizeDelta = m_CellSize;
                Place(children[i], left + i % columns * (m_CellSize.x + m_Spacing.x), area.yMax - i / columns * (m_CellSize.y + m_Spacing.y));
            }
        }
    }
}
