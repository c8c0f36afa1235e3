// Stand-in for UnityEngine.UI (Unity engine UI library: Graphic, Image, Text, Button, Toggle, ScrollRect, ...) and
// UnityEngine.Canvas: plain working replacement, called members only. Nothing is drawn; state is kept and measured.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }
}

namespace UnityEngine.UI
{
    public enum CanvasUpdate { PreRender = 3 }

    public abstract class Graphic : UIBehaviour
    {
        static Material sDefault;
        [SerializeField] Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        /// <summary>Unset: the shared default UI material.</summary>
        public virtual Material material
        {
            get
            {
                if (m_Material != null) return m_Material;
                if (sDefault == null) sDefault = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" };
                return sDefault;
            }
            set { m_Material = value; }
        }
        public virtual void Rebuild(CanvasUpdate update) { }
    }

    public class Image : Graphic, ICanvasRaycastFilter
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        /// <summary>The sprite's pixel size (100 pixels per unit on sprite and canvas alike).</summary>
        public void SetNativeSize()
        {
            RectTransform rt = rectTransform;
            if (m_Sprite == null || rt == null) return;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
        }
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) { return true; }
    }

    /// <summary>Measured, not rendered: a CJK or full-width char is fontSize wide, any other 0.6 fontSize; a line
    /// is fontSize high.</summary>
    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] int m_FontSize = 14;
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; SetLayoutDirty(); } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; SetLayoutDirty(); } }
        // Size-relevant state changed: a ContentSizeFitter on the object refits.
        void SetLayoutDirty()
        {
            ContentSizeFitter f = GetComponent<ContentSizeFitter>();
            if (f != null) f.Fit();
        }
        string[] Lines { get { return (m_Text ?? "").Split('\n'); } }
        float Width(string line)
        {
            float w = 0;
            foreach (char c in line) w += c >= '\u2E80' ? 1 : c >= ' ' ? 0.6f : 0;
            return w * m_FontSize;
        }
        public virtual float preferredWidth
        {
            get
            {
                float w = 0;
                foreach (string l in Lines) w = Mathf.Max(w, Width(l));
                return w;
            }
        }
        /// <summary>Lines wrap at the rect's width, as with the engine's horizontal wrap.</summary>
        public virtual float preferredHeight
        {
            get
            {
                float max = rectTransform == null ? 0 : rectTransform.rect.width;
                int n = 0;
                foreach (string l in Lines) n += max > 0 ? Mathf.Max(1, Mathf.CeilToInt(Width(l) / max - 1e-4f)) : 1;
                return n * m_FontSize;
            }
        }
        public virtual float flexibleHeight { get { return -1; } }
    }

    public class Button : UIBehaviour { }

    public class Toggle : UIBehaviour, IPointerClickHandler
    {
        [SerializeField] bool m_IsOn;
        public Graphic graphic;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        /// <summary>Setting a new value shows or hides the graphic and fires onValueChanged; the same value does nothing.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                PlayEffect();
                onValueChanged.Invoke(value);
            }
        }
        // The engine fades the check graphic's alpha; here it is enabled while on.
        void PlayEffect()
        {
            if (graphic != null) graphic.enabled = m_IsOn;
        }
        void OnEnable() { PlayEffect(); }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled) isOn = !isOn;
        }
    }

    public class Dropdown : UIBehaviour { }

    public class GraphicRaycaster : UIBehaviour { }

    /// <summary>Drags move the content by the pointer's movement (no viewport bounds); velocity follows the
    /// content while dragging and then decays (inertia), moving the content, as in the engine's LateUpdate.</summary>
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] RectTransform m_Content;
        [SerializeField] bool m_Horizontal = true, m_Vertical = true;
        [SerializeField] float m_DecelerationRate = 0.135f;
        Vector2 mVelocity, mCursor, mStart, mPrev;
        bool mDragging;
        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public Vector2 velocity { get { return mVelocity; } }
        public virtual void StopMovement() { mVelocity = Vector2.zero; }
        bool Takes() { return isActiveAndEnabled && m_Content != null; }
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!Takes()) return;
            mVelocity = Vector2.zero;
            mCursor = eventData.position;
            mStart = m_Content.anchoredPosition;
            mDragging = true;
        }
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (mDragging && Takes()) SetPosition(mStart + eventData.position - mCursor);
        }
        public virtual void OnEndDrag(PointerEventData eventData) { mDragging = false; }
        void SetPosition(Vector2 p)
        {
            Vector2 a = m_Content.anchoredPosition;
            if (!m_Horizontal) p.x = a.x;
            if (!m_Vertical) p.y = a.y;
            m_Content.anchoredPosition = p;
        }
        float Slow(float v, float dt)
        {
            v *= Mathf.Pow(m_DecelerationRate, dt);
            return Mathf.Abs(v) < 1 ? 0 : v;
        }
        void LateUpdate()
        {
            float dt = Time.unscaledDeltaTime;
            if (m_Content == null || dt <= 0) return;
            if (mDragging)
            {
                mVelocity += ((m_Content.anchoredPosition - mPrev) / dt - mVelocity) * Mathf.Min(1, dt * 10);
            }
            else if (mVelocity != Vector2.zero)
            {
                mVelocity = new Vector2(Slow(mVelocity.x, dt), Slow(mVelocity.y, dt));
                SetPosition(m_Content.anchoredPosition + mVelocity * dt);
            }
            mPrev = m_Content.anchoredPosition;
        }
    }

    /// <summary>Sizes its rect to the Text on the object when enabled and when the text or a fit mode changes:
    /// PreferredSize takes the preferred size, MinSize the min size (0 for a Text, as in the engine).</summary>
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        [SerializeField] FitMode m_HorizontalFit, m_VerticalFit;
        public FitMode horizontalFit { get { return m_HorizontalFit; } set { m_HorizontalFit = value; Fit(); } }
        public FitMode verticalFit { get { return m_VerticalFit; } set { m_VerticalFit = value; Fit(); } }
        void OnEnable() { Fit(); }
        internal void Fit()
        {
            RectTransform rt = transform as RectTransform;
            Text t = GetComponent<Text>();
            if (!isActiveAndEnabled || rt == null || t == null) return;
            if (m_HorizontalFit != FitMode.Unconstrained)
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, m_HorizontalFit == FitMode.PreferredSize ? t.preferredWidth : 0);
            if (m_VerticalFit != FitMode.Unconstrained)
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_VerticalFit == FitMode.PreferredSize ? t.preferredHeight : 0);
        }
    }
}
