// A stand-in for the Unity engine, which is not here and is not rebuilt: only the types and members
// that the game's scripts call, each doing its plain work, and Frame, through which a host (the
// start program, the tests) plays the engine's part. Nothing is shown on a real screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of a frame: the player's input for it, the items drawn in it, and its end.
    /// </summary>
    public static class Frame
    {
        // How far each async load gets in a frame.
        private const float LoadStep = 0.25f;
        public static KeyCode? Key;
        public static (float x, float y)? Click;
        public static readonly List<(Rect rect, Texture texture)> Drawn = new List<(Rect, Texture)>();
        internal static readonly List<AsyncOperation> Loading = new List<AsyncOperation>();
        internal static readonly List<IEnumerator> Waiting = new List<IEnumerator>();

        public static void End()
        {
            Key = null;
            Click = null;
            foreach (AsyncOperation operation in Loading)
                operation.progress = Math.Min(1, operation.progress + LoadStep);
            Loading.RemoveAll(operation => operation.isDone);
            foreach (IEnumerator routine in Waiting.ToArray())
                if (!routine.MoveNext())
                    Waiting.Remove(routine);
        }
    }

    public class Object
    {
        public string name;
    }

    public class GameObject : Object
    {
        private static readonly List<GameObject> scene = new List<GameObject>();
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            scene.Add(this);
        }

        public static GameObject Find(string name) => scene.Find(gameObject => gameObject.name == name);

        /// <summary>
        /// Gives each public GUIStyle field left null an empty style, as scene loading does for the
        /// styles set in the Inspector.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            foreach (var field in typeof(T).GetFields())
                if (field.FieldType == typeof(GUIStyle) && field.GetValue(component) == null)
                    field.SetValue(component, new GUIStyle());
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Runs the routine to its first yield now, then one step more at the end of each frame.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                Frame.Waiting.Add(routine);
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.GetValueOrDefault(name);
    }

    public class GUITexture : Component { }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Font : Object { }

    public class GUISkin : Object { }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();
        public int fontSize;
        public TextAnchor alignment;
        public Font font;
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

        public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
    }

    public enum TextAnchor { MiddleCenter }

    public enum ScreenOrientation { LandscapeLeft }

    public enum KeyCode { Escape }

    public enum AndroidActivityIndicatorStyle { Large }

    public static class Mathf
    {
        public static float Min(float a, float b) => Math.Min(a, b);
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static ScreenOrientation orientation;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// The file of that name, of any extension, under the Resources folder beside the build: an
        /// image as a Texture2D, a font as a Font, and null where there is none.
        /// </summary>
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            switch (Path.GetExtension(file))
            {
                case ".png": return new Texture2D { name = path };
                case ".ttf": return new Font { name = path };
                default: return null;
            }
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.txt in the working folder, key=value a line: read back on first use,
    /// written by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private static Dictionary<string, int> prefs;

        private static Dictionary<string, int> Prefs => prefs ??= !File.Exists(FileName)
            ? new Dictionary<string, int>()
            : File.ReadAllLines(FileName).Where(line => line.Contains('=')).Select(line => line.Split('='))
                .ToDictionary(pair => pair[0], pair => int.Parse(pair[1]));

        public static int GetInt(string key) => Prefs.GetValueOrDefault(key);

        public static void SetInt(string key, int value) => Prefs[key] = value;

        public static void Save() => File.WriteAllLines(FileName, Prefs.Select(pair => pair.Key + "=" + pair.Value));

        public static void DeleteAll() => prefs = new Dictionary<string, int>();
    }

    public static class GUI
    {
        public static GUISkin skin;

        public static void DrawTexture(Rect position, Texture image) => Frame.Drawn.Add((position, image));

        /// <summary>
        /// True when the host's click for this frame lies inside the button; the first button to
        /// take it uses it up.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Frame.Drawn.Add((position, style.normal.background));
            if (Frame.Click is not { } click || click.x < position.x || click.x >= position.x + position.width
                || click.y < position.y || click.y >= position.y + position.height)
                return false;
            Frame.Click = null;
            return true;
        }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Frame.Key == key;
    }

    public class AsyncOperation
    {
        public float progress { get; internal set; }

        public bool isDone => progress >= 1;
    }

    public static class Application
    {
        public static string loadedLevelName;
        public static int loadedLevel;

        public static void LoadLevel(string name) => loadedLevelName = name;

        public static AsyncOperation LoadLevelAsync(int index)
        {
            loadedLevel = index;
            AsyncOperation operation = new AsyncOperation();
            Frame.Loading.Add(operation);
            return operation;
        }
    }

    public static class Handheld
    {
        private static AndroidActivityIndicatorStyle style;

        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) => Handheld.style = style;

        public static void StartActivityIndicator() => Console.WriteLine("activity indicator: " + style);
    }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds) { }
    }
}
