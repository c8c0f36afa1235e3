// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour, attributes):
// plain working replacement, called members only. Messages are sent by name, like the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int sNextId;
        int mId = ++sNextId;
        internal bool mDestroyed;
        [SerializeField] string m_Name = "";
        public virtual string name { get { return m_Name; } set { m_Name = value; } }
        public int GetInstanceID() { return mId; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        /// <summary>
        /// Reference comparison only: a destroyed object's Equals(null) is false here, while Unity
        /// reports a destroyed object as equal to null.
        /// </summary>
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return mId; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.mDestroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static void Destroy(Object obj, float t = 0) { EngineHost.Destroy(obj, t); }
        /// <summary>
        /// Empty body here; Unity marks the object so that it survives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) { }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            // worldPositionStays is ignored here; in Unity, false keeps the clone's local
            // position, rotation and scale under the new parent, while true keeps its world
            // placement.
            return (T)Instantiate((Object)original, parent);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T clone = Instantiate(original, parent);
            Component c = clone as Component;
            GameObject go = c != null ? c.gameObject : clone as GameObject;
            go.transform.position = position;
            go.transform.rotation = rotation;
            return clone;
        }
        public static Object Instantiate(Object original) { return Instantiate(original, null); }
        public static Object Instantiate(Object original, Transform parent)
        {
            if (original is GameObject || original is Component)
            {
                return Cloner.CloneObject(original, parent);
            }
            return Cloner.CloneAsset(original);
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineHost.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.mComponents)
                .OfType<T>().Where(c => !(c is Behaviour) || (c as Behaviour).enabled).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> mComponents = new List<Component>();
        [SerializeField] internal bool mActiveSelf = true;
        internal bool mIsAsset;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            mIsAsset = asset;
            mComponents.Add(new Transform { mGameObject = this });
            if (!asset)
            {
                EngineHost.sRoots.Add(this);
            }
        }

        public Transform transform { get { return (Transform)mComponents[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return mActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (mIsAsset || mDestroyed || !mActiveSelf) return false;
                Transform p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            mActiveSelf = value;
            EngineHost.RefreshActive(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type.IsSubclassOf(typeof(Transform)))
            {
                return transform.ToRect();
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = this;
            mComponents.Add(c);
            if (activeInHierarchy)
            {
                EngineHost.Awaken(c);
            }
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return mComponents.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.mDestroyed); }
        public T[] GetComponents<T>() { return mComponents.Where(c => !c.mDestroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            transform.Walk(t =>
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    list.AddRange(t.gameObject.GetComponents<T>());
                }
            });
            return list.ToArray();
        }

        public static GameObject Find(string path)
        {
            foreach (GameObject root in EngineHost.sRoots.ToArray())
            {
                if (!root.activeInHierarchy) continue;
                string[] parts = path.TrimStart('/').Split('/');
                if (root.name == parts[0])
                {
                    if (parts.Length == 1) return root;
                    Transform t = root.transform.Find(path.TrimStart('/').Substring(parts[0].Length + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return EngineHost.AllObjects().FirstOrDefault(g => g.name == path && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;
        internal bool mAwoken, mStarted, mEnabledCalled;
        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }
        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (mGameObject != null && mGameObject.activeInHierarchy && mAwoken)
                {
                    EngineHost.Send(this, value ? "OnEnable" : "OnDisable");
                    mEnabledCalled = value;
                }
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && mGameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine, null);
        }
        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = (IEnumerator)EngineHost.Send(this, methodName);
            return routine == null || !gameObject.activeInHierarchy ? null : Coroutines.Start(this, routine, methodName);
        }
        public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.mName == methodName); }
        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, c => c == routine); }
        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => c.mRoutine == routine); }
        public void StopAllCoroutines() { Coroutines.Stop(this, c => true); }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    /// <summary>
    /// The required type is discarded, so AddComponent here adds no dependency; Unity also adds the
    /// required component to the object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
}
