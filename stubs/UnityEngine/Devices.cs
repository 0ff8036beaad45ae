// A plain stand-in for the Unity engine, not Unity itself: what a player has in place of devices
// (each prints one line), the renderer's and physics' components, and the script attributes,
// only as far as the game's scripts and the host use them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Return,
        Escape,
        F12
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>();
        private static bool sMouseButtonDown;

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && sMouseButtonDown;

        public static bool GetKeyDown(KeyCode key) => sKeysDown.Contains(key);

        // The stand-in's own: input for the coming frame, cleared after it.
        public static void PressKey(KeyCode key) => sKeysDown.Add(key);

        public static void PressMouseButton() => sMouseButtonDown = true;

        internal static void Clear()
        {
            sKeysDown.Clear();
            sMouseButtonDown = false;
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public class Camera : Component
    {
        public float aspect = 16f / 9f;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();

        // One plain mapping: a world unit is a screen unit, the camera's position at the screen's origin.
        public Vector3 WorldToScreenPoint(Vector3 position) => position - transform.position;

        public Vector3 ScreenToWorldPoint(Vector3 position) => position + transform.position;
    }

    public static class Application
    {
        public static bool isEditor { get; set; }

        public static string dataPath { get; set; } = Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory);

        // The stand-in's own: set once the game quits, for the host's loop.
        public static bool isQuitting { get; internal set; }

        public static void Quit()
        {
            Console.WriteLine("[application] the game quits");
            isQuitting = true;
        }

        public static void OpenURL(string url) => Console.WriteLine("[browser] " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class ScreenCapture
    {
        // Writes a blank placeholder file: there is no screen to capture.
        public static void CaptureScreenshot(string filename, int superSize)
        {
            File.WriteAllBytes(filename, Array.Empty<byte>());
            Console.WriteLine("[screen] blank capture " + filename);
        }
    }

    public class AudioClip : Object
    {
    }

    // The speakers: each clip played is named.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("[speakers] " + (loop ? "loop " : "play ") + clip.name);
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => Console.WriteLine("[speakers] play " + clip.name);
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Animator : Component
    {
    }

    // The stand-in's own size: a circle of this radius around the object.
    public class Collider2D : Component
    {
        public float radius = 0.5f;
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }

    public class SerializeFieldAttribute : Attribute
    {
    }

    public class HideInInspectorAttribute : Attribute
    {
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class RequireComponentAttribute : Attribute
    {
        public RequireComponentAttribute(Type type)
        {
        }
    }
}
