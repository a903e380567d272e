// Stand-in for the Unity engine (not Unity itself): input, time, logging, resources, the
// application and scenes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode
    {
        Space,
        E,
        F,
        W,
        LeftShift,
        Mouse0,
        Mouse1
    }

    /// <summary>
    /// Answers from what the host holds for this frame; a Down call is true only on the frame the
    /// key or button goes down.
    /// </summary>
    public static class Input
    {
        internal static float s_Horizontal;
        internal static HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> s_HeldBefore = new HashSet<KeyCode>();

        public static float GetAxis(string axisName) => axisName == "Horizontal" ? s_Horizontal : 0;

        public static bool GetKey(KeyCode key) => s_Held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => s_Held.Contains(key) && !s_HeldBefore.Contains(key);

        public static bool GetKeyDown(string name) => GetKeyDown(Enum.Parse<KeyCode>(name, true));

        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Resources
    {
        /// <summary>
        /// Loads from the Resources folder beside the program, by name without extension.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            return Directory.Exists(folder) && Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Length > 0 ? new T { name = path } : null;
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene s_Active;

        /// <summary>
        /// Loads by name or path; the scene's name is the path's last part.
        /// </summary>
        public static void LoadScene(string sceneName) => s_Active = new Scene { name = System.IO.Path.GetFileName(sceneName) };

        public static Scene GetActiveScene() => s_Active;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        [SerializeField]
        float m_FillAmount = 1;

        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp(value, 0, 1);
        }
    }

    public class Text : Graphic
    {
        public string text;
    }
}
