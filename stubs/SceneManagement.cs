// Stand-in for the Unity engine's scene manager, UI toggle and TextMeshPro text.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // The host builds the objects of the scene that is named.
        public static Action<string> build;
        static Scene active;
        static string next;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => next = sceneName;

        internal static bool Switch()
        {
            if (next == null) return false;
            PlayerLoop.objects.Clear();
            active.name = next;
            next = null;
            build(active.name);
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Toggle : Component
    {
        /// <summary>
        /// Setting isOn fires no onValueChanged here, unlike Unity's Toggle.
        /// </summary>
        public bool isOn;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
