// Stand-in for UnityEngine.Events (UnityEvent, UnityAction) and UnityEngine.EventSystems (pointer events, handlers):
// plain working replacement, called members only. InputDriver is the host's pointer: it taps and drags objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> mCalls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { mCalls.Add(call); }
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> c in mCalls.ToArray()) c(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector2 screenPosition;
    }

    /// <summary>Always the left button.</summary>
    public class PointerEventData
    {
        public Vector2 position;
        public RaycastResult pointerCurrentRaycast, pointerPressRaycast;
        public GameObject pointerPress, pointerDrag;
        public bool eligibleForClick, dragging;
        // Screen-space overlay: no camera.
        public Camera enterEventCamera { get { return null; } }
    }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    /// <summary>
    /// The host's pointer (one touch), sending events the way the engine's input module does. The pointer presses at
    /// the named object's centre (1 world unit = 1 screen pixel) and each event goes where the engine's raycast sends
    /// it: the topmost live raycast target at that point, then up its parents to the first object with a handler.
    /// Down goes to the first down handler (else the click handler); click goes to that pressed object on release if
    /// it is also the first click handler under the pointer; a drag goes to the first drag handler, and if that
    /// differs from the pressed object, the pressed one gets up at once and no click. Each move raycasts again and
    /// sends enter to what the pointer comes over. If the target hit is not the named object, inside it or one of its
    /// parents, nothing is sent.
    /// </summary>
    public static class InputDriver
    {
        /// <summary>Enter, down, up, click. True if a click handler got the click.</summary>
        public static bool Tap(GameObject go)
        {
            PointerEventData e = Press(go);
            return e != null && Release(e);
        }

        /// <summary>Down, a frame, begin-drag, then 5 drags each moving by delta/5 with a frame after each,
        /// end-drag, up (click if still eligible). True if a drag handler took the drag.</summary>
        public static bool Drag(GameObject go, Vector2 delta)
        {
            const int steps = 5;
            PointerEventData e = Press(go);
            if (e == null) return false;
            EngineHost.Frame();
            bool drag = e.pointerDrag != null;
            if (drag)
            {
                e.dragging = true;
                Exec<IBeginDragHandler>(e.pointerDrag, h => h.OnBeginDrag(e));
                if (e.pointerPress != e.pointerDrag)
                {
                    Exec<IPointerUpHandler>(e.pointerPress, h => h.OnPointerUp(e));
                    e.eligibleForClick = false;
                    e.pointerPress = null;
                }
            }
            for (int i = 0; i < steps; i++)
            {
                e.position += delta / steps;
                GameObject was = e.pointerCurrentRaycast.gameObject;
                e.pointerCurrentRaycast = new RaycastResult { gameObject = Raycast(e.position), screenPosition = e.position };
                if (e.pointerCurrentRaycast.gameObject != was) Enter(was, e.pointerCurrentRaycast.gameObject, e);
                if (drag) Exec<IDragHandler>(e.pointerDrag, h => h.OnDrag(e));
                EngineHost.Frame();
            }
            Release(e);
            return drag;
        }

        static PointerEventData Press(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return null;
            Vector2 p = go.transform.position;
            RectTransform rt = go.transform as RectTransform;
            if (rt != null)
            {
                Vector3[] c = new Vector3[4];
                rt.GetWorldCorners(c);
                p = (c[0] + c[2]) / 2;
            }
            GameObject hit = Raycast(p);
            if (hit == null || !(Within(hit, go) || Within(go, hit))) return null;
            PointerEventData e = new PointerEventData { position = p, eligibleForClick = true };
            e.pointerCurrentRaycast = e.pointerPressRaycast = new RaycastResult { gameObject = hit, screenPosition = p };
            Enter(null, hit, e);
            e.pointerPress = Handler<IPointerDownHandler>(hit);
            if (e.pointerPress != null) Exec<IPointerDownHandler>(e.pointerPress, h => h.OnPointerDown(e));
            else e.pointerPress = Handler<IPointerClickHandler>(hit);
            e.pointerDrag = Handler<IDragHandler>(hit);
            return e;
        }

        /// <summary>
        /// The engine's graphic raycast at a point on the screen: the last object in drawing order with a live Graphic
        /// that is a raycast target, whose rect holds p, and whose live ICanvasRaycastFilters, on it and its parents, all
        /// let p through.
        /// </summary>
        static GameObject Raycast(Vector2 p)
        {
            GameObject hit = null;
            if (p.x < 0 || p.y < 0 || p.x >= Screen.width || p.y >= Screen.height) return null;
            foreach (GameObject g in EngineHost.AllObjects())
            {
                UnityEngine.UI.Graphic gr = g.activeInHierarchy ? g.GetComponent<UnityEngine.UI.Graphic>() : null;
                if (gr == null || !Live(gr) || !gr.raycastTarget || !gr.rectTransform.rect.Contains(gr.rectTransform.InverseTransformPoint(p))) continue;
                bool valid = true;
                for (Transform t = g.transform; t != null; t = t.parent)
                {
                    foreach (Component c in t.GetComponents<Component>())
                    {
                        ICanvasRaycastFilter f = c as ICanvasRaycastFilter;
                        if (f != null && Live(c) && !f.IsRaycastLocationValid(p, null)) valid = false;
                    }
                }
                if (valid) hit = g;
            }
            return hit;
        }

        /// <summary>Whether a is b or inside it.</summary>
        static bool Within(GameObject a, GameObject b)
        {
            for (Transform t = a.transform; t != null; t = t.parent) if (t == b.transform) return true;
            return false;
        }

        /// <summary>Enter to what the pointer comes over, from it up to what it was already over.</summary>
        static void Enter(GameObject from, GameObject to, PointerEventData e)
        {
            for (Transform t = to == null ? null : to.transform; t != null && (from == null || !Within(from, t.gameObject)); t = t.parent)
            {
                Exec<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(e));
            }
        }

        static bool Release(PointerEventData e)
        {
            if (e.dragging) Exec<IEndDragHandler>(e.pointerDrag, h => h.OnEndDrag(e));
            Exec<IPointerUpHandler>(e.pointerPress, h => h.OnPointerUp(e));
            bool click = e.eligibleForClick && e.pointerPress != null && e.pointerPress == Handler<IPointerClickHandler>(e.pointerCurrentRaycast.gameObject)
                && Exec<IPointerClickHandler>(e.pointerPress, h => h.OnPointerClick(e));
            e.pointerPress = e.pointerDrag = null;
            e.dragging = false;
            return click;
        }

        static bool Live(Component c) { Behaviour b = c as Behaviour; return c != null && (b == null || b.isActiveAndEnabled); }

        /// <summary>First object from go up its parents with an active, enabled T.</summary>
        static GameObject Handler<T>(GameObject go)
        {
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
            {
                foreach (Component c in t.GetComponents<Component>()) if (c is T && Live(c)) return t.gameObject;
            }
            return null;
        }

        /// <summary>Sends to every active, enabled T on go.</summary>
        static bool Exec<T>(GameObject go, Action<T> f)
        {
            bool any = false;
            if (go == null) return false;
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is T && Live(c))
                {
                    f((T)(object)c);
                    any = true;
                }
            }
            return any;
        }
    }
}
