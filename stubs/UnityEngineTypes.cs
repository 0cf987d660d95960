// Plain stand-in for the Unity engine's values, settings and components that src/ uses: not the
// engine, and it draws, plays and loads nothing. Each keeps what is set on it so the host can read it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator *(float d, Vector2 v) => new Vector2(d * v.x, d * v.y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public static class Mathf
    {
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// Uses NextDouble, so the result can equal min but never max, unlike Unity's float Range,
        /// which can also return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static bool lockCursor;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer, tvOS }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// Only sets a flag for the host to read, where Unity would close the player.
        /// </summary>
        public static void Quit() => Engine.quitRequested = true;
    }

    /// <summary>Kept in a small file beside the program, so a second start reads what the first saved.</summary>
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, int> Load() => File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => Load().TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            var prefs = Load();
            prefs[key] = value;
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll() => File.Delete(path);
    }

    public static class Resources
    {
        /// <summary>
        /// Only prints a line and hands back an operation already marked done, where Unity unloads
        /// the assets over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            Console.WriteLine("Resources: unused assets unloaded");
            return new AsyncOperation { isDone = true };
        }
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Vector2 mainTextureOffset;

        public Material()
        {
        }

        public Material(Material source)
        {
            floats = new Dictionary<string, float>(source.floats);
            mainTextureOffset = source.mainTextureOffset;
        }

        public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
        public float GetFloat(string propertyName) => floats.TryGetValue(propertyName, out var value) ? value : 0f;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial = new Material();
        Material instance;

        /// <summary>This renderer's own copy of its shared material, made on first use.</summary>
        public Material material => instance ??= new Material(sharedMaterial);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }

    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>
        /// Triggers pile up in a public list and are never consumed, unlike Unity, where a set
        /// trigger resets once a transition uses it.
        /// </summary>
        public void SetTrigger(string triggerName) => triggers.Add(triggerName);
        public void SetBool(string boolName, bool value) => bools[boolName] = value;
        public bool GetBool(string boolName) => bools.TryGetValue(boolName, out var value) && value;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool isPlaying;

        /// <summary>
        /// isPlaying stays true once set, since nothing here plays a clip; in Unity it turns false
        /// when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    /// <summary>The Java bridge: only java.util.Locale's default language is answered, from LANG.</summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly string language;

        internal AndroidJavaObject(string language)
        {
            this.language = language;
        }

        public T Call<T>(string methodName) => methodName == "getLanguage" && language != null ? (T)(object)language : default;

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className) : base(null)
        {
            this.className = className;
        }

        public T CallStatic<T>(string methodName)
        {
            if (className != "java.util.Locale" || methodName != "getDefault")
                return default;
            var code = (Environment.GetEnvironmentVariable("LANG") ?? "").Split('_', '.')[0].ToLowerInvariant();
            return (T)(object)new AndroidJavaObject(code == "" || code == "c" || code == "posix" ? "en" : code);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800f, 600f);
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
    }
}

namespace UnityEngine.VFX
{
    public class VisualEffect : Behaviour
    {
    }
}
