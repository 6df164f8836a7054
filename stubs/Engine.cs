// The engine host's side of the Unity stand-in, which the example and the tests drive: scenes
// registered by name, built when loaded and sent OnDestroy when left, the frame loop that sends the
// scripts' messages, runs coroutines and tweens, hands taps and key presses to one frame, and keeps
// what a frame drew and what the game logged. It is not Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Each frame is this long in unscaled time, with one FixedUpdate.</summary>
        public const float FrameSeconds = 0.02f;

        /// <summary>Rounding that summed frame times may lose; a wait ends on the frame that reaches it.</summary>
        private const float Slack = FrameSeconds / 10;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
            public int lastFrame;
        }

        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Func<bool>> tweens = new List<Func<bool>>();
        private static List<Action> later = new List<Action>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static HashSet<KeyCode> keysQueued = new HashSet<KeyCode>();
        internal static Vector2? tap;
        private static Vector2? tapQueued;
        internal static string pendingScene;
        internal static event Action Resetting;

        public static string SceneName { get; private set; }
        /// <summary>Game time: each frame adds FrameSeconds times Time.timeScale.</summary>
        internal static float time { get; private set; }
        private static int FrameCount;
        public static bool QuitRequested { get; internal set; }
        public static readonly List<string> Log = new List<string>();
        /// <summary>What the last frame drew.</summary>
        public static List<DrawnControl> Drawn { get; private set; } = new List<DrawnControl>();

        public static void AddScene(string name, Action build) { scenes[name] = build; }

        internal static bool HasScene(string name) { return scenes.ContainsKey(name); }

        /// <summary>Destroys the objects of the scene now loaded and builds the named one.</summary>
        public static void LoadScene(string name)
        {
            DestroyAll();
            SceneName = name;
            scenes[name]();
        }

        private static void DestroyAll()
        {
            foreach (GameObject obj in objects)
            {
                foreach (Component component in obj.components)
                    if (component is MonoBehaviour behaviour && behaviour.awake) Send(behaviour, "OnDestroy");
                obj.destroyed = true;
                obj.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            routines.Clear();
            tweens.Clear();
        }

        public static void Tap(Vector2 point) { tapQueued = point; }

        public static void PressKey(KeyCode key) { keysQueued.Add(key); }

        /// <summary>Runs the action at the start of the next frame.</summary>
        internal static void Later(Action action) { later.Add(action); }

        public static void Run(float seconds)
        {
            for (int frames = (int)Math.Round(seconds / FrameSeconds); frames > 0 && !QuitRequested; frames--)
                Frame();
        }

        public static void Frame()
        {
            FrameCount++;
            time += FrameSeconds * Time.timeScale;
            keysDown = keysQueued;
            keysQueued = new HashSet<KeyCode>();
            tap = tapQueued;
            tapQueued = null;
            Drawn = new List<DrawnControl>();

            List<Action> events = later;
            later = new List<Action>();
            events.ForEach(Safe);

            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.awake) continue;
                behaviour.awake = true;
                if (behaviour.enabled) Send(behaviour, "OnEnable");
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour.enabled || behaviour.started || !behaviour) continue;
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            if (Time.timeScale > 0) SendToRunning("FixedUpdate");
            SendToRunning("Update");

            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.owner) routines.Remove(routine);
                else if (routine.lastFrame < FrameCount && time + Slack >= routine.resumeAt && !Step(routine)) routines.Remove(routine);
            }
            foreach (Func<bool> tween in tweens.ToArray())
                if (!tween()) tweens.Remove(tween);

            GUI.BeginFrame();
            SendToRunning("OnGUI");

            keysDown.Clear();
            tap = null;
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
        }

        /// <summary>Back to a new start: no scenes, objects, saved data, time or services.</summary>
        public static void Reset()
        {
            DestroyAll();
            SceneName = null;
            scenes.Clear();
            later.Clear();
            keysQueued.Clear();
            tapQueued = null;
            pendingScene = null;
            time = 0;
            FrameCount = 0;
            Time.timeScale = 1f;
            QuitRequested = false;
            Log.Clear();
            Drawn = new List<DrawnControl>();
            PlayerPrefs.DeleteAll();
            if (Resetting != null) Resetting();
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (GameObject obj in objects.ToArray())
                if (obj.active)
                    foreach (Component component in obj.components.ToArray())
                        if (component is MonoBehaviour behaviour) found.Add(behaviour);
            return found;
        }

        private static void SendToRunning(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour && behaviour.enabled && behaviour.started && behaviour.gameObject.active) Send(behaviour, message);
        }

        /// <summary>Calls the named message, found by name as Unity does, private or not.</summary>
        internal static void Send(MonoBehaviour behaviour, string message)
        {
            (Type, string) key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null) Safe(() => method.Invoke(behaviour, null));
        }

        /// <summary>An exception is logged and the frame goes on.</summary>
        internal static void Safe(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Log.Add(e.GetType().Name + ": " + e.Message);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            if (!owner) return;
            Routine routine = new Routine { owner = owner, body = body };
            if (Step(routine)) routines.Add(routine);
        }

        internal static void StopCoroutines(MonoBehaviour owner) { routines.RemoveAll(r => r.owner == owner); }

        /// <summary>Runs the coroutine to its next yield; false when it has ended.</summary>
        private static bool Step(Routine routine)
        {
            routine.lastFrame = FrameCount;
            bool goesOn = false;
            Safe(() => goesOn = routine.body.MoveNext());
            if (!goesOn) return false;
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.resumeAt = time + (wait != null ? wait.seconds : 0f);
            return true;
        }
    }
}
