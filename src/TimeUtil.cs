using System;

public static class TimeUtil
{
    /// <summary>
    /// 当前Unix时间戳：bflag为true时单位秒，否则毫秒
    /// </summary>
    public static int GetTimeStamp(bool bflag)
    {
        long ms = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        return (int)(bflag ? ms / 1000 : ms);
    }
}
