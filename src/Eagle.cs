/*
 * Exposes one shared Eagle component through QFramework's MonoSingletonProperty; its init hook
 * does nothing.
 */
using UnityEngine;
using QFramework;

public class Eagle : MonoBehaviour, ISingleton
{
    void ISingleton.OnSingletonInit()
    {

    }

    public static Eagle Instance
    {
        get
        {
            return MonoSingletonProperty<Eagle>.Instance;
        }
    }
}
