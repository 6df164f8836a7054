// Stand-in for the Unity engine's API: only the Unity 4 members that the game's scripts, the example
// and the tests call. Unity is not on this machine. Nothing is rendered or played: GUI calls are
// recorded, sounds and animations only keep their state, and Engine (Engine.cs) runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>Unity's UI namespace, which the scripts import and do not use.</summary>
namespace UnityEngine.UI { internal static class Empty { } }

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj) { return (object)obj != null && !obj.destroyed; }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in components)
                if (component is T found) return found;
            return null;
        }

        public void SetActive(bool value) { active = value; }

        /// <summary>
        /// Only the whole name is matched here; Unity also accepts a path through the hierarchy
        /// with '/'.
        /// </summary>
        public static GameObject Find(string name) { return Engine.objects.Find(o => o.active && o.name == name); }

        /// <summary>
        /// A tag that is not defined matches nothing and gives null here, unlike Unity, which
        /// throws for it.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return Engine.objects.Find(o => o.active && o.tag == tag); }

        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.FindAll(o => o.active && o.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        public Quaternion rotation;
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        internal bool awake, started;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (awake && this is MonoBehaviour behaviour) Engine.Send(behaviour, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Unity returns a Coroutine here; this stub returns nothing.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }

        public void StopAllCoroutines() { Engine.StopCoroutines(this); }

        public void StartCoroutine(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            StartCoroutine((IEnumerator)method.Invoke(this, null));
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        /// <summary>
        /// Components are compared exactly, while Unity treats two rotations as equal when their
        /// dot product is within a small tolerance of one.
        /// </summary>
        public static bool operator ==(Quaternion a, Quaternion b) { return a.x == b.x && a.y == b.y && a.z == b.z && a.w == b.w; }
        public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
        public override bool Equals(object other) { return other is Quaternion q && this == q; }
        public override int GetHashCode() { return HashCode.Combine(x, y, z, w); }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        internal bool Contains(Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
    }

    /// <summary>Only the rotation that GUIUtility.RotateAroundPivot adds is kept.</summary>
    public struct Matrix4x4
    {
        internal float rotation;
    }

    public class GUIStyle
    {
        public string name;
        public int fontSize;

        public GUIStyle(string name) { this.name = name; }

        public static implicit operator GUIStyle(string styleName) { return GUI.skin.GetStyle(styleName); }
    }

    /// <summary>A blank skin: a style it lacks is made on first use, and names ignore case.</summary>
    public class GUISkin : Object
    {
        public GUIStyle button = new GUIStyle("button");
        public GUIStyle box = new GUIStyle("box");
        private readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

        public GUIStyle GetStyle(string styleName)
        {
            if (string.Equals(styleName, "button", StringComparison.OrdinalIgnoreCase)) return button;
            if (string.Equals(styleName, "box", StringComparison.OrdinalIgnoreCase)) return box;
            if (!styles.TryGetValue(styleName, out GUIStyle style)) styles[styleName] = style = new GUIStyle(styleName);
            return style;
        }
    }

    /// <summary>One control that a frame drew; Rect is on the screen, group offsets added.</summary>
    public class DrawnControl
    {
        public string Kind, Style, Text;
        public Rect Rect;
    }

    public static class GUI
    {
        private static readonly GUISkin defaultSkin = new GUISkin();
        private static GUISkin _skin;
        private static readonly Stack<Vector2> groups = new Stack<Vector2>();

        public static GUISkin skin { get { return _skin ?? defaultSkin; } set { _skin = value; } }
        public static Matrix4x4 matrix;

        internal static void BeginFrame()
        {
            groups.Clear();
            groups.Push(new Vector2(0, 0));
            matrix = new Matrix4x4();
        }

        public static void BeginGroup(Rect position)
        {
            Vector2 offset = groups.Peek();
            groups.Push(new Vector2(offset.x + position.x, offset.y + position.y));
        }

        public static void EndGroup() { if (groups.Count > 1) groups.Pop(); }

        private static Rect Draw(string kind, Rect position, string text, GUIStyle style)
        {
            Vector2 offset = groups.Peek();
            Rect onScreen = new Rect(offset.x + position.x, offset.y + position.y, position.width, position.height);
            Engine.Drawn.Add(new DrawnControl { Kind = kind, Style = style.name, Text = text, Rect = onScreen });
            return onScreen;
        }

        public static void Box(Rect position, string text) { Box(position, text, skin.box); }

        public static void Box(Rect position, string text, GUIStyle style) { Draw("box", position, text, style); }

        public static void Label(Rect position, string text, GUIStyle style) { Draw("label", position, text, style); }

        public static void DrawTexture(Rect position, Texture image) { Draw("texture", position, image.name, new GUIStyle("texture")); }

        /// <summary>True in the frame in which the queued tap falls inside it; the first such button takes the tap.</summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Rect onScreen = Draw("button", position, text, style);
            if (Engine.tap is Vector2 point && onScreen.Contains(point))
            {
                Engine.tap = null;
                return true;
            }
            return false;
        }
    }

    public static class GUIUtility
    {
        /// <summary>
        /// The pivot is ignored and only the angle is added up, while Unity builds a rotation about
        /// the pivot into GUI.matrix.
        /// </summary>
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { GUI.matrix.rotation += angle; }
    }

    /// <summary>One fixed screen size.</summary>
    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    /// <summary>Kept in memory only; Save writes nothing.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { return values.TryGetValue(key, out object value) && value is int i ? i : 0; }
        public static float GetFloat(string key) { return values.TryGetValue(key, out object value) && value is float f ? f : 0f; }
        public static string GetString(string key) { return values.TryGetValue(key, out object value) && value is string s ? s : string.Empty; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
        public static void Save() { }
    }

    public enum KeyCode { Escape }

    public enum TextAnchor { LowerCenter }

    /// <summary>A key press lasts the one frame after Engine.PressKey.</summary>
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public static class Time
    {
        public static float timeScale = 1f;
    }

    /// <summary>Waits in scaled game time.</summary>
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Application
    {
        /// <summary>The scene is swapped at the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.pendingScene = name; }

        public static void Quit() { Engine.QuitRequested = true; }

        public static float GetStreamProgressForLevel(string levelName) { return Engine.HasScene(levelName) ? 1f : 0f; }
    }

    /// <summary>There are no assets here: every path gives a blank AudioClip of that name.</summary>
    public static class Resources
    {
        /// <summary>
        /// Unity gives null for a path with no asset, but here every call makes a new clip.
        /// </summary>
        public static Object Load(string path) { return new AudioClip { name = path }; }
    }

    public class AudioClip : Object { }

    public class Texture : Object { }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>Plays nothing; it only keeps its settings and whether it is playing.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>Every clip plays for ClipSeconds of game time.</summary>
    public class Animation : Behaviour
    {
        public const float ClipSeconds = 0.5f;
        private string playing;
        private float startedAt;

        public void Play(string animation)
        {
            playing = animation;
            startedAt = Engine.time;
        }

        public bool IsPlaying(string name) { return playing == name && Engine.time - startedAt < ClipSeconds; }
    }

    public static class Mathf
    {
        public static float Floor(float f) { return (float)Math.Floor(f); }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>From min up to, not including, max; min when max is not above it.</summary>
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages are kept in Engine.Log for the tests to read instead of going to a console.
        /// </summary>
        public static void Log(object message) { Engine.Log.Add(Convert.ToString(message)); }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }
}
