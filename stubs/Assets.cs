// Plain stand-in for the Unity engine (not Unity): resources, pictures, sound, saved preferences
// and IMGUI, with only the members that the game's code calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        // Takes the width and height from a PNG header; anything else is refused.
        public bool LoadImage(byte[] data)
        {
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, name = texture.name };
    }

    public class Material : Object { }

    public class AudioClip : Object
    {
        public float length;
        // The length is read from a WAV header: the data chunk's size over the bytes a second.
        internal static AudioClip FromWav(string name, byte[] d)
        {
            if (d.Length < 12 || System.Text.Encoding.ASCII.GetString(d, 0, 4) != "RIFF") throw new InvalidDataException(name + " is not a WAV file");
            int byteRate = 0, pos = 12;
            float length = 0;
            while (pos + 8 <= d.Length)
            {
                string id = System.Text.Encoding.ASCII.GetString(d, pos, 4);
                int size = BitConverter.ToInt32(d, pos + 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(d, pos + 12);
                if (id == "data" && byteRate > 0) length = (float)size / byteRate;
                pos += 8 + size + (size & 1);
            }
            return new AudioClip { name = name, length = length };
        }
    }

    public class AudioSource : Behaviour
    {
        float startedAt;
        bool playing;
        public AudioClip clip;
        public float volume = 1;
        /// <summary>
        /// Playback counts as ended once the clip's length has passed since Play; there is no
        /// looping here.
        /// </summary>
        public bool isPlaying => playing && clip != null && Time.time - startedAt < clip.length;
        public void Play() { playing = true; startedAt = Time.time; }
        public void Stop() => playing = false;
        /// <summary>
        /// Pause is the same as Stop in this stub; in Unity, Pause keeps the playback position so
        /// that UnPause can resume it.
        /// </summary>
        public void Pause() => playing = false;
    }

    public class WWW : IDisposable
    {
        readonly string path;
        public WWW(string url) { path = url; }
        // A missing file throws here, as a failed download does.
        public AudioClip GetAudioClip(bool threeD, bool stream) =>
            AudioClip.FromWav(Path.GetFileNameWithoutExtension(path), File.ReadAllBytes(path));
        public void Dispose() { }
    }

    // Reads Unity's Resources folder, copied beside the built program.
    public static class Resources
    {
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
            return file == null ? null : FromFile(file);
        }
        public static T Load<T>(string path) where T : Object => As<T>(Load(path));
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return Load<T>(path) is T one ? new[] { one } : new T[0];
            return Directory.GetFiles(dir).Select(f => As<T>(FromFile(f))).Where(o => o != null).ToArray();
        }

        static T As<T>(Object o) where T : Object =>
            typeof(T) == typeof(Sprite) && o is Texture2D tex ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero) as T : o as T;

        static Object FromFile(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png":
                    var tex = new Texture2D(2, 2) { name = name };
                    tex.LoadImage(File.ReadAllBytes(file));
                    return tex;
                case ".wav": return AudioClip.FromWav(name, File.ReadAllBytes(file));
                case ".csv":
                case ".txt": return new TextAsset { name = name, text = File.ReadAllText(file) };
                case ".mp4": return new Video.VideoClip { name = name };
                default: return null;
            }
        }
    }

    // A dictionary of strings kept as JSON in a file of the working directory.
    internal class PrefsFile
    {
        readonly string fileName;
        string loadedFrom;
        Dictionary<string, string> values;
        internal PrefsFile(string fileName) { this.fileName = fileName; }

        internal Dictionary<string, string> Values
        {
            get
            {
                string path = Path.GetFullPath(fileName);
                if (values == null || loadedFrom != path)
                {
                    values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                    loadedFrom = path;
                }
                return values;
            }
        }
        internal void Write() => File.WriteAllText(Path.GetFullPath(fileName), JsonSerializer.Serialize(Values));
    }

    public static class PlayerPrefs
    {
        internal static readonly PrefsFile file = new PrefsFile("PlayerPrefs.json");
        public static void SetString(string key, string value) => file.Values[key] = value;
        public static string GetString(string key) => file.Values.TryGetValue(key, out var v) ? v : "";
        public static bool HasKey(string key) => file.Values.ContainsKey(key);
        public static void DeleteAll() => file.Values.Clear();
        public static void Save() => file.Write();
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class GUIStyle
    {
        public int fontSize;
    }

    public class GUISkin : Object
    {
        public GUIStyle textField = new GUIStyle(), button = new GUIStyle(), label = new GUIStyle();
    }

    // IMGUI: what is drawn is recorded for the host; a button is true in the frame that the host
    // clicks its caption, and a text field returns what the host typed.
    public static class GUI
    {
        internal static readonly List<string> drawn = new List<string>();
        internal static string clicked, typed;
        public static GUISkin skin { get; set; }
        public static void Label(Rect position, string text) => drawn.Add("label: " + text);
        public static string TextField(Rect position, string text)
        {
            if (typed != null) text = typed;
            drawn.Add("field: " + text);
            return text;
        }
        public static bool Button(Rect position, string text)
        {
            drawn.Add("button: " + text);
            return text == clicked;
        }
        /// <summary>
        /// SetNextControlName and FocusControl do nothing here; in Unity they name a control and
        /// move the keyboard focus to it.
        /// </summary>
        public static void SetNextControlName(string name) { }
        public static void FocusControl(string name) { }
    }
}
