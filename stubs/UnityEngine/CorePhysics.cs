// Stand-in for the Unity engine's 2D physics (Collider2D, BoxCollider2D): plain working replacement,
// called members only. Only triggers: each fixed step, two enabled box colliders on active objects whose world
// rectangles start to overlap get OnTriggerEnter2D on both sides.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual Rect WorldRect { get { return new Rect(transform.position, Vector2.zero); } }
    }

    public class BoxCollider2D : Collider2D
    {
        /// <summary>Zero means: the size of the object's RectTransform.</summary>
        [SerializeField] Vector2 m_Size;
        public Vector2 offset;
        public Vector2 size
        {
            get
            {
                RectTransform rt = transform as RectTransform;
                return m_Size == Vector2.zero && rt != null ? rt.rect.size : m_Size;
            }
            set { m_Size = value; }
        }
        internal override Rect WorldRect
        {
            get
            {
                Vector2 s = size;
                RectTransform rt = transform as RectTransform;
                Vector2 centre = offset + (rt != null && m_Size == Vector2.zero ? rt.rect.center : Vector2.zero);
                Vector3 a = transform.TransformPoint(centre - s / 2), b = transform.TransformPoint(centre + s / 2);
                return new Rect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y));
            }
        }
    }

    public static class Physics2D
    {
        static HashSet<long> sTouching = new HashSet<long>();

        internal static void Step(List<Behaviour> live)
        {
            // Only box colliders are tested and isTrigger is never read. Unity also needs a
            // Rigidbody2D and a trigger collider, and it sends OnTriggerStay2D and
            // OnTriggerExit2D, which this stub never sends.
            BoxCollider2D[] boxes = live.OfType<BoxCollider2D>().ToArray();
            Rect[] rects = boxes.Select(b => b.WorldRect).ToArray();
            HashSet<long> now = new HashSet<long>();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    if (boxes[i].gameObject == boxes[j].gameObject || !rects[i].Overlaps(rects[j])) continue;
                    int a = boxes[i].GetInstanceID(), b = boxes[j].GetInstanceID();
                    long key = ((long)Mathf.Min(a, b) << 32) | (uint)Mathf.Max(a, b);
                    now.Add(key);
                    if (sTouching.Contains(key)) continue;
                    Enter(boxes[i], boxes[j]);
                    Enter(boxes[j], boxes[i]);
                }
            }
            sTouching = now;
        }

        static void Enter(Collider2D self, Collider2D other)
        {
            if (!self.isActiveAndEnabled) return;
            foreach (MonoBehaviour c in self.gameObject.GetComponents<MonoBehaviour>())
            {
                if (c.isActiveAndEnabled && !c.mDestroyed) EngineHost.Send(c, "OnTriggerEnter2D", other);
            }
        }
    }
}
