// Stand-in for the Unity engine's object model, frame loop and coroutines: only what the game's
// scripts call, plus what a host needs to load a scene and run frames (Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public override string ToString()
        {
            return name;
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return a ? ReferenceEquals(a, b) : !b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static void Destroy(Object obj)
        {
            if (obj) Engine.toDestroy.Add(obj);
        }

        /// <summary>
        /// Copies the object and its children. References that point inside the copied tree point
        /// into the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            foreach (Component c in map.Values.OfType<Component>()) Remap(c, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.eulerAngles = rotation.eulerAngles;
            copy.transform.parent = parent;
            Engine.Activated(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)source.MemberwiseClone();
            copy.components = new List<Component>();
            map[source] = copy;
            Engine.objects.Add(copy);
            foreach (Component c in source.components)
            {
                var k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                k.OnCloned();
                copy.components.Add(k);
                map[c] = k;
            }
            copy.transform = (Transform)map[source.transform];
            copy.transform.children = new List<Transform>();
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                    {
                        f.SetValue(c, mapped);
                    }
                }
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>(false);
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            return Engine.objects.Where(g => g && (includeInactive || g.activeInHierarchy))
                .SelectMany(g => g.components.OfType<T>()).Where(c => c).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;

        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; internal set; }

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            // Only Awake is sent when an object becomes active. Unity also sends OnEnable then,
            // and OnDisable when the object goes inactive; this stub never sends either.
            if (!was && activeInHierarchy) Engine.Activated(this);
        }

        public bool CompareTag(string value)
        {
            // Any string is compared as it is; Unity reports an error when the tag is not defined
            // in the project's tag list.
            return tag == value;
        }

        public T GetComponent<T>()
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => c && type.IsInstanceOfType(c));
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => c).OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// As Unity's serializer does, fills the script's serialized strings, arrays and
        /// [Serializable] class fields so none is null.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            for (Type t = type; t != typeof(MonoBehaviour) && typeof(MonoBehaviour).IsAssignableFrom(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(c) != null || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (Attribute.IsDefined(ft, typeof(SerializableAttribute)) && !typeof(Object).IsAssignableFrom(ft)) f.SetValue(c, Activator.CreateInstance(ft, true));
                }
            }
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy && !Engine.loading) Engine.Awake(mb);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// The components of this object and its active descendants.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>(gameObject.components.Where(c => c).OfType<T>());
            foreach (Transform child in transform.children.Where(t => t.gameObject.activeInHierarchy))
            {
                found.AddRange(child.GetComponentsInChildren<T>());
            }
            return found.ToArray();
        }

        public bool CompareTag(string value)
        {
            return gameObject.CompareTag(value);
        }

        internal virtual void OnCloned()
        {
        }

        internal virtual void EngineUpdate()
        {
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this sends nothing here; in Unity a MonoBehaviour receives OnEnable or OnDisable
        /// when the flag changes.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            Engine.Step(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.coroutines.Remove(routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        internal override void OnCloned()
        {
            awoken = false;
            started = false;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal double resumeTime;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        internal static double now;

        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Stands in for Unity's player loop: scene loading, Awake and Start, Update, coroutines,
    /// LateUpdate and the end-of-frame destruction, one fixed 1/60 s frame at a time.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static bool loading;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static void Run(float seconds)
        {
            double frames = Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.now += Time.deltaTime;
            Time.frameCount++;
            SceneManager.ActivatePending();
            List<MonoBehaviour> scripts = Running();
            foreach (MonoBehaviour s in scripts.Where(s => s.awoken && !s.started))
            {
                if (!Live(s)) continue;
                s.started = true;
                Send(s, "Start");
            }
            // Unity also runs FixedUpdate and a physics step every frame; this loop never sends
            // FixedUpdate and steps no physics.
            foreach (MonoBehaviour s in scripts.Where(s => s.started))
            {
                if (Live(s)) Send(s, "Update");
            }
            foreach (Behaviour b in objects.ToArray().Where(g => g && g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()))
            {
                if (b.enabled && !(b is MonoBehaviour)) b.EngineUpdate();
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!coroutines.Contains(c)) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (Time.frameCount >= c.resumeFrame && Time.now + 1e-6 >= c.resumeTime) Step(c);
            }
            foreach (MonoBehaviour s in Running().Where(s => s.started))
            {
                if (Live(s)) Send(s, "LateUpdate");
            }
            foreach (Object o in toDestroy.ToArray())
            {
                DestroyNow(o);
            }
            toDestroy.Clear();
        }

        static List<MonoBehaviour> Running()
        {
            return objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static bool Live(MonoBehaviour s)
        {
            return s && s.enabled && s.gameObject.activeInHierarchy;
        }

        internal static void Step(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                coroutines.Remove(c);
                return;
            }
            c.resumeFrame = Time.frameCount + 1;
            // Every yielded value other than WaitForSeconds resumes on the next frame. Unity waits
            // for a yielded Coroutine or IEnumerator to finish, and for WaitForEndOfFrame,
            // WaitUntil and similar instructions to meet their own conditions.
            c.resumeTime = Time.now + ((c.routine.Current as WaitForSeconds)?.seconds ?? 0);
        }

        internal static void Awake(MonoBehaviour s)
        {
            s.awoken = true;
            Send(s, "Awake");
        }

        /// <summary>
        /// Awakes the scripts of an object that has just become active, and of its active children.
        /// </summary>
        internal static void Activated(GameObject g)
        {
            if (loading || !g.activeInHierarchy) return;
            foreach (MonoBehaviour s in g.transform.GetComponentsInChildren<MonoBehaviour>().Where(s => !s.awoken))
            {
                Awake(s);
            }
        }

        internal static void Send(Component target, string message, params object[] args)
        {
            Type type = target.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo m))
            {
                m = messages[(type, message)] = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            m?.Invoke(target, args);
        }

        static void DestroyNow(Object o)
        {
            // No OnDestroy is sent here; Unity calls OnDestroy on the scripts of a destroyed
            // object.
            o.destroyed = true;
            if (o is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            else if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component k in g.components) k.destroyed = true;
                g.transform.parent = null;
                objects.Remove(g);
            }
        }

        /// <summary>
        /// Destroys every object of the current scene, then builds the next one and awakes its
        /// active scripts. Statics and PlayerPrefs outlive it.
        /// </summary>
        internal static void Load(Action build)
        {
            foreach (GameObject g in objects.ToArray()) DestroyNow(g);
            coroutines.Clear();
            toDestroy.Clear();
            loading = true;
            build();
            loading = false;
            foreach (MonoBehaviour s in objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()))
            {
                Awake(s);
            }
        }
    }
}
