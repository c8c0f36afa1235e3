/*
 * Loads AssetBundles together with their dependencies, either synchronously from files under
 * Util.DataPath or through a WWW coroutine that also writes each asset's text to disk. The
 * synchronous path caches the bundle manifest once and sorts dependencies into two groups. Font,
 * UI atlas and render texture bundles stay loaded in a dictionary for the whole run. Other
 * dependencies go into a temporary list that FnClearDependsAssetBundle unloads, and clearing that
 * list does not touch the kept group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Assertions;
public class LoadAssetBundleManager
{
    static LoadAssetBundleManager _self;
    public static LoadAssetBundleManager Instance
    {
        get
        {
            // Created on first access and reused afterwards.
            if (_self == null)
            {
                _self = new LoadAssetBundleManager();
            }
            return _self;
        }
    }

    public LoadAssetBundleManager()
    {
        tempDependsAb = new List<AssetBundle>();
        dependsAssetBundle_dic = new Dictionary<string, AssetBundle>();
    }
    public void FnClearDependsAssetBundle()
    {
        for (int i = 0; i < tempDependsAb.Count; i++)
        {
            // Unload(false) frees the bundle files but leaves assets already loaded from them in
            // memory.
            tempDependsAb[i].Unload(false);
        }
        tempDependsAb.Clear();

    }

    AssetBundleManifest manifest;
    List<AssetBundle> tempDependsAb;
    Dictionary<string, AssetBundle> dependsAssetBundle_dic;
    /// <summary>
    /// 读取AssetBundle
    /// </summary>
    /// <param name="bundle_name"></param>
    public AssetBundle FnLoadAssetBundleByPath(string bundle_name)
    {
        string path = Util.DataPath;//assetbundle资源路径
        // The manifest is read once and cached; if its bundle is missing, null is returned and the
        // next call tries again.
        if (manifest == null)
        {
            string man_path = path + "StreamingAssets";
            AssetBundle man_ab = FnLoadBundleByMemory(man_path);
            if (man_ab == null)
            {
                return null;
            }
            manifest = (AssetBundleManifest)man_ab.LoadAsset("AssetBundleManifest");
            // The manifest object stays usable after its bundle is unloaded with false.
            man_ab.Unload(false);//卸载
        }
        string[] dependsBundle = manifest.GetAllDependencies(bundle_name);

        for (int i = 0; i < dependsBundle.Length; i++)
        {
            string dependPath = path + dependsBundle[i];
            if (dependsBundle[i].Contains("font/") ||
                dependsBundle[i].Contains("ui_atlas/") ||
                dependsBundle[i].Contains("rendertexture/"))
            {
                // Kept bundles are keyed by full path, so each loads once; a missing file is
                // stored as null and is not tried again.
                if (!dependsAssetBundle_dic.ContainsKey(dependPath))
                {
                    AssetBundle temp_ab = FnLoadBundleByMemory(path + dependsBundle[i]);
                    dependsAssetBundle_dic.Add(dependPath, temp_ab);
                }
            }
            else
            {
                // Other dependencies are loaded again on every call; missing files are left out of
                // the list.
                AssetBundle temp_ab = FnLoadBundleByMemory(path + dependsBundle[i]);
                if (temp_ab != null)
                {
                    tempDependsAb.Add(temp_ab);
                }
            }

        }
        // Dependencies are loaded before the bundle itself. The caller owns the returned bundle,
        // which is null when its file or the manifest is missing.
        return FnLoadBundleByMemory(path + bundle_name);
    }
    public AssetBundle FnLoadBundleByWWW(string path, Hash128 hash)
    {
        using (WWW www = WWW.LoadFromCacheOrDownload(path, hash))
        {
            // Spins the calling thread until the download finishes, so the frame stalls meanwhile.
            while (!www.isDone) { }
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log("=======ww.error====== " + www.error);
                return null;
            }
            return www.assetBundle;
        }
    }
    public AssetBundle FnLoadBundleByMemory(string path)
    {
        AssetBundle ab = null;
        // Reads the whole file into memory first; a missing file logs an error and yields null.
        if (File.Exists(path))
        {
            ab = AssetBundle.LoadFromMemory(File.ReadAllBytes(path));
        }
        else
        {
            Debug.LogError("=================================资源路径不对========" + path);
        }

        return ab;
    }
    public AssetBundle FnLoadBundleByFile(string path)
    {
        // Loads directly from disk with no existence check.
        return AssetBundle.LoadFromFile(path);
    }
    /// <summary>
    /// 协程加载Bun
    /// </summary>
    /// <param name="bundle_name"></param>
    /// <returns></returns>
    public IEnumerator FnGetManifestBundle(string bundle_name)
    {

        string manifest_path = Util.DataPath + "StreamingAssets";
        // This coroutine reads the manifest itself with version 0 on each run, separate from the
        // cached field.
        WWW mwww = WWW.LoadFromCacheOrDownload(manifest_path, 0);
        yield return mwww;

        AssetBundleManifest mainfest = null;
        if (string.IsNullOrEmpty(mwww.error))
        {
            AssetBundle man_ab = mwww.assetBundle;
            mainfest = (AssetBundleManifest)man_ab.LoadAsset("AssetBundleManifest");//加载mainfest文件
            man_ab.Unload(false);//卸载
        }
        else
        {
            // On a manifest error the request is disposed and the coroutine stops without loading
            // anything.
            Debug.Log(mwww.error);
            mwww.Dispose();
            yield break;
        }
        mwww.Dispose();

        string[] dps = mainfest.GetAllDependencies(bundle_name);//获取所有依赖包
        AssetBundle[] abs = new AssetBundle[dps.Length];
        for (int i = 0; i < dps.Length; i++)
        {
            string path = Util.DataPath + dps[i];
            // Dependencies load one at a time with their manifest hashes and stay loaded until the
            // main bundle is done.
            WWW dwww = WWW.LoadFromCacheOrDownload(path, mainfest.GetAssetBundleHash(dps[i]));
            yield return dwww;
            // A failed dependency leaves null here, which the final unload loop skips.
            abs[i] = dwww.assetBundle;//加入依赖包容器数组中
            dwww.Dispose();

        }
        WWW www = WWW.LoadFromCacheOrDownload(Util.DataPath + bundle_name, mainfest.GetAssetBundleHash(bundle_name));
        yield return www;

        // An error on the main bundle is only logged; the dependencies are still unloaded below.
        if (string.IsNullOrEmpty(www.error))
        {
            AssetBundle ab = www.assetBundle;//加载的你要加载的包
            string[] names = ab.GetAllAssetNames();//获取该资源的所有元素名称
            UnityEngine.Object[] objs = ab.LoadAllAssets();//加载其中所有的内容
            // Each asset is loaded by its name and written as text to a file named after the
            // asset, and its directory is created if missing.
            for (int i = 0; i < names.Length; i++)
            {
                string name = names[i];

                string text = ab.LoadAsset(name).ToString();
                Debug.Log("name" + name);
                string dir = Path.GetDirectoryName(name);//获取文件路径
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                File.WriteAllText(name, text);//创建写入文件
            }
            ab.Unload(false);//卸载
        }
        else
        {
            Debug.Log(www.error);
        }
        www.Dispose();

        foreach (AssetBundle dependAb in abs)
        {
            if (dependAb != null)
            {
                dependAb.Unload(false);//卸载
            }
        }
    }

}
