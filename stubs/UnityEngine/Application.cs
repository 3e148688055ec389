/*
 * Stand-in for Unity's application services: Application (network reachability and system
 * language that the start can set, persistentDataPath as the save-data folder, OpenURL printed and
 * kept, Quit), PlayerPrefs kept in a file of the save folder, Screen, Input (Escape and the touch
 * position the start feeds), and SceneManager, whose LoadSceneAsync hands over to the builder of
 * the named scene once allowSceneActivation is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    public enum KeyCode { None, Escape }

    public static class Application
    {
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "game-data");

        /// <summary>Every address the game opened, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Console.WriteLine("open url: " + url);
        }

        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class PlayerPrefs
    {
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, int> Read()
        {
            return File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();
        }

        public static bool HasKey(string key) { return Read().ContainsKey(key); }

        public static int GetInt(string key) { return Read().TryGetValue(key, out int v) ? v : 0; }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> _pressed = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }

        /// <summary>The start presses a key: GetKeyDown is true during the next frame.</summary>
        public static void Press(KeyCode key) { _pressed.Add(key); }

        internal static void EndFrame()
        {
            _down.Clear();
            _down.UnionWith(_pressed);
            _pressed.Clear();
        }

        internal static void Reset()
        {
            _down.Clear();
            _pressed.Clear();
            mousePosition = default(Vector3);
        }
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
        public static Scene GetActiveScene() { return new Scene { name = Engine.SceneName }; }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.BeginLoad(sceneName); }
    }
}
