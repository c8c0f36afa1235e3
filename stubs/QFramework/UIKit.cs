// Stand-in for QFramework's UI kit (UIManager/UIMgr, UIPanel, UIElement, QMsg and its message bus): plain working replacement, called members only.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace QFramework
{
    /// <summary>UI layers under the root canvas, bottom to top.</summary>
    public enum UILevel { Common, PopUI, Const }

    public interface IUIData { }

    public class UIPanelData : IUIData { }

    /// <summary>A message on the bus; receivers get it by EventID.</summary>
    public class QMsg
    {
        public int EventID;
        public QMsg() { }
        public QMsg(int eventId) { EventID = eventId; }
    }

    /// <summary>The message bus: receivers registered per event id get every message sent with that id.</summary>
    public static class MsgDispatcher
    {
        static readonly Dictionary<int, List<QMonoBehaviour>> sReceivers = new Dictionary<int, List<QMonoBehaviour>>();

        internal static void Register(QMonoBehaviour receiver, int eventId)
        {
            List<QMonoBehaviour> list;
            if (!sReceivers.TryGetValue(eventId, out list)) sReceivers[eventId] = list = new List<QMonoBehaviour>();
            if (!list.Contains(receiver)) list.Add(receiver);
        }

        /// <summary>Removes every registration of the receiver.</summary>
        public static void UnRegisterAll(object receiver)
        {
            foreach (List<QMonoBehaviour> list in sReceivers.Values) list.RemoveAll(r => ReferenceEquals(r, receiver));
        }

        internal static void Send(QMsg msg)
        {
            List<QMonoBehaviour> list;
            if (msg == null || !sReceivers.TryGetValue(msg.EventID, out list)) return;
            list.RemoveAll(r => r == null);
            foreach (QMonoBehaviour r in list.ToArray())
            {
                if (list.Contains(r) && r != null) r.Receive(msg);
            }
        }
    }

    /// <summary>Base of panels and elements: sends and receives bus messages.</summary>
    public abstract class QMonoBehaviour : MonoBehaviour
    {
        protected virtual void ProcessMsg(int eventId, QMsg msg) { }

        internal void Receive(QMsg msg) { ProcessMsg(msg.EventID, msg); }

        public void RegisterEvents<T>(params T[] eventIds) where T : IConvertible
        {
            foreach (T id in eventIds) MsgDispatcher.Register(this, Convert.ToInt32(id));
        }

        public void SendMsg(QMsg msg) { MsgDispatcher.Send(msg); }

        public void SendEvent<T>(T eventId) where T : IConvertible { MsgDispatcher.Send(new QMsg(Convert.ToInt32(eventId))); }

        protected virtual void OnBeforeDestroy() { }

        protected virtual void OnDestroy()
        {
            MsgDispatcher.UnRegisterAll(this);
            OnBeforeDestroy();
        }
    }

    /// <summary>A part of a panel's view.</summary>
    public abstract class UIElement : QMonoBehaviour
    {
        public virtual string ComponentName { get { return GetType().Name; } }
    }

    /// <summary>A panel: one view opened, shown, hidden and closed through UIManager.</summary>
    public abstract class UIPanel : QMonoBehaviour
    {
        protected IUIData mUIData;
        internal string PanelName;

        protected virtual void OnInit(IUIData uiData = null) { }
        protected virtual void RegisterUIEvent() { }
        protected virtual void OnOpen(IUIData uiData = null) { }
        protected virtual void OnShow() { }
        protected virtual void OnHide() { }
        protected virtual void OnClose() { }
        protected virtual void ClearUIComponents() { }

        internal void Init(IUIData data)
        {
            mUIData = data;
            OnInit(data);
            RegisterUIEvent();
        }

        internal void Open(IUIData data)
        {
            OnOpen(data);
            OnShow();
        }

        internal void Show(bool show)
        {
            gameObject.SetActive(show);
            if (show) OnShow();
            else OnHide();
        }

        internal void Close() { OnClose(); }

        public void CloseSelf() { UIManager.Instance.CloseUI(PanelName); }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            ClearUIComponents();
            UIManager.Forget(this);
        }
    }

    /// <summary>The UI root: a canvas "UIRoot" with one layer per UILevel; opens panels from the view named like them.</summary>
    public class UIManager : MonoBehaviour
    {
        static UIManager sInstance;
        readonly Dictionary<string, UIPanel> mPanels = new Dictionary<string, UIPanel>();
        Transform[] mLayers;
        Vector2 mResolution;

        public static UIManager Instance
        {
            get
            {
                if (sInstance == null)
                {
                    GameObject root = new GameObject("UIRoot", typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster));
                    DontDestroyOnLoad(root);
                    RectTransform rt = (RectTransform)root.transform;
                    Vector2 size = new Vector2(Screen.width, Screen.height);
                    rt.sizeDelta = size;
                    rt.position = size / 2;
                    sInstance = root.AddComponent<UIManager>();
                    sInstance.mResolution = size;
                    string[] names = Enum.GetNames(typeof(UILevel));
                    sInstance.mLayers = new Transform[names.Length];
                    for (int i = 0; i < names.Length; i++)
                    {
                        RectTransform layer = (RectTransform)new GameObject(names[i], typeof(RectTransform)).transform;
                        layer.SetParent(rt, false);
                        layer.sizeDelta = size;
                        layer.anchoredPosition = Vector2.zero;
                        sInstance.mLayers[i] = layer;
                    }
                }
                return sInstance;
            }
        }

        public void SetResolution(int width, int height) { mResolution = new Vector2(width, height); }

        public Vector2 GetResolution() { return mResolution; }

        public T OpenUI<T>(UILevel level = UILevel.Common, IUIData uiData = null) where T : UIPanel
        {
            return (T)Open(typeof(T).Name, typeof(T), level, uiData);
        }

        public UIPanel OpenUI(string name, UILevel level, IUIData uiData)
        {
            return Open(name, null, level, uiData);
        }

        UIPanel Open(string name, Type type, UILevel level, IUIData data)
        {
            UIPanel panel = GetUI(name);
            if (panel != null)
            {
                panel.gameObject.SetActive(true);
                panel.transform.SetAsLastSibling();
                panel.Open(data);
                return panel;
            }
            GameObject view = Resources.Load<GameObject>(name);
            if (view == null)
            {
                Debug.LogError("UIManager: no view named " + name);
                return null;
            }
            GameObject go = Instantiate(view, mLayers[(int)level], false);
            go.name = name;
            panel = (UIPanel)go.GetComponent(type ?? typeof(UIPanel));
            if (panel == null && type != null) panel = (UIPanel)go.AddComponent(type);
            if (panel == null)
            {
                Debug.LogError("UIManager: view " + name + " has no panel");
                Destroy(go);
                return null;
            }
            panel.PanelName = name;
            mPanels[name] = panel;
            panel.Init(data);
            panel.Open(data);
            return panel;
        }

        internal UIPanel GetUI(string name)
        {
            UIPanel panel;
            return mPanels.TryGetValue(name, out panel) && panel != null ? panel : null;
        }

        public void ShowUI(string name)
        {
            UIPanel panel = GetUI(name);
            if (panel != null) panel.Show(true);
        }

        public void HideUI(string name)
        {
            UIPanel panel = GetUI(name);
            if (panel != null) panel.Show(false);
        }

        public void CloseUI<T>() where T : UIPanel { CloseUI(typeof(T).Name); }

        /// <summary>OnClose now; the view is destroyed at the end of the frame (OnBeforeDestroy, ClearUIComponents).</summary>
        public void CloseUI(string name)
        {
            UIPanel panel = GetUI(name);
            if (panel == null) return;
            mPanels.Remove(name);
            MsgDispatcher.UnRegisterAll(panel);
            panel.Close();
            Destroy(panel.gameObject);
        }

        internal static void Forget(UIPanel panel)
        {
            UIPanel known;
            if (sInstance != null && panel.PanelName != null && sInstance.mPanels.TryGetValue(panel.PanelName, out known) && ReferenceEquals(known, panel))
                sInstance.mPanels.Remove(panel.PanelName);
        }

        public void SendMsg(QMsg msg) { MsgDispatcher.Send(msg); }
    }

    /// <summary>Static shortcuts to UIManager.Instance.</summary>
    public static class UIMgr
    {
        public static T OpenPanel<T>(UILevel canvasLevel = UILevel.Common, IUIData uiData = null) where T : UIPanel
        {
            return UIManager.Instance.OpenUI<T>(canvasLevel, uiData);
        }

        public static UIPanel OpenPanel(string panelName, UILevel canvasLevel, IUIData uiData = null)
        {
            return UIManager.Instance.OpenUI(panelName, canvasLevel, uiData);
        }

        public static void ShowPanel(string panelName) { UIManager.Instance.ShowUI(panelName); }

        public static void HidePanel(string panelName) { UIManager.Instance.HideUI(panelName); }

        public static void ClosePanel(string panelName) { UIManager.Instance.CloseUI(panelName); }

        public static T GetPanel<T>() where T : UIPanel { return UIManager.Instance.GetUI(typeof(T).Name) as T; }
    }
}
