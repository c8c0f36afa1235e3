// Stand-in for the Unity engine's device side (AndroidJavaClass/AndroidJavaObject, Input) and for namespaces the game
// only imports (UnityEngine.SceneManagement, UnityEngine.U2D, UnityEngine.Assertions, Logger): plain replacement,
// called members only. There is no Java here: calls do nothing and reads return the default.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args) { }
        public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }

    public static class Input
    {
        public static bool multiTouchEnabled = true;
    }

    public class Logger { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object { }
}

namespace UnityEngine.Assertions
{
    public static class Assert { }
}
