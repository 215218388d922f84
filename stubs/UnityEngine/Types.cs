// Stand-in for the Unity engine's small types and services (UnityEngine, UnityEngine.SceneManagement):
// only what the scripts and the host call, in plain form.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    // No clamping: Color(255, 255, 255, 0) keeps its numbers.
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black => new Color(0, 0, 0);
        public static Color white => new Color(1, 1, 1);
    }

    public class Texture2D : Object
    {
        public int width, height;
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { name = texture.name };
    }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; }
    }

    // The stand-in speaker: Play prints the clip's name.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        double end;

        // Playing until the clip's length has passed on the game clock, or Stop.
        public bool isPlaying => clip != null && Loop.time < end;

        public void Play()
        {
            end = Loop.time + (clip == null ? 0 : clip.length);
            Debug.Log("play " + (clip == null ? "(no clip)" : clip.name));
        }

        public void Stop() => end = 0;
    }

    public class Animation : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Canvas : Component { }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }

    public static class Application
    {
        // Set by the host, as Unity sets it for each device.
        public static string persistentDataPath { get; set; }
        public static void Quit() => Loop.quit = true;
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    // No recording device in this build.
    public static class Microphone
    {
        public static string[] devices => new string[0];
    }

    public static class Resources
    {
        public static Object Load(string path) => Loop.Prefabs.TryGetValue(path, out var prefab) ? prefab : null;
    }

    // Kept in a file under persistentDataPath, so the keys outlast a restart.
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Read() => File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        static void Change(System.Action<Dictionary<string, string>> change)
        {
            var keys = Read();
            change(keys);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(keys));
        }

        public static string GetString(string key) => Read().TryGetValue(key, out var value) ? value : string.Empty;
        public static int GetInt(string key) => int.TryParse(GetString(key), out var value) ? value : 0;
        public static void SetString(string key, string value) => Change(keys => keys[key] = value);
        public static void DeleteKey(string key) => Change(keys => keys.Remove(key));
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    // The scene swaps at the end of the frame, built from the host's stand-in of that name.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Loop.nextScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Loop.sceneName };
    }
}

namespace UnityEngine.Networking
{
    // Only a using of the scripts names this namespace.
    internal static class Unused { }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class InputField : Component
    {
        public string text = string.Empty;
    }

    public class Toggle : Component
    {
        public bool isOn;
    }
}
