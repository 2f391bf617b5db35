// Stand-in for Unity: the player loop, scene loading, time, input and the application settings.
// Engine is the host's entry: it adds scenes by name, loads one, steps frames of 1/60 s of
// simulated time and hands keys and the mouse position to Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        private const float LOAD_STEP = 0.05f;

        internal static readonly List<Component> Live = new();
        private static readonly Dictionary<string, Action> _scenes = new();
        private static readonly List<Coroutine> _coroutines = new();
        private static readonly List<GameObject> _toDestroy = new();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new();
        private static HashSet<(Collider, Collider)> _overlaps = new();
        private static bool _building;
        private static long _frame;
        private static string _nextScene;
        private static AsyncOperation _asyncLoad;

        public static string SceneName { get; private set; }
        public static bool HasQuit { get; internal set; }

        public static void AddScene(string name, Action build) => _scenes[name] = build;

        /// <summary>Loads a scene at once, outside any frame.</summary>
        public static void LoadScene(string name)
        {
            HasQuit = false;
            _nextScene = name;
            LoadNextScene();
        }

        public static void PressKey(KeyCode key) => Input.keysDown.Add(key);

        public static void MoveMouse(float x, float y) => Input.mousePosition = new Vector3(x, y, 0f);

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !HasQuit; i++)
            {
                _frame++;
                // Every frame advances a fixed 1/60 s, scaled by timeScale, unlike Unity, where
                // deltaTime is the measured length of the last frame.
                Time.deltaTime = FrameTime * Time.timeScale;
                Time.time += Time.deltaTime;
                Time.unscaledTime += FrameTime;

                List<MonoBehaviour> behaviours = Live.OfType<MonoBehaviour>().Where(Running).ToList();
                foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
                {
                    if (!Running(behaviour)) continue;
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }

                // Bodies move and triggers fire once a frame, by that frame's deltaTime, unlike
                // Unity, which steps physics on its own fixed timestep, so possibly several times
                // or not at all in a frame.
                StepPhysics();
                foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started && Running(b))) Send(behaviour, "Update");

                foreach (Coroutine coroutine in _coroutines.ToList())
                {
                    if (_coroutines.Contains(coroutine) && coroutine.ready()) Resume(coroutine);
                }

                StepAsyncLoad();
                FlushDestroyed();
                if (_nextScene != null) LoadNextScene();
                Input.keysDown.Clear();
            }
        }

        private static bool Running(MonoBehaviour behaviour) => behaviour.awoken && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;

        internal static T Attach<T>(GameObject gameObject, T component) where T : Component
        {
            component.gameObject = gameObject;
            gameObject.components.Add(component);
            Live.Add(component);
            return component;
        }

        /// <summary>
        /// Awake goes to every active behaviour that has not had it, in creation order; while a
        /// scene is built it waits until every field is set.
        /// </summary>
        internal static void Wake()
        {
            if (_building) return;

            foreach (MonoBehaviour behaviour in Live.OfType<MonoBehaviour>().ToList())
            {
                if (behaviour.awoken || behaviour.destroyed || !behaviour.gameObject.activeInHierarchy) continue;
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
        }

        /// <summary>A behaviour's coroutines stop when its object is deactivated or destroyed.</summary>
        internal static void StopInactiveCoroutines() => _coroutines.RemoveAll(c => c.owner.destroyed || !c.owner.gameObject.activeInHierarchy);

        internal static void Send(Component target, string message, params object[] args)
        {
            Type type = target.GetType();
            if (!_messages.TryGetValue((type, message), out MethodInfo method))
            {
                method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args.Select(a => a.GetType()).ToArray(), null);
                _messages[(type, message)] = method;
            }
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new() { owner = owner, routine = routine };
            Resume(coroutine);
            return coroutine;
        }

        private static void Resume(Coroutine coroutine)
        {
            _coroutines.Remove(coroutine);
            if (!coroutine.routine.MoveNext()) return;

            long frame = _frame;
            float time = Time.time;
            float unscaledTime = Time.unscaledTime;
            // Any yielded value other than the two waits, a nested coroutine included, only waits
            // one frame here, unlike Unity, which waits for a yielded coroutine to finish.
            coroutine.ready = coroutine.routine.Current switch
            {
                WaitForSeconds wait => () => Time.time >= time + wait.seconds,
                WaitForSecondsRealtime wait => () => Time.unscaledTime >= unscaledTime + wait.seconds,
                _ => () => _frame > frame,
            };
            _coroutines.Add(coroutine);
        }

        /// <summary>
        /// Clones the hierarchy with its components' fields; references to objects inside the
        /// original point at their clones. The clone is active where the original is.
        /// </summary>
        internal static T Instantiate<T>(T original, Transform parent, Action<Transform> place) where T : Component
        {
            Dictionary<Object, Object> clones = new();
            Transform root = CloneTree(original.transform, parent, clones);
            root.name += "(Clone)";

            foreach ((Object source, Object clone) in clones)
            {
                if (source is not Component || source is Transform) continue;
                for (Type type = source.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    // Every instance field is copied, private ones without SerializeField
                    // included, unlike Unity, which copies only serialized fields.
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(source);
                        if (value is Delegate) continue;
                        field.SetValue(clone, value is Object obj && clones.TryGetValue(obj, out Object inside) ? inside : value);
                    }
                }
            }

            place(root);
            Wake();
            return (T)clones[original];
        }

        private static Transform CloneTree(Transform source, Transform parent, Dictionary<Object, Object> clones)
        {
            GameObject clone = new(source.name, source.GetType()) { tag = source.gameObject.tag, activeSelf = source.gameObject.activeSelf };
            clone.transform.parent = parent;
            clone.transform.SetLocalPositionAndRotation(source.localPosition, source.localRotation);
            clone.transform.localScale = source.localScale;
            clones[source.gameObject] = clone;
            clones[source] = clone.transform;

            foreach (Component component in source.gameObject.components.Skip(1))
            {
                clones[component] = Attach(clone, (Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (Transform child in source.children)
            {
                CloneTree(child, clone.transform, clones);
            }
            return clone.transform;
        }

        internal static void Destroy(GameObject gameObject) => _toDestroy.Add(gameObject);

        private static void FlushDestroyed()
        {
            foreach (GameObject gameObject in _toDestroy.ToList()) Remove(gameObject.transform);
            _toDestroy.Clear();
            StopInactiveCoroutines();
        }

        private static void Remove(Transform transform)
        {
            transform.gameObject.destroyed = true;
            transform.parent = null;
            foreach (Transform child in transform.children.ToList()) Remove(child);
            foreach (Component component in transform.gameObject.components)
            {
                // No OnDisable or OnDestroy message is sent here, unlike Unity, which sends them
                // to destroyed behaviours.
                component.destroyed = true;
                Live.Remove(component);
            }
        }

        private static void LoadNextScene()
        {
            foreach (Transform root in Live.OfType<Transform>().Where(t => t.parent == null).ToList()) Remove(root);
            StopInactiveCoroutines();
            _overlaps.Clear();

            SceneName = _nextScene;
            _nextScene = null;
            _building = true;
            _scenes[SceneName]();
            _building = false;
            Wake();
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            _asyncLoad = new AsyncOperation { sceneName = name };
            return _asyncLoad;
        }

        /// <summary>Progress climbs to 0.9 and waits there until activation is allowed.</summary>
        private static void StepAsyncLoad()
        {
            if (_asyncLoad == null) return;

            // Progress is simulated at 0.05 a frame, so it reaches 0.9 after about 18 frames
            // whatever the scene, unlike Unity, where it follows the real loading work.
            _asyncLoad.progress = Math.Min(0.9f, _asyncLoad.progress + LOAD_STEP);
            if (_asyncLoad.progress >= 0.9f && _asyncLoad.allowSceneActivation)
            {
                _asyncLoad.progress = 1f;
                _nextScene = _asyncLoad.sceneName;
                _asyncLoad = null;
            }
        }

        internal static void SetNextScene(string name) => _nextScene = name;

        /// <summary>
        /// Bodies move with their velocity; when two colliders begin to overlap, OnTriggerEnter goes
        /// to the behaviours on each one's object and on the object of its Rigidbody.
        /// </summary>
        private static void StepPhysics()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) body.Step(Time.deltaTime);

            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            HashSet<(Collider, Collider)> overlaps = new();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    // Any two overlapping colliders count, with no Rigidbody needed, unlike Unity,
                    // where trigger messages need a Rigidbody on at least one of the pair.
                    if (colliders[i].Overlaps(colliders[j])) overlaps.Add((colliders[i], colliders[j]));
                }
            }

            foreach ((Collider a, Collider b) in overlaps.Except(_overlaps).ToList())
            {
                Trigger(a, b);
                Trigger(b, a);
            }
            _overlaps = overlaps;
        }

        private static void Trigger(Collider collider, Collider other)
        {
            Rigidbody body = collider.GetComponentInParent<Rigidbody>();
            IEnumerable<Component> targets = collider.gameObject.components;
            if (body != null && body.gameObject != collider.gameObject) targets = targets.Concat(body.gameObject.components);

            foreach (MonoBehaviour behaviour in targets.OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, "OnTriggerEnter", other);
            }
        }

        internal static void Quit() => HasQuit = true;
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
    }

    public enum KeyCode { Space }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new();

        public static Vector3 mousePosition { get; internal set; } = new(Screen.width / 2f, Screen.height / 2f, 0f);

        /// <summary>True during the frame after the host hands the key over.</summary>
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, Windowed }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080 screen, unlike Unity, which reports the current resolution.
        /// </summary>
        public const int width = 1920;
        public const int height = 1080;
        public static FullScreenMode fullScreenMode = FullScreenMode.FullScreenWindow;
    }

    public static class QualitySettings
    {
        /// <summary>
        /// Only stored: nothing here waits for a display, unlike Unity, where it syncs frames to
        /// the screen refresh.
        /// </summary>
        public static int vSyncCount = 1;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>The folder of the running program; saved files go beside it.</summary>
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');

        /// <summary>Ends the host's loop.</summary>
        public static void Quit() => Engine.Quit();
    }

    public class AsyncOperation
    {
        internal string sceneName;

        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene switches at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.SetNextScene(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.LoadSceneAsync(sceneName);
    }
}
