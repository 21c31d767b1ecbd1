// Stand-in for the Unity engine's device and settings side: time, input, application, saved
// ints, the log, the camera and the social platform. The host sets the input and the network.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, real;
        public static float timeScale = 1;
        /// <summary>The frame's 1/60 s times timeScale.</summary>
        public static float deltaTime { get; private set; }
        public static double time => now;
        public static double realtimeSinceStartup => real;

        internal static void Advance()
        {
            deltaTime = timeScale / 60f;
            now += deltaTime;
            real += 1 / 60.0;
        }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        /// <summary>Set by the host: the pointer in screen pixels, the keys and buttons down this frame, and those pressed in it.</summary>
        public static Vector3 mousePosition { get; set; }
        public static HashSet<string> down = new HashSet<string>(), pressed = new HashSet<string>();
        public static bool GetKey(KeyCode key) => down.Contains(key.ToString());
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key.ToString());
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static float GetAxis(string axisName) => 0;
    }

    public enum RuntimePlatform { Android }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>Set by the host or a test to take the device off line.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string productName => "Balloon Game";
        public static int targetFrameRate { get; set; }
        public static bool quitting { get; private set; }
        public static int loadedLevel => Engine.scene.buildIndex;

        public static void OpenURL(string url) => Debug.Log("[Application] OpenURL " + url);
        public static void Quit()
        {
            Debug.Log("[Application] Quit");
            quitting = true;
        }
        public static void LoadLevel(int index) => SceneManager.LoadScene(index);
        public static AsyncOperation LoadLevelAsync(int index) => Engine.RequestAsync(index >= 0 && index < Engine.buildList.Length ? Engine.buildList[index] : "#" + index);
    }

    /// <summary>Saved ints, in memory; a fresh start clears them, and the host keeps them in a file between starts.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        /// <summary>Every saved int, for the host to write out.</summary>
        public static IReadOnlyDictionary<string, int> All => ints;
    }

    public static class Debug
    {
        static string last;
        static int repeats;

        public static void Log(object message) => Print(message?.ToString());
        public static void LogError(object message) => Print("Error: " + message);

        /// <summary>Identical lines in a row collapse into one with a count.</summary>
        static void Print(string line)
        {
            if (line == last) { repeats++; return; }
            Flush();
            last = line;
            repeats = 1;
        }

        /// <summary>Writes the line held back for counting.</summary>
        public static void Flush()
        {
            if (last != null) Console.WriteLine(repeats > 1 ? $"{last} (x{repeats})" : last);
            last = null;
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class WWW
    {
        public static string EscapeURL(string s) => System.Web.HttpUtility.UrlEncode(s);
    }

    /// <summary>A plain orthographic camera over a 1080 x 1920 screen.</summary>
    public class Camera : Behaviour
    {
        const float width = 1080, height = 1920;
        public float aspect = width / height;
        public float orthographicSize = 32;

        public static Camera main => Engine.Active().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / height;
            return new Vector3(transform.position.x + (p.x - width / 2) * unit, transform.position.y + (p.y - height / 2) * unit, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / height;
            return new Vector3((p.x - transform.position.x) / unit + width / 2, (p.y - transform.position.y) / unit + height / 2, 0);
        }
    }

    public static class Social
    {
        /// <summary>The device's own platform until a plug-in is activated: its user is not signed in.</summary>
        public static ISocialPlatform Active { get; set; } = new Local();
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    }

    class Local : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser => this;
        public bool authenticated => false;
        public void Authenticate(Action<bool> callback) => callback(false);
        public void ReportScore(long score, string board, Action<bool> callback) => callback(false);
    }

    namespace SocialPlatforms
    {
        public interface ILocalUser
        {
            bool authenticated { get; }
            void Authenticate(Action<bool> callback);
        }

        public interface ISocialPlatform
        {
            ILocalUser localUser { get; }
            void ReportScore(long score, string board, Action<bool> callback);
        }
    }
}
