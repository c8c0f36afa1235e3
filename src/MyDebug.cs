using System;
using UnityEngine;

/// <summary>
/// 日志入口，转给 Debug；是委托，所以 MyDebug.Log(...) 与 MyDebug.Log.Invoke(...) 都可用
/// </summary>
public static class MyDebug
{
    public static Action<object> Log = Debug.Log;

    public static Action<object> LogError = Debug.LogError;
}
