/*
 * Attaches a click callback to a component or game object through TouchEventTrigger.Get, replacing
 * its onClick, and returns the receiver so calls can chain; the component form also passes a
 * click-audio flag.
 */
using UnityEngine;

public static class FunctionExtension
{
    /// <summary>
    /// 点击事件，所有点击事件都需要调用
    /// </summary>
    public static T AddOnClick<T>(this T selfComponent, VoidDelegate callback, bool isClickAudioOn = true) where T : Component
    {
        TouchEventTrigger.Get( selfComponent,isClickAudioOn).onClick = callback;
        return selfComponent;
    }
    public static GameObject AddClick(this GameObject selfGo, VoidDelegate callback)
    {
        TouchEventTrigger.Get(selfGo).onClick = callback;
        return selfGo;
    }

}
