// Stand-in for Unity's Input System package (written for this project, not Unity's code): devices
// with controls made on demand by path; actions with bindings, composites and the scale processor.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.InputSystem
{
    public class InputDevice
    {
        public string displayName;
        public int deviceId;
        public double lastUpdateTime;
        public bool noisy;
    }

    public class Keyboard : InputDevice { }
    public class Mouse : InputDevice { }
    public class Gamepad : InputDevice { }

    public class InputActionAsset : Object { }

    public enum InputActionType { Value, Button }

    // As Unity lists bindings: a composite ("2DVector", "1DAxis") is followed by its parts.
    public class InputBinding
    {
        public string name, path;
        public bool isComposite, isPartOfComposite;
        public float scale = 1f;
    }

    public class InputAction
    {
        public readonly string name;
        readonly InputActionType type;
        internal readonly List<InputBinding> bindings = new List<InputBinding>();
        bool enabled, performed;
        Vector2 value;

        public InputAction(string name = null, InputActionType type = InputActionType.Value) { this.name = name; this.type = type; }

        // Performed this frame: a button pressed, a value actuated or changed.
        public bool triggered => enabled && performed;

        public TValue ReadValue<TValue>() where TValue : struct
        {
            Vector2 v = enabled ? value : default;
            // For a float this gives x whatever the binding, while Unity throws when the requested
            // type does not match the bound control's value type.
            return (TValue)(typeof(TValue) == typeof(float) ? v.x : (object)v);
        }

        public void Enable()
        {
            if (enabled) return;
            enabled = true;
            // A control already held when the action is enabled does not trigger it.
            value = Evaluate();
            // Unity runs an initial state check for Value actions, so a control already actuated
            // performs on the next update; here neither action type does.
            performed = false;
            InputSystem.enabledActions.Add(this);
        }

        public void Disable()
        {
            enabled = false;
            InputSystem.enabledActions.Remove(this);
        }

        internal void Update()
        {
            Vector2 last = value;
            value = Evaluate();
            // A control pressed anew while down (released and pressed in the frame) performs again.
            bool again = bindings.Exists(b => InputSystem.Fresh(b.path));
            if (type == InputActionType.Button) performed = value.magnitude >= 0.5f && (last.magnitude < 0.5f || again);
            else performed = value != Vector2.zero && (value != last || again);
        }

        // The most actuated binding wins, as in Unity.
        Vector2 Evaluate()
        {
            Vector2 best = default;
            for (int i = 0; i < bindings.Count; i++)
            {
                InputBinding b = bindings[i];
                Vector2 v;
                if (b.isComposite)
                {
                    int first = i + 1;
                    while (i + 1 < bindings.Count && bindings[i + 1].isPartOfComposite) i++;
                    float Part(string n)
                    {
                        float f = 0f;
                        for (int j = first; j <= i; j++)
                            if (bindings[j].name == n) f = Mathf.Max(f, InputSystem.Read(bindings[j].path).x * bindings[j].scale);
                        return f;
                    }
                    if (b.path == "1DAxis") v = new Vector2(Part("Positive") - Part("Negative"), 0f);
                    // DigitalNormalized, Unity's default mode: a diagonal has length 1.
                    else v = new Vector2(Part("Right") - Part("Left"), Part("Up") - Part("Down")).normalized;
                }
                else v = InputSystem.Read(b.path);
                v *= b.scale;
                if (v.sqrMagnitude > best.sqrMagnitude) best = v;
            }
            return best;
        }
    }

    public class InputActionMap
    {
        public readonly string name;
        public readonly List<InputAction> actions = new List<InputAction>();

        public InputActionMap(string name) { this.name = name; }

        public void Enable() { foreach (InputAction a in actions) a.Enable(); }
        public void Disable() { foreach (InputAction a in actions) a.Disable(); }
    }

    public static class InputActionSetupExtensions
    {
        public static InputAction AddAction(this InputActionMap map, string name, InputActionType type = InputActionType.Value, string binding = null)
        {
            var action = new InputAction(name, type);
            if (binding != null) action.AddBinding(binding);
            map.actions.Add(action);
            return action;
        }

        public static BindingSyntax AddBinding(this InputAction action, string path)
        {
            var binding = new InputBinding { path = path };
            action.bindings.Add(binding);
            return new BindingSyntax(binding);
        }

        public static CompositeSyntax AddCompositeBinding(this InputAction action, string composite)
        {
            // Unity has further composites, such as 3DVector and the modifier composites, which
            // this stub rejects with NotSupportedException.
            if (composite != "2DVector" && composite != "1DAxis") throw new NotSupportedException(composite);
            action.bindings.Add(new InputBinding { path = composite, isComposite = true });
            return new CompositeSyntax(action);
        }

        public struct BindingSyntax(InputBinding binding)
        {
            // Only scale(factor=N) is known.
            public BindingSyntax WithProcessor(string processor)
            {
                // Unity also parses other processors, such as invert, clamp, normalize and the
                // deadzones; here any of them throws NotSupportedException.
                if (!processor.StartsWith("scale(factor=")) throw new NotSupportedException(processor);
                binding.scale *= float.Parse(processor.Substring(13).TrimEnd(')'), CultureInfo.InvariantCulture);
                return this;
            }
        }

        public struct CompositeSyntax(InputAction action)
        {
            public CompositeSyntax With(string name, string path)
            {
                action.bindings.Add(new InputBinding { name = name, path = path, isPartOfComposite = true });
                return this;
            }
        }
    }

    public static class InputSystem
    {
        public static List<InputDevice> devices;
        internal static readonly List<InputAction> enabledActions = new List<InputAction>();
        static readonly Dictionary<string, Control> controls = new Dictionary<string, Control>(StringComparer.OrdinalIgnoreCase);

        class Control
        {
            public InputDevice device;
            public Vector2 value;
            public Vector2? pending;
            public int holdFrames;
            public bool fresh;
        }

        static InputSystem() { Reset(); }

        // Host API: the control (a path such as "<Keyboard>/tab") reads 1 for the next frames.
        public static void Hold(string controlPath, int frames)
        {
            Control c = GetControl(controlPath);
            c.pending = new Vector2(1f, 0f);
            c.holdFrames = frames - 1;
        }

        // Host API: a 2D control (such as "<Mouse>/delta") reads this value for the next frame.
        public static void Move(string controlPath, Vector2 value) => GetControl(controlPath).pending = value;

        static Control GetControl(string path)
        {
            if (controls.TryGetValue(path, out Control c)) return c;
            // Any path beginning with a listed device's type name makes a control here, so a
            // misspelled control name reads like a real one; Unity binds a path only to controls
            // the device really has.
            InputDevice device = devices.Find(d => path.StartsWith("<" + d.GetType().Name + ">/", StringComparison.OrdinalIgnoreCase));
            if (device == null) throw new ArgumentException("No device for " + path);
            return controls[path] = new Control { device = device };
        }

        // A control's value this frame: a pressed button reads 1 in x.
        internal static Vector2 Read(string path) => controls.TryGetValue(path, out Control c) ? c.value : default;
        internal static bool Fresh(string path) => controls.TryGetValue(path, out Control c) && c.fresh;

        internal static void OnFrameStart()
        {
            foreach (Control c in controls.Values)
            {
                // A pending input is an event: it updates the device and may perform an action again.
                c.fresh = c.pending != null;
                c.value = c.pending ?? (c.holdFrames-- > 0 ? new Vector2(1f, 0f) : default);
                c.pending = null;
                if (c.fresh) c.device.lastUpdateTime = Time.realtimeSinceStartup;
            }
            foreach (InputAction a in enabledActions) a.Update();
        }

        internal static void Reset()
        {
            controls.Clear();
            enabledActions.Clear();
            // The devices are a fixed, mutable list of three with fixed ids, while Unity lists the
            // devices actually connected.
            devices = new List<InputDevice>
            {
                new Keyboard { displayName = "Keyboard", deviceId = 1 },
                new Mouse { displayName = "Mouse", deviceId = 2 },
                new Gamepad { displayName = "Xbox Controller", deviceId = 3 },
            };
        }
    }
}
