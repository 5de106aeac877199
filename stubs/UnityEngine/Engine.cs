// Stand-in for the Unity engine: the frame loop that a host drives, and the engine's static services.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>The host's handle on the stand-in: it runs frames and reads what the game drew.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The strings that labels drew in the latest frame.</summary>
        public static readonly List<string> labels = new List<string>();

        public static bool hasQuit;

        public static IReadOnlyDictionary<string, object> prefs => PlayerPrefs.values;

        /// <summary>One frame of one fixed step: Start, FixedUpdate (unless time stands), Update, LateUpdate, OnGUI.</summary>
        public static void Frame()
        {
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            labels.Clear();
            GUI.taken = false;
            var live = new List<Component>();
            foreach (GameObject gameObject in objects.ToArray())
                if (gameObject.activeInHierarchy)
                    live.AddRange(gameObject.components.FindAll(c => c is MonoBehaviour));
            foreach (Component component in live)
                if (!component.started && Running(component))
                {
                    component.started = true;
                    Call(component, "Start");
                }
            // FixedUpdate runs exactly once per frame and deltaTime is always one scaled fixed
            // step, unlike Unity, where a frame may hold zero or several fixed steps.
            if (Time.timeScale > 0)
                CallAll(live, "FixedUpdate");
            CallAll(live, "Update");
            CallAll(live, "LateUpdate");
            foreach (Component component in live)
                if (Running(component))
                {
                    GUI.matrix = Matrix4x4.identity;
                    Call(component, "OnGUI");
                }
        }

        /// <summary>Destroys every object and forgets all state, as a fresh start of the game.</summary>
        public static void Reset()
        {
            DestroyAll();
            PlayerPrefs.DeleteAll();
            Time.time = 0;
            Time.timeScale = 1;
            Input.touches = new Touch[0];
            Input.acceleration = Vector3.zero;
            AudioListener.volume = 1;
            QualitySettings.currentLevel = QualityLevel.Good;
            Application.loadedLevelName = "";
            Application.isLoadingLevel = false;
            labels.Clear();
            hasQuit = false;
        }

        internal static void DestroyAll()
        {
            foreach (GameObject gameObject in objects.ToArray())
                Remove(gameObject);
        }

        private static bool Running(Component component) => component.alive && component.gameObject.activeInHierarchy;

        private static void CallAll(List<Component> live, string message)
        {
            foreach (Component component in live)
                if (Running(component))
                    Call(component, message);
        }

        internal static void Call(Component component, string message, params object[] args)
        {
            var key = (component.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return;
            try
            {
                method.Invoke(component, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                // The exception goes on to the host with its own stack trace, unlike Unity, which
                // logs an exception from a script message and goes on with the other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>Awake for every component of the object and its children that is active and not yet awake.</summary>
        internal static void Wake(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy)
                return;
            foreach (Component component in gameObject.components.ToArray())
                if (!component.awake)
                {
                    component.awake = true;
                    Call(component, "Awake");
                }
            foreach (Transform child in gameObject.transform.children.ToArray())
                Wake(child.gameObject);
        }

        internal static void Remove(GameObject gameObject)
        {
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            foreach (Transform child in gameObject.transform.children.ToArray())
                Remove(child.gameObject);
        }

        /// <summary>Copies the object with its children and components; references inside the copied tree point at the copies.</summary>
        internal static Object Copy(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject root = original as GameObject ?? ((Component)original).gameObject;
            var tree = new List<GameObject>();
            Collect(root, tree);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            foreach (GameObject source in tree)
            {
                var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
                copy.transform.position = source.transform.position + (position - root.transform.position);
                copy.transform.rotation = source.transform.rotation;
                map[source] = copy;
                map[source.transform] = copy.transform;
                foreach (Component component in source.components)
                    if (!(component is Transform))
                    {
                        Component clone = component.Clone();
                        clone.awake = clone.started = false;
                        copy.Attach(clone);
                        map[component] = clone;
                    }
            }
            var rootCopy = (GameObject)map[root];
            rootCopy.transform.rotation = rotation;
            // The copy stays asleep until its tree is joined and its references point at the copies.
            rootCopy.activeSelf = false;
            foreach (GameObject source in tree)
                if (source != root)
                    ((GameObject)map[source]).transform.parent = (Transform)map[source.transform.parent];
            foreach (object clone in map.Values)
                if (clone is Component component && !(clone is Transform))
                    Remap(component, map);
            rootCopy.SetActive(root.activeSelf);
            return original is GameObject ? rootCopy : (Object)map[original];
        }

        private static void Collect(GameObject gameObject, List<GameObject> tree)
        {
            tree.Add(gameObject);
            foreach (Transform child in gameObject.transform.children)
                Collect(child.gameObject, tree);
        }

        private static void Remap(Component clone, Dictionary<object, object> map)
        {
            for (Type type = clone.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(clone);
                    if (value != null && map.TryGetValue(value, out object copy))
                        field.SetValue(clone, copy);
                    else if (value is Array array)
                    {
                        var arrayCopy = (Array)array.Clone();
                        for (int i = 0; i < arrayCopy.Length; i++)
                            if (arrayCopy.GetValue(i) is object item && map.TryGetValue(item, out object itemCopy))
                                arrayCopy.SetValue(itemCopy, i);
                        field.SetValue(clone, arrayCopy);
                    }
                }
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
    }

    public class AsyncOperation
    {
        public float progress = 1;
    }

    public static class Application
    {
        public static string loadedLevelName = "";

        /// <summary>Set by a load; the host builds loadedLevelName's scene and clears it.</summary>
        public static bool isLoadingLevel;

        public static void LoadLevel(string name)
        {
            // Every object goes at once and no scene is built; in Unity, LoadLevel builds the new
            // scene itself when the load takes place.
            Engine.DestroyAll();
            loadedLevelName = name;
            isLoadingLevel = true;
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            LoadLevel(name);
            // Progress is already 1 when this returns, while Unity's grows as the load runs.
            return new AsyncOperation();
        }

        /// <summary>
        /// Only a flag is set, whereas in Unity Quit closes the running player.
        /// </summary>
        public static void Quit() => Engine.hasQuit = true;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 480 by 320; in Unity these report the real screen size.
        /// </summary>
        public static int width = 480;
        public static int height = 320;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    /// <summary>Saved preferences, kept in memory.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void SetInt(string key, int value) => values[key] = value;
        public static int GetInt(string key) => values.TryGetValue(key, out object value) && value is int number ? number : 0;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static float GetFloat(string key) => values.TryGetValue(key, out object value) && value is float number ? number : 0;
        public static void DeleteAll() => values.Clear();
    }

    public static class Random
    {
        /// <summary>
        /// Starts from seed 0, so every run draws the same numbers, whereas Unity seeds its
        /// generator differently at each start.
        /// </summary>
        private static System.Random generator = new System.Random(0);

        public static int seed { set => generator = new System.Random(value); }

        public static int Range(int min, int max) => min < max ? generator.Next(min, max) : min;
    }

    public enum TouchPhase { Stationary, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static Vector3 acceleration;
    }

    public enum QualityLevel { Fastest, Good, Beautiful }

    public static class QualitySettings
    {
        public static QualityLevel currentLevel = QualityLevel.Good;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }
}
