// Stand-in for UnityEngine.AssetBundle, AssetBundleManifest and Hash128: plain working replacement, called members only.
// A bundle here is a UTF-8 JSON file of this stand-in's own form:
// {"name": "ui/panel", "assets": [{"name": "assets/txt/a.txt", "type": "TextAsset", "text": "..."},
//   {"name": "t", "type": "Texture2D|Sprite", "width": 4, "height": 4}, {"name": "c", "type": "AudioClip", "length": 1.5},
//   {"name": "v", "type": "GameObject", "view": {...a view, as ViewLoader reads}}],
//  "manifest": {"ui/panel": {"hash": "0a1b...", "dependencies": ["font/main"]}}}
// A bundle with "manifest" holds the asset "AssetBundleManifest" (the manifest bundle a build writes beside the others).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static List<AssetBundle> sLoaded = new List<AssetBundle>();
        List<KeyValuePair<string, Object>> mAssets = new List<KeyValuePair<string, Object>>();

        /// <summary>Bundles loaded and not yet unloaded.</summary>
        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles() { return sLoaded.ToArray(); }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            AssetBundle ab = LoadFromMemory(File.ReadAllBytes(path));
            if (ab != null && ab.name == "") ab.name = Path.GetFileName(path);
            return ab;
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            JObject j;
            try
            {
                j = JObject.Parse(Encoding.UTF8.GetString(binary));
            }
            catch (Exception)
            {
                Debug.LogError("Failed to read data for the AssetBundle 'Memory'.");
                return null;
            }
            AssetBundle ab = new AssetBundle { name = (string)j["name"] ?? "" };
            foreach (JObject a in j["assets"] ?? new JArray())
            {
                string n = (string)a["name"];
                Object o = MakeAsset(a);
                o.name = Path.GetFileNameWithoutExtension(n);
                ab.mAssets.Add(new KeyValuePair<string, Object>(n, o));
            }
            if (j["manifest"] != null)
            {
                AssetBundleManifest m = new AssetBundleManifest { name = "AssetBundleManifest" };
                foreach (JProperty p in ((JObject)j["manifest"]).Properties())
                {
                    m.mHashes[p.Name] = Hash128.Parse((string)p.Value["hash"] ?? "");
                    m.mDeps[p.Name] = (p.Value["dependencies"] ?? new JArray()).Select(d => (string)d).ToArray();
                }
                ab.mAssets.Add(new KeyValuePair<string, Object>(m.name, m));
            }
            // Nothing checks for a bundle of the same name that is already loaded, so both copies
            // stay loaded and listed. Unity, unlike this stub, refuses to load the same bundle a
            // second time: it logs an error and returns null.
            sLoaded.Add(ab);
            return ab;
        }

        static Object MakeAsset(JObject a)
        {
            int w = (int?)a["width"] ?? 4, h = (int?)a["height"] ?? 4;
            switch ((string)a["type"])
            {
                case "Texture2D": return new Texture2D(w, h);
                case "Sprite": return Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));
                case "AudioClip": return AudioClip.Create((string)a["name"], (int)(((float?)a["length"] ?? 1f) * 44100), 1, 44100, false);
                case "GameObject": return View(a["view"].ToString());
                default: return new TextAsset((string)a["text"] ?? "");
            }
        }

        static GameObject View(string json)
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, json);
                return ViewLoader.Load(file);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>By the full name given in the bundle or by the asset's own name, case ignored.</summary>
        public Object LoadAsset(string name)
        {
            return mAssets.Where(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(p.Value.name, name, StringComparison.OrdinalIgnoreCase)).Select(p => p.Value).FirstOrDefault();
        }
        public Object[] LoadAllAssets() { return mAssets.Select(p => p.Value).ToArray(); }
        public string[] GetAllAssetNames() { return mAssets.Select(p => p.Key).ToArray(); }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (KeyValuePair<string, Object> p in mAssets) Destroy(p.Value);
            }
            mAssets.Clear();
            sLoaded.Remove(this);
        }
    }

    public class AssetBundleManifest : Object
    {
        internal Dictionary<string, Hash128> mHashes = new Dictionary<string, Hash128>();
        internal Dictionary<string, string[]> mDeps = new Dictionary<string, string[]>();

        /// <summary>Direct and indirect dependencies, each once.</summary>
        public string[] GetAllDependencies(string assetBundleName)
        {
            List<string> all = new List<string>();
            Stack<string> todo = new Stack<string>(new[] { assetBundleName });
            while (todo.Count > 0)
            {
                string[] deps;
                if (!mDeps.TryGetValue(todo.Pop(), out deps)) continue;
                foreach (string d in deps.Where(d => d != assetBundleName && !all.Contains(d)))
                {
                    all.Add(d);
                    todo.Push(d);
                }
            }
            return all.ToArray();
        }

        public Hash128 GetAssetBundleHash(string assetBundleName)
        {
            Hash128 h;
            mHashes.TryGetValue(assetBundleName, out h);
            return h;
        }
    }

    public struct Hash128
    {
        ulong mHi, mLo;
        public static Hash128 Parse(string hashString)
        {
            string s = hashString.PadRight(32, '0');
            return new Hash128 { mHi = Convert.ToUInt64(s.Substring(0, 16), 16), mLo = Convert.ToUInt64(s.Substring(16, 16), 16) };
        }
        public override string ToString() { return mHi.ToString("x16") + mLo.ToString("x16"); }
    }
}
