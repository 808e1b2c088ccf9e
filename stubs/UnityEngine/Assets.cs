// Stand-in for Unity's assets, sound, GUI, logging, resources and saved data: plain objects that
// keep what the game sets, resources read from files beside the build, and PlayerPrefs kept in a
// JSON file (named by the UNITY_PLAYERPREFS environment variable) so that values last between runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Material needs a shader or another material to construct, and Unity makes a Sprite
    /// through Sprite.Create; here both have a plain parameterless constructor.
    /// </summary>
    public class Material : Object { }
    public class Sprite : Object { }
    public class Texture2D : Object { }
    public class Canvas : Component { }

    public class TextAsset : Object
    {
        public string text { get; set; }
        public override string ToString() => text;
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class AudioSource : Component
    {
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only sets a flag: no clip plays, and isPlaying stays true until Stop. In Unity it turns
        /// false when a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public int fontSize { get; set; }
    }

    public static class GUI
    {
        /// <summary>Kept in Player.Labels for the host to show.</summary>
        public static void Label(Rect position, string text, GUIStyle style) => Player.Labels.Add(text);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>Ends the host's run.</summary>
        public static void Quit() => Player.HasQuit = true;
    }

    /// <summary>Prefabs are the objects that the host registers; sprites and text assets are files under Resources/ beside the build.</summary>
    public static class Resources
    {
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path, Type type)
        {
            if (Player.prefabs.TryGetValue(path, out GameObject prefab))
            {
                return type.IsInstanceOfType(prefab) ? prefab : null;
            }
            string folder = Path.Combine(root, Path.GetDirectoryName(path));
            string file = Directory.Exists(folder)
                ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault()
                : null;
            return file == null ? null : Asset(file, type);
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>The assets in the folder, in name order.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(root, path);
            return !Directory.Exists(folder) ? new T[0] : Directory.GetFiles(folder)
                .OrderBy(f => f, StringComparer.Ordinal).Select(f => Asset(f, typeof(T))).OfType<T>().ToArray();
        }

        static Object Asset(string file, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            bool picture = new[] { ".png", ".jpg" }.Contains(Path.GetExtension(file).ToLowerInvariant());
            if (type == typeof(Sprite) && picture)
            {
                return new Sprite { name = name };
            }
            return type == typeof(TextAsset) && !picture ? new TextAsset { name = name, text = File.ReadAllText(file) } : null;
        }
    }

    public static class PlayerPrefs
    {
        static string FilePath => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.json";

        static Dictionary<string, JsonElement> Read() => File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
            : new Dictionary<string, JsonElement>();

        static void Write(string key, object value)
        {
            var all = Read();
            all[key] = JsonSerializer.SerializeToElement(value);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(all));
        }

        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) =>
            Read().TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        public static void SetInt(string key, int value) => Write(key, value);
        public static string GetString(string key, string defaultValue) =>
            Read().TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        public static void SetString(string key, string value) => Write(key, value);
    }

    /// <summary>Public fields, objects made without running their constructors, as Unity does.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also writes public properties, which Unity's JsonUtility skips because
        /// it serializes fields only.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        if (info.Kind == JsonTypeInfoKind.Object)
                        {
                            info.CreateObject = () => RuntimeHelpers.GetUninitializedObject(info.Type);
                        }
                    }
                }
            }
        };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
