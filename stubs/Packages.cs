// Stand-in for the Unity packages the scripts use: UI, TextMeshPro, Events and the Input System.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float value;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.InputSystem
{
    /// <summary>The keyboard: which keys are held, and the frame each went down in.</summary>
    public class Keyboard
    {
        public static Keyboard current { get; } = new Keyboard();
        readonly Dictionary<string, int> held = new Dictionary<string, int>();

        /// <summary>The key goes down in the next frame and stays held until released.</summary>
        public void Press(string key) { held[key.ToLowerInvariant()] = Time.frameCount + 1; }
        public void Release(string key) { held.Remove(key.ToLowerInvariant()); }
        internal bool IsHeld(string key) => held.ContainsKey(key);
        internal bool WentDown(string key) => held.TryGetValue(key, out int frame) && frame == Time.frameCount;
    }

    public class InputAction
    {
        readonly Dictionary<string, string> bindings = new Dictionary<string, string>();
        bool enabled;
        int enabledFrame;

        public InputAction(string name = null, string binding = null)
        {
            if (binding != null) bindings[""] = Key(binding);
        }

        /// <summary>An enabled action is triggered in the frame its key went down, if it was enabled before that frame.</summary>
        public bool triggered => enabled && enabledFrame < Time.frameCount && bindings.Values.Any(Keyboard.current.WentDown);

        public void Enable()
        {
            if (!enabled) enabledFrame = Time.frameCount;
            enabled = true;
        }

        public void Disable() { enabled = false; }

        public CompositeSyntax AddCompositeBinding(string composite) => new CompositeSyntax(this);

        /// <summary>A 2D-vector composite read from the keys held: Up and Right positive.</summary>
        public TValue ReadValue<TValue>() where TValue : struct
        {
            float Axis(string positive, string negative) =>
                !enabled ? 0 : (Held(positive) ? 1 : 0) - (Held(negative) ? 1 : 0);
            return (TValue)(object)new Vector2(Axis("right", "left"), Axis("up", "down"));
        }

        static string Key(string path) => path.Substring(path.LastIndexOf('/') + 1);

        bool Held(string part) => bindings.TryGetValue(part, out string path) && Keyboard.current.IsHeld(path);

        public struct CompositeSyntax
        {
            readonly InputAction action;
            internal CompositeSyntax(InputAction action) { this.action = action; }

            public CompositeSyntax With(string name, string binding)
            {
                action.bindings[name.ToLowerInvariant()] = Key(binding);
                return this;
            }
        }
    }
}
