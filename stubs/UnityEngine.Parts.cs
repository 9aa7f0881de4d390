// Stand-in for Unity's components the scripts use: physics parts without a physics engine (the host
// delivers triggers and hits), animation, audio, rendering, navigation, UI and UnityEvents.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Unity's ForceMode also has Acceleration and VelocityChange, which this stub lacks.
    /// </summary>
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        /// <summary>
        /// An impulse changes the velocity at once (unit mass); other modes are not used.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            // ForceMode.Force changes nothing here, while Unity applies it over the physics step
            // and divides it by the body's mass.
            if (mode == ForceMode.Impulse) velocity += force;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class SphereCollider : Collider { }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Collision(GameObject other, Vector3 relativeVelocity, Vector3 point)
        {
            gameObject = other;
            this.relativeVelocity = relativeVelocity;
            contacts = new[] { new ContactPoint { point = point } };
        }

        public GameObject gameObject { get; }
        public Vector3 relativeVelocity { get; }
        public ContactPoint[] contacts { get; }
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, float> parameters = new Dictionary<string, float>();
        public List<string> triggered = new List<string>();

        public float GetFloat(string name) { return parameters.TryGetValue(name, out float v) ? v : 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetTrigger(string name) { triggered.Add(name); }

        internal override void OnCloned()
        {
            parameters = new Dictionary<string, float>(parameters);
            triggered = new List<string>(triggered);
        }
    }

    public class AudioSource : Behaviour { }

    public class AudioListener : Behaviour { }

    public class Texture : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public void SetTexture(string name, Texture value)
        {
            textures[name] = value;
        }

        public override string ToString()
        {
            return "Material(" + string.Join(", ", textures.Select(t => t.Key + "=" + t.Value)) + ")";
        }
    }

    public class MeshRenderer : Component
    {
        public Material[] materials = { new Material() };
    }

    public class ParticleSystem : Component
    {
        public int playCount;

        public void Play()
        {
            playCount++;
            Console.WriteLine("ParticleSystem " + name + " plays at " + transform.position);
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// Moves its object straight toward the destination at its speed; there is no NavMesh.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 destination;
        /// <summary>
        /// Always false here; in Unity it is true while a requested path is still being computed.
        /// </summary>
        public bool pathPending { get { return false; } }
        public float remainingDistance { get { return (destination - transform.position).magnitude; } }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            // Always true here; Unity returns false when the path request fails.
            return true;
        }

        internal override void EngineUpdate()
        {
            float step = speed * Time.deltaTime;
            Vector3 d = destination - transform.position;
            transform.position = d.magnitude <= step ? destination : transform.position + d * (step / d.magnitude);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Image : Behaviour
    {
        /// <summary>
        /// Starts at 0 here, while Unity's Image starts with a fillAmount of 1.
        /// </summary>
        float fill = 0;

        public float fillAmount { get { return fill; } set { fill = Math.Clamp(value, 0, 1); } }
    }

    public class Toggle : Behaviour
    {
        bool on = true;

        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Behaviour
    {
        float current;

        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        public float value
        {
            get { return current; }
            set
            {
                // Any value is stored; Unity's Slider clamps it to minValue..maxValue, which is 0
                // to 1 by default.
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
        }
    }
}
