// Stand-in for Unity: objects, components and the messages the scripts receive, found by name.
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
        internal bool destroyed;

        /// <summary>Takes effect at the end of the frame; a GameObject's components go with it.</summary>
        public static void Destroy(Object obj) { Host.doomed.Add(obj); }

        /// <summary>Copies the object and its components with their field values; Start waits for the first frame.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Unlike Unity, only this object's components are copied, not its children. The copy
            // is shallow, so a field that refers to the original's own objects still points at the
            // original rather than the copy.
            foreach (var component in original.components.Skip(1))
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.Awake();
            return copy;
        }

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Host.scene.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string tag) => this.tag == tag;
        /// <summary>
        /// Unlike Unity, which sends OnEnable or OnDisable to the object's behaviours on a change,
        /// this only flips the flag.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity calls Awake and OnEnable at once when a component is added to an active
            // object; here they come only from Host.Load or Instantiate.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A method that no component has is skipped silently, whereas Unity's default
            // SendMessage logs an error for a missing receiver.
            foreach (var component in components.ToList()) component.Send(methodName, value);
        }

        internal void Awake()
        {
            foreach (var behaviour in components.OfType<Behaviour>().ToList()) behaviour.Wake();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>Looks at the object itself, then its parents.</summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (t.GetComponent<T>() is T found) return found;
            }
            return default;
        }

        internal void Send(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awake, started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awake && gameObject.activeInHierarchy) Send(value ? "OnEnable" : "OnDisable");
            }
        }

        internal bool running => isEnabled && !destroyed && gameObject.activeInHierarchy;

        internal void Wake()
        {
            awake = true;
            Send("Awake");
            if (running) Send("OnEnable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs to the first yield at once; the rest is resumed by the frames.</summary>
        public void StartCoroutine(IEnumerator routine) { Host.Resume(this, routine); }
    }

    /// <summary>Position and rotation are world values composed from the parents' (scale aside).</summary>
    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class ScriptableObject : Object { }
    public class AudioClip : Object { }
    public class Material : Object { }
    public class Texture2D : Object { }
    public class Camera : Behaviour { }

    public class MeshRenderer : Component
    {
        public Material[] materials;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && (bool)value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var value) ? (int)value : 0;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying turns true even with no clip and never turns false again, unlike Unity.
        /// </summary>
        public void Play() { isPlaying = true; }
        /// <summary>Plays no sound here.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public enum ForceMode { Acceleration, VelocityChange }

    /// <summary>No world gravity and no collision detection: contacts are reported by the host.</summary>
    public class Rigidbody : Component
    {
        public Vector3 linearVelocity;
        public float linearDamping;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            linearVelocity += mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : force;
        }

        internal void Step()
        {
            linearVelocity = linearVelocity * Math.Max(0, 1 - linearDamping * Time.fixedDeltaTime);
            transform.position += linearVelocity * Time.fixedDeltaTime;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }
}
