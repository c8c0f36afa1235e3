/*
 * Loads assets by name through QFramework's ResLoader: each getter forwards to LoadSync, or to
 * LoadSprite for sprites, and picks the one-argument or two-argument form by whether assetName is
 * set.
 */
using System.Collections.Generic;
using UnityEngine;
using QFramework;
/// <summary>
/// All loads go through one ResLoader, allocated in the constructor and renewed by CleanRes.
/// </summary>
public class ResourcesManager : Singleton<ResourcesManager>
{
    private ResLoader Loader;
    private ResourcesManager()
    {
        Loader = ResLoader.Allocate();//资源管理类
    }

    public GameObject FnGetObjectByName(string name, string assetName = null)
    {
        // When IsNull reports assetName as unset, name alone is passed; otherwise assetName goes
        // first and name second. The other getters follow the same rule.
        if (assetName.IsNull<string>())
        {
            return Loader.LoadSync<GameObject>(name);
        }
        return Loader.LoadSync<GameObject>(assetName, name);
    }
    public Texture2D FnGetTextureByName(string name, string assetName = null)
    {
        if (assetName.IsNull<string>())
        {
            return Loader.LoadSync<Texture2D>(name);
        }
        return Loader.LoadSync<Texture2D>(assetName, name);
    }
    public Sprite FnGetSpriteByName(string name, string assetName = null)
    {
        if (assetName.IsNull<string>())
        {
            return Loader.LoadSprite(name);
        }
        return Loader.LoadSprite(assetName, name);
    }
    public AudioClip FnGetAudioByName(string name, string assetName = null)
    {
        if (assetName.IsNull<string>())
        {
            return Loader.LoadSync<AudioClip>(name);
        }
        return Loader.LoadSync<AudioClip>(assetName, name);
    }
    public TextAsset FnGetTextAsset(string name, string assetName = null)
    {
        if (assetName.IsNull<string>())
        {
            return Loader.LoadSync<TextAsset>(name);
        }
        return Loader.LoadSync<TextAsset>(assetName, name);
    }

    /// <summary>
    /// 异步加载对象
    /// </summary>
    public void FnLoadAsyncSomeObject()
    {
        // Queues five named assets: TestObj is instantiated once loaded, TestObj1 has an empty
        // callback, and the last three are added as a list.
        Loader.Add2Load("TestObj", (succeed, res) =>
        {
            if (succeed)
            {
                res.Asset.As<GameObject>().Instantiate();
            }
        }, true);
        Loader.Add2Load("TestObj1", (succeed, res) =>
        {
        }, true);
        Loader.Add2Load(new List<string>
        {
            "TestObj2","TestObj3","TestObj4"
        });
        // Starts loading everything queued and logs once the whole batch finishes.
        Loader.LoadAsync(() =>
        {
            QFramework.Log.LogInfo("资源加载成功");
        });
    }

    public void CleanRes()
    {
        if (Loader != null)
        {
            // Recycles the old loader, and the resources it holds, back to QFramework's cache.
            Loader.Recycle2Cache();
            // A new loader takes its place, so later loads still work.
            Loader = ResLoader.Allocate();
        }
    }

}
