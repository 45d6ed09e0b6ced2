// Stand-in for the Unity engine's (UnityEngine) services: time, input, settings, sound, platform,
// 2D physics triggers and drawing components. Nothing is drawn or heard: each keeps its state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode { A, S, UpArrow }

    public static class Input
    {
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    /// <summary>Kept in memory for the process.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer here, whatever the host runs on; Unity reports the platform the
        /// player actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Settable here, whereas Unity's Application.identifier is read-only.
        /// </summary>
        public static string identifier { get; set; }
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    /// <summary>Nothing is drawn: gizmos are an editor's view.</summary>
    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>A blank named placeholder.</summary>
    public class AudioClip : Object { }

    /// <summary>Keeps the clip it last played.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Becomes true for any non-null clip and never turns false again; in Unity, isPlaying goes
        /// false once the clip ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;
    }

    /// <summary>A blank named placeholder.</summary>
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Collider2D : Component { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke()
        {
            foreach (var call in calls.ToArray()) call();
        }
    }
}
