/*
 * Builds asset folder paths: the downloaded bundle folder, which always ends in Android/ whatever
 * the platform, and the streaming assets folder.
 */
using UnityEngine;

public static class Util
{
    /// <summary>
    /// AssetBundle 所在目录（以/结尾）：热更后的本地目录
    /// </summary>
    public static string DataPath
    {
        get { return Application.persistentDataPath + "/AssetBundles/Android/"; }
    }

    /// <summary>
    /// 包内资源目录（以/结尾）
    /// </summary>
    public static string AppContentPath()
    {
        return Application.streamingAssetsPath + "/";
    }
}
