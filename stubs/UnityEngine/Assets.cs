// Stand-in for the Unity engine's assets and devices: Resources (text and PNG files from the
// Resources folder beside the program), TextAsset, Texture2D with a real pixel buffer, Sprite,
// Material, Renderer, PlayerPrefs kept in one file, Input (settable by the host, idle by
// default; after each frame a touch rests and a lifted one is gone), Screen and Camera.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object { }

    public enum TextureFormat { RGBA32 = 4 }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        /// <summary>
        /// format and mipChain are ignored here; Unity creates the texture in that format, with
        /// mipmaps when mipChain is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length) throw new ArgumentException("SetPixels: array size does not match the texture");
            pixels = (Color[])colors.Clone();
        }
        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        /// <summary>
        /// Both Apply calls do nothing here, as the pixels live only in the array; Unity's Apply
        /// uploads them to the GPU.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }

        /// <summary>Reads an 8-bit, non-interlaced PNG; the bottom row comes first, as in Unity.</summary>
        internal static Texture2D FromPng(byte[] data)
        {
            int pos = 8, w = 0, h = 0, colorType = 0;
            var idat = new MemoryStream();
            byte[] palette = null;
            while (pos + 8 <= data.Length)
            {
                int len = (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
                string type = Encoding.ASCII.GetString(data, pos + 4, 4);
                int body = pos + 8;
                if (type == "IHDR")
                {
                    w = (data[body] << 24) | (data[body + 1] << 16) | (data[body + 2] << 8) | data[body + 3];
                    h = (data[body + 4] << 24) | (data[body + 5] << 16) | (data[body + 6] << 8) | data[body + 7];
                    if (data[body + 8] != 8 || data[body + 12] != 0) throw new NotSupportedException("only 8-bit, non-interlaced PNG files");
                    colorType = data[body + 9];
                }
                else if (type == "PLTE") { palette = new byte[len]; Array.Copy(data, body, palette, 0, len); }
                else if (type == "IDAT") idat.Write(data, body, len);
                else if (type == "IEND") break;
                pos = body + len + 4;
            }
            int bpp = colorType == 6 ? 4 : colorType == 2 ? 3 : colorType == 4 ? 2 : 1;
            int stride = w * bpp;
            byte[] raw;
            idat.Position = 0;
            using (var z = new ZLibStream(idat, CompressionMode.Decompress))
            using (var outp = new MemoryStream()) { z.CopyTo(outp); raw = outp.ToArray(); }
            var tex = new Texture2D(w, h);
            byte[] prev = new byte[stride], cur = new byte[stride];
            for (int y = 0; y < h; y++)
            {
                int filter = raw[y * (stride + 1)];
                Array.Copy(raw, y * (stride + 1) + 1, cur, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
                    int p = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? Paeth(a, b, c) : 0;
                    cur[i] = (byte)(cur[i] + p);
                }
                for (int x = 0; x < w; x++)
                {
                    int o = x * bpp;
                    Color col;
                    if (colorType == 6) col = new Color(cur[o] / 255f, cur[o + 1] / 255f, cur[o + 2] / 255f, cur[o + 3] / 255f);
                    else if (colorType == 2) col = new Color(cur[o] / 255f, cur[o + 1] / 255f, cur[o + 2] / 255f);
                    else if (colorType == 4) col = new Color(cur[o] / 255f, cur[o] / 255f, cur[o] / 255f, cur[o + 1] / 255f);
                    else if (colorType == 3) col = new Color(palette[cur[o] * 3] / 255f, palette[cur[o] * 3 + 1] / 255f, palette[cur[o] * 3 + 2] / 255f);
                    else col = new Color(cur[o] / 255f, cur[o] / 255f, cur[o] / 255f);
                    tex.pixels[(h - 1 - y) * w + x] = col;
                }
                byte[] t = prev; prev = cur; cur = t;
            }
            return tex;
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        /// <summary>
        /// pivot is dropped here; Unity keeps it as the sprite's pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (texture.width <= 0) throw new ArgumentException("Sprite.Create: empty texture");
            return new Sprite { texture = texture, rect = rect, objectName = texture.name };
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public static class Resources
    {
        /// <summary>The folder that holds the resources: Resources beside the program.</summary>
        public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(folder, path);
            // Only .txt files as TextAsset and 8-bit PNG files as Texture2D are found; other
            // types, such as a Sprite, a prefab or an AudioClip, give null here, while Unity's
            // Resources.Load returns them from the project's Resources folders.
            if ((type == typeof(TextAsset) || type == typeof(Object)) && File.Exists(file + ".txt"))
                return new TextAsset { text = File.ReadAllText(file + ".txt"), objectName = Path.GetFileName(path) };
            if (typeof(Texture).IsAssignableFrom(type) || type == typeof(Object))
                if (File.Exists(file + ".png"))
                {
                    Texture2D tex = Texture2D.FromPng(File.ReadAllBytes(file + ".png"));
                    tex.objectName = Path.GetFileName(path);
                    return tex;
                }
            return null;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>The file that keeps the prefs: RENSAVEX_PREFS if set, else ~/.rensavex/playerprefs.txt.</summary>
        public static string path = Environment.GetEnvironmentVariable("RENSAVEX_PREFS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".rensavex", "playerprefs.txt");
        /// <summary>Read from the file on each call, so a value set in one run reads back in the next.</summary>
        static Dictionary<string, string> Values()
        {
            var values = new Dictionary<string, string>();
            if (File.Exists(path))
                foreach (string line in File.ReadAllLines(path))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                }
            return values;
        }

        static void Save(Dictionary<string, string> values)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            var sb = new StringBuilder();
            foreach (var kv in values) sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
            File.WriteAllText(path, sb.ToString());
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
                if (s[i] == '\\' && i + 1 < s.Length) { char n = s[++i]; sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n); }
                else sb.Append(s[i]);
            return sb.ToString();
        }

        static void Set(string key, string value)
        {
            Dictionary<string, string> values = Values();
            values[key] = value;
            Save(values);
        }

        public static int GetInt(string key, int defaultValue) =>
            Values().TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue) =>
            Values().TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        public static string GetString(string key, string defaultValue) => Values().TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
        public int fingerId;
    }

    public enum KeyCode { None = 0, Return = 13, LeftControl = 306, RightControl = 305 }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        /// <summary>
        /// A writable field that the host sets; in Unity, acceleration is a read-only property fed
        /// by the device.
        /// </summary>
        public static Vector3 acceleration;
        public static Vector3 mousePosition;
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<int> mouseButtons = new HashSet<int>();

        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
        public static bool GetKey(KeyCode k) => keys.Contains(k);
        public static bool GetKeyDown(KeyCode k) => keysDown.Contains(k);
        public static bool GetMouseButton(int b) => mouseButtons.Contains(b);

        /// <summary>After a frame a touch rests (Stationary, no delta) and a lifted one is gone.</summary>
        internal static void EndFrame()
        {
            touches = Array.FindAll(touches, t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled);
            for (int i = 0; i < touches.Length; i++) { touches[i].phase = TouchPhase.Stationary; touches[i].deltaPosition = Vector2.zero; }
        }

        internal static void Reset()
        {
            touches = new Touch[0]; acceleration = Vector3.zero; mousePosition = Vector3.zero;
            axes.Clear(); keys.Clear(); keysDown.Clear(); mouseButtons.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 here; Unity reports the real window or device size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Live())
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }

        /// <summary>
        /// The ray starts at the camera's position here; Unity's starts on the near clip plane.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float nx = (p.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height;
            float ny = (p.y / Screen.height * 2 - 1) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(nx, ny, 1));
        }

        /// <summary>The screen point a world point shows at, the inverse of ScreenPointToRay; z is its depth.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            Vector3 local = transform.InverseTransformPoint(p);
            return new Vector3((local.x / local.z / tan * Screen.height / Screen.width + 1) / 2 * Screen.width,
                (local.y / local.z / tan + 1) / 2 * Screen.height, local.z);
        }
    }
}
