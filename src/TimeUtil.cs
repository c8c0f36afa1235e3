/*
 * Takes the wall clock once, when the class loads, then adds Unity's realtime counter, so later
 * changes to the device clock do not shift the result.
 */
using System;
using UnityEngine;

public static class TimeUtil
{
    // 启动时的Unix时间(毫秒)：此后的时间按启动以来的真实时间(后台时间也算)推进
    static readonly long sStartMs = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - (long)(Time.realtimeSinceStartup * 1000);

    /// <summary>
    /// 当前Unix时间戳：inSeconds为true时单位秒，否则毫秒
    /// </summary>
    public static int GetTimeStamp(bool inSeconds)
    {
        long ms = sStartMs + (long)(Time.realtimeSinceStartup * 1000);
        return (int)(inSeconds ? ms / 1000 : ms);
    }
}
