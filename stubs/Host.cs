// Stand-in for Unity: the host program's part (scenes, frames, contacts, the loader), time and logs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// What the engine does around the scripts. Each frame is one fixed step of game time:
    /// Start where due, FixedUpdate, the physics step, Update, coroutines, then destroys and a
    /// scene load asked for. Contacts are reported, not computed.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string sceneToLoad;

        public static IReadOnlyList<GameObject> objects => scene;
        public static GameObject Find(string name) => scene.FirstOrDefault(o => o.name == name);

        /// <summary>Registers the builder that makes the scene of that name.</summary>
        public static void Register(string sceneName, Action build) { builders[sceneName] = build; }

        /// <summary>Destroys every object of the scene, builds the named one, then wakes its objects.</summary>
        public static void Load(string sceneName)
        {
            sceneToLoad = null;
            doomed.AddRange(scene);
            Purge();
            builders[sceneName]();
            foreach (var o in scene.ToList()) o.Awake();
        }

        /// <summary>Keeps a built object out of the scene, so that it gets no messages until Instantiate copies it in.</summary>
        public static GameObject Prefab(GameObject original)
        {
            scene.Remove(original);
            return original;
        }

        /// <summary>Sets a serialized field by name, as Unity's loader does.</summary>
        public static void Set(Object target, string field, object value)
        {
            var info = target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            (info ?? throw new MissingFieldException(target.GetType().Name, field)).SetValue(target, value);
        }

        public static void Frame()
        {
            Time.frameCount++;
            Each(b => { if (!b.started) { b.started = true; b.Send("Start"); } });
            Each(b => b.Send("FixedUpdate"));
            foreach (var body in scene.ToList().Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null)) body.Step();
            Each(b => b.Send("Update"));
            foreach (var r in routines.ToList())
            {
                if (!r.owner.destroyed && Time.time >= r.due - 1e-4f)
                {
                    routines.Remove(r);
                    Resume(r.owner, r.routine);
                }
            }
            Purge();
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                Load(name);
            }
        }

        /// <summary>
        /// A's and B's colliders begin (or end) touching, as a trigger or as a collision; both
        /// objects get the message, and only enabled colliders of live objects touch.
        /// </summary>
        public static void Contact(GameObject a, GameObject b, bool trigger, bool begin)
        {
            Collider colliderA = a.GetComponent<Collider>(), colliderB = b.GetComponent<Collider>();
            if (colliderA == null || colliderB == null || !colliderA.enabled || !colliderB.enabled || !a.activeInHierarchy || !b.activeInHierarchy) return;
            string message = (trigger ? "OnTrigger" : "OnCollision") + (begin ? "Enter" : "Exit");
            a.SendMessage(message, trigger ? colliderB : new Collision { gameObject = b });
            b.SendMessage(message, trigger ? colliderA : new Collision { gameObject = a });
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : Time.fixedDeltaTime)));
            }
        }

        static void Each(Action<MonoBehaviour> message)
        {
            foreach (var behaviour in scene.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>().ToList()))
            {
                if (behaviour.running) message(behaviour);
            }
        }

        static void Purge()
        {
            foreach (var obj in doomed)
            {
                obj.destroyed = true;
                if (obj is GameObject o)
                {
                    scene.Remove(o);
                    o.components.ForEach(c => c.destroyed = true);
                }
                else if (obj is Component c) c.gameObject.components.Remove(c);
            }
            doomed.Clear();
            routines.RemoveAll(r => r.owner.destroyed);
        }
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; internal set; }
        public static float time => frameCount * fixedDeltaTime;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame the scene is destroyed and built afresh.</summary>
        public static void LoadScene(string sceneName) { Host.sceneToLoad = sceneName; }
    }
}
