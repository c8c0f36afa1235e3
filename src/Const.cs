/*
 * A static holder for fields that any code reads and writes, plus two enums with no members.
 */
using System.Collections.Generic;

/// <summary>
/// 全局共享数据
/// </summary>
public static class Const
{
    // 热更下载进度 0..1
    public static float flt_Progress;

    // 服务器下发的应用链接，每条 "name|icon|link"
    public static List<string> list_postAppInfo = new List<string>();

    public enum ActorType
    {
    }

    public enum MapType
    {
    }
}
