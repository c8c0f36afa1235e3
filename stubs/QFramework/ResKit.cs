// Stand-in for QFramework's resource kit (ResLoader, ResMgr, ResKit/ILKit switches): loads through the engine's Resources, called members only.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace QFramework
{
    /// <summary>A loaded (or failed) asset of an async load.</summary>
    public interface IRes
    {
        Object Asset { get; }
    }

    /// <summary>Counts the loaders holding each asset; an asset (not a prefab) no loader holds any more is unloaded.</summary>
    public static class ResMgr
    {
        static readonly Dictionary<Object, int> sRefs = new Dictionary<Object, int>();

        public static void Init() { sRefs.Clear(); }

        internal static Object Load(string name, Type type)
        {
            Object asset = Resources.Load(name, type);
            if (asset == null)
            {
                Debug.LogError("ResLoader: cannot load " + type.Name + " " + name);
                return null;
            }
            int n;
            sRefs.TryGetValue(asset, out n);
            sRefs[asset] = n + 1;
            return asset;
        }

        internal static void Release(Object asset)
        {
            int n;
            if (!sRefs.TryGetValue(asset, out n)) return;
            if (n > 1) sRefs[asset] = n - 1;
            else
            {
                sRefs.Remove(asset);
                if (!(asset is GameObject)) Resources.UnloadAsset(asset);
            }
        }
    }

    /// <summary>Loads assets by name (or "Resources/..." path) and releases them together.</summary>
    public class ResLoader
    {
        class Res : IRes
        {
            public string Name;
            public Object Asset { get; set; }
            public Action<bool, IRes> Listener;
        }

        readonly List<Object> mLoaded = new List<Object>();
        readonly List<Res> mQueue = new List<Res>();

        public static ResLoader Allocate() { return new ResLoader(); }

        Object Load(string name, Type type)
        {
            if (name.StartsWith("Resources/")) name = name.Substring("Resources/".Length);
            Object asset = ResMgr.Load(name, type);
            if (asset != null) mLoaded.Add(asset);
            return asset;
        }

        public T LoadSync<T>(string assetName) where T : Object { return (T)Load(assetName, typeof(T)); }

        /// <summary>The owner bundle does not matter here: every asset is found by its name.</summary>
        public T LoadSync<T>(string ownerBundle, string assetName) where T : Object { return LoadSync<T>(assetName); }

        public Sprite LoadSprite(string spriteName) { return LoadSync<Sprite>(spriteName); }

        public Sprite LoadSprite(string ownerBundle, string spriteName) { return LoadSync<Sprite>(spriteName); }

        /// <summary>Queues an asset for LoadAsync; the listener hears whether it loaded.</summary>
        public void Add2Load(string assetName, Action<bool, IRes> listener = null, bool lastOrder = true)
        {
            Res res = new Res { Name = assetName, Listener = listener };
            if (lastOrder) mQueue.Add(res);
            else mQueue.Insert(0, res);
        }

        public void Add2Load(List<string> assetNames)
        {
            foreach (string name in assetNames) Add2Load(name);
        }

        /// <summary>Loads the queue one asset per frame, then calls onAllLoaded.</summary>
        public void LoadAsync(Action onAllLoaded)
        {
            Res[] queue = mQueue.ToArray();
            mQueue.Clear();
            QRunner.Get().StartCoroutine(DoLoadAsync(queue, onAllLoaded));
        }

        IEnumerator DoLoadAsync(Res[] queue, Action onAllLoaded)
        {
            foreach (Res res in queue)
            {
                yield return null;
                res.Asset = Load(res.Name, typeof(Object));
                if (res.Listener != null) res.Listener(res.Asset != null, res);
            }
            if (onAllLoaded != null) onAllLoaded();
        }

        /// <summary>Releases everything this loader loaded.</summary>
        public void Recycle2Cache()
        {
            foreach (Object asset in mLoaded) ResMgr.Release(asset);
            mLoaded.Clear();
            mQueue.Clear();
        }
    }

    /// <summary>Whether resources come from the shipped StreamingAssets (true) or the downloaded copy; kept across runs (the game only sets it).</summary>
    public static class ResKit
    {
        public static bool LoadResFromStreammingAssetsPath
        {
            set { PlayerPrefs.SetInt("QFramework.ResKit.LoadResFromStreammingAssetsPath", value ? 1 : 0); PlayerPrefs.Save(); }
        }
    }

    /// <summary>Whether the hotfix code comes from the shipped StreamingAssets (true) or the downloaded copy; kept across runs.</summary>
    public static class ILKit
    {
        public static bool LoadDLLFromStreammingAssetsPath
        {
            get { return PlayerPrefs.GetInt("QFramework.ILKit.LoadDLLFromStreammingAssetsPath", 1) == 1; }
            set { PlayerPrefs.SetInt("QFramework.ILKit.LoadDLLFromStreammingAssetsPath", value ? 1 : 0); PlayerPrefs.Save(); }
        }
    }
}
