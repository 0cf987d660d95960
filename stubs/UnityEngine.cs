// Plain stand-in for the Unity engine, which can't run here: not the engine. It holds only the
// object model that src/ uses and the engine's part of running scripts: Awake and OnEnable when a
// component is added, Start before the first Update, then Update, coroutines and LateUpdate each
// frame, Instantiate, Destroy, DontDestroyOnLoad and scene loads by name. The host drives it through
// Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static void Destroy(Object obj)
        {
            (obj as GameObject)?.Kill();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).kept = true;
        }

        public static GameObject Instantiate(GameObject original)
        {
            return Engine.Clone(original);
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.objects.Where(g => g.active).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        // As in the engine, the routine runs at once up to its first yield; each yield waits a frame.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add(routine);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        // Every transform here can serve as a RectTransform, as a UI object's does in the engine.
        public readonly RectTransform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, dead, asset;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            Engine.objects.Add(this);
        }

        internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;
        internal bool active => !dead && !Root.asset;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            Engine.Awaken(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T GetComponent<T>()
        {
            return transform is T t ? t : components.OfType<T>().FirstOrDefault();
        }

        public static GameObject FindWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(g => g.active && g.tag == tag);
        }

        internal void Kill()
        {
            dead = true;
            Engine.objects.Remove(this);
            foreach (var child in transform.children.ToArray())
                child.gameObject.Kill();
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
            }
        }

        public Transform Find(string childName)
        {
            return children.FirstOrDefault(c => c.gameObject.name == childName);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>The host's side of the stand-in: scenes by name, frames, prefabs.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
        static List<Component> waking;
        static string pendingScene;
        static AsyncOperation pendingLoad;

        /// <summary>Set by Application.Quit: the host ends its frame loop.</summary>
        public static bool quitRequested;

        /// <summary>Registers what loading the scene of this name builds.</summary>
        public static void RegisterScene(string sceneName, System.Action build)
        {
            scenes[sceneName] = build;
        }

        /// <summary>
        /// Builds objects as a scene load does: Awake and OnEnable wait until every object and
        /// reference is in place, then run in the order the components were added.
        /// </summary>
        public static void Build(System.Action build)
        {
            waking = new List<Component>();
            build();
            var added = waking;
            waking = null;
            added.ForEach(Wake);
        }

        /// <summary>Takes an object out of the running world, as a prefab asset is.</summary>
        public static GameObject Prefab(GameObject root)
        {
            root.asset = true;
            return root;
        }

        /// <summary>Runs one frame of the given seconds.</summary>
        public static void Frame(float seconds)
        {
            if (pendingScene != null)
                LoadNow();
            Time.deltaTime = seconds * Time.timeScale;
            var behaviours = objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
            foreach (var b in behaviours.Where(b => !b.started && b.gameObject.active))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in behaviours.Where(b => b.gameObject.active))
                Call(b, "Update");
            foreach (var b in behaviours.Where(b => b.gameObject.active))
                foreach (var routine in b.coroutines.ToArray())
                    if (!routine.MoveNext())
                        b.coroutines.Remove(routine);
            foreach (var b in behaviours.Where(b => b.gameObject.active))
                Call(b, "LateUpdate");
        }

        /// <summary>Clears the world, the scenes and the quit request.</summary>
        public static void Reset()
        {
            objects.Clear();
            scenes.Clear();
            pendingScene = null;
            quitRequested = false;
            Time.timeScale = 1f;
        }

        internal static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!scenes.ContainsKey(sceneName))
            {
                Console.Error.WriteLine("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            pendingScene = sceneName;
            return pendingLoad = new AsyncOperation();
        }

        static void LoadNow()
        {
            var build = scenes[pendingScene];
            pendingScene = null;
            foreach (var g in objects.Where(g => g.active && !g.Root.kept).ToArray())
                g.Kill();
            Build(build);
            pendingLoad.isDone = true;
        }

        internal static void Awaken(Component component)
        {
            if (waking != null)
                waking.Add(component);
            else
                Wake(component);
        }

        static void Wake(Component component)
        {
            if (!component.gameObject.active)
                return;
            Call(component, "Awake");
            Call(component, "OnEnable");
        }

        static void Call(object target, string method)
        {
            for (var type = target.GetType(); type != typeof(Component); type = type.BaseType)
            {
                var m = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    ((System.Action)Delegate.CreateDelegate(typeof(System.Action), target, m))();
                    return;
                }
            }
        }

        // Copies the object, its children and their components; a reference to anything inside
        // the original points at its copy. Readonly fields keep the copy's own collections.
        internal static GameObject Clone(GameObject original)
        {
            var copies = new Dictionary<object, object>();
            var clone = CloneTree(original, copies);
            foreach (var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                for (var type = pair.Key.GetType(); type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsInitOnly))
                    {
                        var value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value != null && copies.TryGetValue(value, out var copy) ? copy : value);
                    }
            foreach (var component in copies.Values.OfType<Component>().Where(c => !(c is Transform)))
                Awaken(component);
            return clone;
        }

        static GameObject CloneTree(GameObject original, Dictionary<object, object> copies)
        {
            var clone = new GameObject(original.name) { tag = original.tag };
            clone.transform.position = original.transform.position;
            clone.transform.localScale = original.transform.localScale;
            clone.transform.sizeDelta = original.transform.sizeDelta;
            copies[original] = clone;
            copies[original.transform] = clone.transform;
            foreach (var component in original.components)
            {
                var copy = (Component)Activator.CreateInstance(component.GetType());
                clone.Attach(copy);
                copies[component] = copy;
            }
            foreach (var child in original.transform.children)
                CloneTree(child.gameObject, copies).transform.parent = clone.transform;
            return clone;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene at the start of the next frame; a name never registered logs an error.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.LoadSceneAsync(sceneName);
        }
    }
}
