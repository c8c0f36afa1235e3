/*
 * Returns a sprite by atlas and sprite name. The first request for an atlas loads its prefab from
 * Resources and caches its Atlas component. A missing prefab or component logs an error, returns
 * null and stays uncached, so later calls try the load again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 图集管理：按图集名从Resources加载图集物体（带 Atlas 组件），按精灵名取精灵
/// </summary>
public class AtlasManager : QFramework.Singleton<AtlasManager>
{
    private Dictionary<string, Atlas> mAtlasDic = new Dictionary<string, Atlas>();

    private AtlasManager()
    {
    }

    public Sprite FnGetSprite(string atlasName, string spriteName)
    {
        Atlas atlas;
        if (!mAtlasDic.TryGetValue(atlasName, out atlas))
        {
            GameObject go = Resources.Load<GameObject>(atlasName);
            atlas = go == null ? null : go.GetComponent<Atlas>();
            if (atlas == null)
            {
                MyDebug.LogError("图集不存在:" + atlasName);
                return null;
            }
            mAtlasDic[atlasName] = atlas;
        }
        return atlas.GetSpriteByName(spriteName);
    }
}
