// Stand-in for Unity's maths, transforms, scenes, PlayerPrefs, logging, application and inspector
// attributes: only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        /// <summary>
        /// Prints up to two decimals and drops trailing zeros, so (1, 0, 0); Unity prints a fixed
        /// number of decimals, as in (1.00, 0.00, 0.00).
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
        }
    }

    /// <summary>
    /// A rotation kept as its Euler angles, applied as Unity does: about z, then x, then y.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity { get { return Euler(0, 0, 0); } }

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { eulerAngles = new Vector3(x, y, z) };
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            double rad = Math.PI / 180;
            double cz = Math.Cos(q.eulerAngles.z * rad), sz = Math.Sin(q.eulerAngles.z * rad);
            double cx = Math.Cos(q.eulerAngles.x * rad), sx = Math.Sin(q.eulerAngles.x * rad);
            double cy = Math.Cos(q.eulerAngles.y * rad), sy = Math.Sin(q.eulerAngles.y * rad);
            double x1 = v.x * cz - v.y * sz, y1 = v.x * sz + v.y * cz, z1 = v.z;
            double y2 = y1 * cx - z1 * sx, z2 = y1 * sx + z1 * cx;
            return new Vector3((float)(x1 * cy + z2 * sy), (float)y2, (float)(z2 * cy - x1 * sy));
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color green { get { return new Color(0, 1, 0); } }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "color ({0}, {1}, {2}, {3})", r, g, b, a);
        }
    }

    public static class Mathf
    {
        public static bool Approximately(float a, float b)
        {
            // Below magnitude 1 this allows an absolute difference up to 1e-6, so 0.0000005 equals
            // 0 here; Unity's tolerance is 1e-6 times the larger magnitude with only a tiny floor,
            // so there they differ.
            return Math.Abs(a - b) <= 1e-6f * Math.Max(1, Math.Max(Math.Abs(a), Math.Abs(b)));
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0, 1);
        }

        public static float LerpAngle(float a, float b, float t)
        {
            float delta = Repeat(b - a, 360);
            if (delta > 180) delta -= 360;
            return a + delta * Math.Clamp(t, 0, 1);
        }

        public static float Repeat(float t, float length)
        {
            return t - (float)Math.Floor(t / length) * length;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        Vector3 worldPosition;
        Vector3 euler;

        /// <summary>
        /// Moving a transform moves its children with it.
        /// </summary>
        public Vector3 position
        {
            get { return worldPosition; }
            set
            {
                Vector3 delta = value - worldPosition;
                worldPosition = value;
                foreach (Transform child in children) child.position += delta;
            }
        }

        public Vector3 eulerAngles
        {
            get { return euler; }
            set { euler = new Vector3(Mathf.Repeat(value.x, 360), Mathf.Repeat(value.y, 360), Mathf.Repeat(value.z, 360)); }
        }

        /// <summary>
        /// Local angles are the world ones here, whatever the parent; in Unity they are relative to
        /// the parent.
        /// </summary>
        public Vector3 localEulerAngles { get { return eulerAngles; } set { eulerAngles = value; } }

        /// <summary>
        /// Setting the parent keeps the world position, as Unity's parent setter does.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 point)
        {
            Vector3 d = point - position;
            if (d.sqrMagnitude == 0) return;
            double flat = Math.Sqrt(d.x * d.x + d.z * d.z);
            eulerAngles = new Vector3((float)(-Math.Atan2(d.y, flat) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Kept apart from position here; in Unity setting it moves the transform.
        /// </summary>
        public Vector3 anchoredPosition3D { get; set; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Only ints, kept in memory for one run; Unity also stores floats and strings and keeps
        /// them between runs.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static bool HasKey(string key) { return ints.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void DeleteAll() { ints.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            quitting?.Invoke();
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Gizmos: wire sphere at {0}, radius {1}, {2}", center, radius, color));
        }
    }

    public class AsyncOperation
    {
        public bool allowSceneActivation { get; set; } = true;
        internal int buildIndex;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static AsyncOperation pending;
        static int active = -1;

        /// <summary>
        /// The host registers the code that builds each scene of the build.
        /// </summary>
        public static void Register(int buildIndex, Action build)
        {
            builders[buildIndex] = build;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = active };
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            pending = null;
            active = sceneBuildIndex;
            Engine.Load(builders[sceneBuildIndex]);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return pending = new AsyncOperation { buildIndex = sceneBuildIndex };
        }

        internal static void ActivatePending()
        {
            if (pending != null && pending.allowSceneActivation) LoadScene(pending.buildIndex);
        }
    }
}
