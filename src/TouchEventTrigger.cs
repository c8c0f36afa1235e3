/*
 * Gives a GameObject a click callback. Get adds or reuses the component and overwrites its sound
 * flag on every call. Each pointer click first plays the click effect through the game's audio
 * manager, when the flag is on and the manager exists, then calls onClick with the object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public delegate void VoidDelegate(GameObject go);

/// <summary>
/// 挂在物体上的点击事件，点击时可播放点击音效
/// </summary>
public class TouchEventTrigger : MonoBehaviour, IPointerClickHandler
{
    private const string Str_ClickAudio = "Audio_Click";

    /// <summary>
    /// A single delegate, so assigning replaces earlier handlers while += adds to them; it is not
    /// serialized.
    /// </summary>
    [System.NonSerialized]
    public VoidDelegate onClick;

    public bool isClickAudioOn = true;

    public static TouchEventTrigger Get(GameObject go, bool isClickAudioOn = true)
    {
        TouchEventTrigger trigger = go.GetComponent<TouchEventTrigger>();
        if (trigger == null)
        {
            trigger = go.AddComponent<TouchEventTrigger>();
        }
        trigger.isClickAudioOn = isClickAudioOn;
        return trigger;
    }

    public static TouchEventTrigger Get(Component component, bool isClickAudioOn)
    {
        return Get(component.gameObject, isClickAudioOn);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (isClickAudioOn && GameLogic.Instance != null && GameLogic.Instance.Cls_AudioManager != null)
        {
            GameLogic.Instance.Cls_AudioManager.FnPlayEffect(Str_ClickAudio);
        }
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}
