// Stand-in for the Unity engine's assets and their loading (Resources, Sprite, Texture2D, TextAsset, AudioClip,
// Material, Shader) and for prefabs: plain working replacement, called members only. Assets are files under the
// game's Resources folder: a view (prefab) is a JSON file (see ViewLoader), art is a blank placeholder (PNG: its size
// is read, its pixels are white; WAV: its length is read), text is a .txt/.json/.bytes file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        [SerializeField] protected int m_Width, m_Height;
        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }
        Texture2D() { }
        /// <summary>A blank placeholder's pixels are all white.</summary>
        public Color GetPixel(int x, int y) { return Color.white; }
        public bool LoadImage(byte[] data)
        {
            // A PNG's size stands in its header (IHDR), as big-endian ints at bytes 16 and 20.
            if (data == null || data.Length < 24) return false;
            m_Width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            m_Height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        [SerializeField] Texture2D m_Texture;
        [SerializeField] Rect m_Rect;
        [SerializeField] Vector2 m_Pivot;
        public Texture2D texture { get { return m_Texture; } }
        public Rect rect { get { return m_Rect; } }
        public Vector2 pivot { get { return m_Pivot; } }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = pivot, name = texture.name };
        }
        /// <summary>A blank placeholder sprite of a size, for art that is not shipped.</summary>
        public static Sprite Blank(string name, int width, int height)
        {
            Texture2D tex = new Texture2D(Math.Max(1, width), Math.Max(1, height)) { name = name };
            Sprite s = Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }
    }

    public class TextAsset : Object
    {
        [SerializeField] byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = System.Text.Encoding.UTF8.GetBytes(text); }
        public string text { get { return System.Text.Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF'); } }
        public byte[] bytes { get { return m_Bytes; } }
        public override string ToString() { return text; }
    }

    public class AudioClip : Object
    {
        [SerializeField] int m_Samples, m_Channels, m_Frequency;
        public float length { get { return m_Frequency == 0 ? 0 : (float)m_Samples / m_Frequency; } }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_Samples = lengthSamples, m_Channels = channels, m_Frequency = frequency };
        }
        internal static AudioClip FromWav(string name, byte[] data)
        {
            // RIFF header: channels at 22, sample rate at 24, bits per sample at 34, data size at 40.
            int channels = BitConverter.ToInt16(data, 22), rate = BitConverter.ToInt32(data, 24), bits = BitConverter.ToInt16(data, 34);
            int size = BitConverter.ToInt32(data, 40);
            return Create(name, size / Math.Max(1, channels * bits / 8), channels, rate, false);
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        [SerializeField] Shader m_Shader;
        Dictionary<string, float> mFloats = new Dictionary<string, float>();
        public Color color = Color.white;
        public Material(Shader shader)
        {
            m_Shader = shader;
            name = shader == null ? "" : shader.name;
        }
        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            name = source.name;
            color = source.color;
            mFloats = new Dictionary<string, float>(source.mFloats);
        }
        public void SetFloat(string property, float value) { mFloats[property] = value; }
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> sCache = new Dictionary<string, Object>();
        static Dictionary<string, List<string>> sIndex;
        static string sIndexRoot;

        static string Root { get { return Path.Combine(EngineHost.Settings.GameFolder, "Resources"); } }

        /// <summary>Files under Resources by relative path without extension and by bare name.</summary>
        static List<string> Files(string path)
        {
            if (sIndex == null || sIndexRoot != Root)
            {
                sIndexRoot = Root;
                sIndex = new Dictionary<string, List<string>>();
                if (Directory.Exists(Root))
                {
                    foreach (string f in Directory.GetFiles(Root, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                    {
                        string rel = Path.GetRelativePath(Root, f).Replace('\\', '/');
                        string noExt = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                        foreach (string key in new[] { noExt, Path.GetFileName(noExt) }.Distinct())
                        {
                            if (!sIndex.ContainsKey(key)) sIndex[key] = new List<string>();
                            sIndex[key].Add(f);
                        }
                    }
                }
            }
            if (path.StartsWith("Resources/")) path = path.Substring("Resources/".Length);
            List<string> list;
            return sIndex.TryGetValue(path, out list) ? list : new List<string>();
        }

        static readonly Dictionary<string, Type> sKinds = new Dictionary<string, Type>
        {
            { ".json", typeof(GameObject) }, { ".png", typeof(Texture2D) }, { ".wav", typeof(AudioClip) },
            { ".txt", typeof(TextAsset) }, { ".bytes", typeof(TextAsset) },
        };

        static Object LoadFile(string file, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (type == typeof(TextAsset)) return new TextAsset(File.ReadAllText(file)) { name = name };
            if (ext == ".json" && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
            {
                GameObject go = ViewLoader.Load(file);
                return type == typeof(GameObject) ? (Object)go : go.GetComponent(type);
            }
            if (ext == ".png" && (type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Sprite)))
            {
                Texture2D tex = new Texture2D(1, 1) { name = name };
                tex.LoadImage(File.ReadAllBytes(file));
                return type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : (Object)tex;
            }
            if (ext == ".wav" && type == typeof(AudioClip)) return AudioClip.FromWav(name, File.ReadAllBytes(file));
            return null;
        }

        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object cached;
            if (sCache.TryGetValue(key, out cached) && cached != null) return cached;
            foreach (string file in Files(path))
            {
                Type kind;
                sKinds.TryGetValue(Path.GetExtension(file).ToLowerInvariant(), out kind);
                Object asset = LoadFile(file, type == typeof(Object) ? kind ?? typeof(TextAsset) : type);
                if (asset != null)
                {
                    sCache[key] = asset;
                    return asset;
                }
            }
            return null;
        }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(true); }
        public static void UnloadAsset(Object asset)
        {
            foreach (string k in sCache.Where(p => p.Value == asset).Select(p => p.Key).ToArray()) sCache.Remove(k);
        }
    }

    /// <summary>
    /// Builds a prefab from its JSON view: {"n": name, "a": active (default true), "r": [x, y, w, h] anchored position
    /// and size, "p": [px, py] pivot, "am": [minX, minY, maxX, maxY] anchors, "s": [sx, sy] scale,
    /// "c": {"ComponentType": {"member": value}}, "ch": [children]}. A member value is converted to the member's type:
    /// numbers, strings, bools, enums by name, colors [r, g, b, a], vectors, a Sprite/AudioClip/Texture by asset name
    /// (a sprite that is not shipped becomes a blank placeholder of the object's size), a Material by shader name,
    /// an object of the view by its path from the view's root ("" the root), "res:Name" a loaded asset.
    /// </summary>
    public static class ViewLoader
    {
        static Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

        public static GameObject Load(string file)
        {
            JObject json = JObject.Parse(File.ReadAllText(file));
            List<Action> links = new List<Action>();
            GameObject root = Build(json, null, null, links);
            foreach (Action link in links) link();
            return root;
        }

        static Type FindType(string name)
        {
            Type t;
            if (!sTypes.TryGetValue(name, out t))
            {
                t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
                {
                    try { return a.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); }
                }).FirstOrDefault(x => (x.FullName == name || x.Name == name) && typeof(Component).IsAssignableFrom(x));
                sTypes[name] = t;
            }
            if (t == null) throw new Exception("View component type not found: " + name);
            return t;
        }

        static float[] F(JToken t) { return t.Select(x => (float)x).ToArray(); }

        static GameObject Build(JObject json, Transform parent, GameObject root, List<Action> links)
        {
            GameObject go = new GameObject((string)json["n"] ?? "GameObject", true);
            RectTransform rt = go.transform.ToRect();
            if (parent != null)
            {
                rt.mParent = parent;
                parent.mChildren.Add(rt);
            }
            root = root ?? go;
            go.mActiveSelf = json["a"] == null || (bool)json["a"];
            if (json["am"] != null)
            {
                float[] a = F(json["am"]);
                rt.anchorMin = new Vector2(a[0], a[1]);
                rt.anchorMax = new Vector2(a[2], a[3]);
            }
            if (json["p"] != null) rt.pivot = new Vector2(F(json["p"])[0], F(json["p"])[1]);
            if (json["r"] != null)
            {
                float[] r = F(json["r"]);
                rt.anchoredPosition = new Vector2(r[0], r[1]);
                rt.sizeDelta = new Vector2(r[2], r[3]);
            }
            if (json["s"] != null) rt.localScale = new Vector3(F(json["s"])[0], F(json["s"])[1], 1);
            JObject comps = json["c"] as JObject;
            if (comps != null)
            {
                foreach (JProperty p in comps.Properties())
                {
                    Component c = go.AddComponent(FindType(p.Name));
                    GameObject rootCopy = root;
                    links.Add(() => Fill(c, (JObject)p.Value, rootCopy, go));
                }
            }
            if (json["ch"] != null)
            {
                foreach (JObject child in json["ch"]) Build(child, rt, root, links);
            }
            return go;
        }

        static void Fill(object target, JObject values, GameObject root, GameObject self)
        {
            foreach (JProperty p in values.Properties())
            {
                Type t = target.GetType();
                PropertyInfo prop = null;
                FieldInfo field = null;
                for (; t != null && prop == null && field == null; t = t.BaseType)
                {
                    BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    prop = t.GetProperties(flags).FirstOrDefault(x => x.Name == p.Name && x.CanWrite);
                    field = prop != null ? null : t.GetField(p.Name, flags);
                }
                if (prop == null && field == null) throw new Exception("View member not found: " + target.GetType().Name + "." + p.Name);
                Type type = prop != null ? prop.PropertyType : field.FieldType;
                object v = Convert(p.Value, type, root, self);
                if (prop != null) prop.SetValue(target, v);
                else field.SetValue(target, v);
            }
        }

        static object Convert(JToken v, Type type, GameObject root, GameObject self)
        {
            if (v.Type == JTokenType.Null) return null;
            if (type.IsEnum) return Enum.Parse(type, (string)v);
            if (type == typeof(Color))
            {
                float[] c = F(v);
                return new Color(c[0], c[1], c[2], c.Length > 3 ? c[3] : 1);
            }
            if (type == typeof(Vector2)) return new Vector2(F(v)[0], F(v)[1]);
            if (type == typeof(Vector3)) return new Vector3(F(v)[0], F(v)[1], F(v).Length > 2 ? F(v)[2] : 0);
            if (type == typeof(Rect)) return new Rect(F(v)[0], F(v)[1], F(v)[2], F(v)[3]);
            if (typeof(Object).IsAssignableFrom(type))
            {
                string s = (string)v;
                if (s.StartsWith("res:")) return Resources.Load(s.Substring(4), type);
                if (type == typeof(Material)) return new Material(Shader.Find(s));
                if (type == typeof(Sprite))
                {
                    Rect r = ((RectTransform)self.transform).rect;
                    return Resources.Load<Sprite>(s) ?? Sprite.Blank(s, (int)r.width, (int)r.height);
                }
                if (type == typeof(AudioClip) || typeof(Texture).IsAssignableFrom(type)) return Resources.Load(s, type);
                Transform at = s == "" ? root.transform : root.transform.Find(s);
                if (at == null) throw new Exception("View path not found: " + s + " in " + root.name);
                return type == typeof(GameObject) ? at.gameObject : (object)at.gameObject.GetComponent(type);
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type e = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
                foreach (JToken x in v) items.Add(Convert(x, e, root, self));
                if (!type.IsArray) return items;
                Array a = Array.CreateInstance(e, items.Count);
                items.CopyTo(a, 0);
                return a;
            }
            if (v is JObject && !type.IsPrimitive && type != typeof(string))
            {
                object o = Activator.CreateInstance(type);
                Fill(o, (JObject)v, root, self);
                return o;
            }
            return v.ToObject(type);
        }
    }
}
