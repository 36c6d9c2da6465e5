/*
 * Stand-in for the Unity engine's runtime services (not the engine itself): time, log, screen,
 * input (set by the host before a step), application and scene loading, camera, audio, animator,
 * coroutine waits and the handheld movie player. OpenURL, Quit and the movie are logged, not run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
    }

    public static class Debug
    {
        public static readonly List<string> lines = new List<string>();
        public static void Log(object message) { lines.Add(message == null ? "Null" : message.ToString()); }
    }

    public static class Screen
    {
        public static int width = 800, height = 600;
    }

    public enum KeyCode { None, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();
        public static bool mouseHeld;
        static bool mouseBefore;
        public static Vector3 mousePosition;
        public static readonly List<Touch> touches = new List<Touch>();
        public static string inputString = "";

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !keysBefore.Contains(key); }
        /// <summary>
        /// The button number is ignored in this stub, so any held mouse state counts; Unity reports
        /// only the button asked for (0 left, 1 right, 2 middle).
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return mouseHeld && !mouseBefore; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        /// <summary>
        /// Only "Horizontal" gives a value here, and only -1, 0 or 1 straight from the arrow keys
        /// with no easing. Unity eases the value, also reads other keys and axes such as "Vertical"
        /// from its input settings, and throws on an axis name it does not know.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            return axisName != "Horizontal" ? 0 : (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
        }

        internal static void EndFrame()
        {
            keysBefore.Clear();
            keysBefore.UnionWith(keys);
            mouseBefore = mouseHeld;
            inputString = "";
        }

        internal static void Clear()
        {
            keys.Clear(); touches.Clear(); mouseHeld = false; EndFrame();
        }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, FlashPlayer }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static bool isWebPlayer { get { return false; } }
        public static string loadedLevelName = "";
        // The web page's part: takes the calls that the game makes to its page.
        public static Action<string, object[]> externalCall;
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "platformer");

        /// <summary>
        /// In Unity this path is read-only, but this stub lets a host set it, and each read creates
        /// the folder.
        /// </summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        public static void LoadLevel(string name) { Engine.LoadLevel(name); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.LoadAdditive(name); }
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void Quit() { Debug.Log("Quit"); }

        public static void ExternalCall(string functionName, params object[] args)
        {
            Debug.Log("ExternalCall " + functionName);
            if (externalCall != null) externalCall(functionName, args);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// Unity gives the first enabled camera tagged MainCamera; this stub ignores whether the
        /// Camera component is enabled.
        /// </summary>
        public static Camera main
        {
            get { return Engine.objects.Where(o => o.alive && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // Orthographic: the screen point at the camera's plane, looking along z.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Ray(new Vector3(p.x + (position.x / Screen.width * 2 - 1) * orthographicSize * aspect,
                p.y + (position.y / Screen.height * 2 - 1) * orthographicSize, p.z), new Vector3(0, 0, 1));
        }

        // A renderer coming into the main camera's view gets OnBecameVisible once.
        internal static void CheckVisible()
        {
            Camera cam = main;
            if (cam == null) return;
            Vector3 c = cam.transform.position;
            foreach (Renderer r in Engine.objects.Where(o => o.alive).SelectMany(o => o.GetComponents<Renderer>()).ToList())
            {
                Vector3 p = r.transform.position;
                bool inView = r.enabled && Mathf.Abs(p.x - c.x) <= cam.orthographicSize * cam.aspect && Mathf.Abs(p.y - c.y) <= cam.orthographicSize;
                if (inView && !r.visible) r.gameObject.SendMessage("OnBecameVisible");
                r.visible = inView;
            }
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only sets the flag here, so no sound plays and isPlaying stays true until Stop. In
        /// Unity it turns false when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

    public static class Handheld
    {
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("PlayFullScreenMovie " + path);
        }
    }
}
