// Stand-in for Unity's Input System package (written for this project, not Unity's code).
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.InputSystem
{
    public class InputDevice
    {
        public string displayName;
        public int deviceId;
        public double lastUpdateTime;
        public bool noisy;
    }

    public class InputActionAsset : Object { }

    public class InputAction
    {
        public string name;
        public bool triggered => false;
        public TValue ReadValue<TValue>() where TValue : struct => default;
        public void Enable() { }
        public void Disable() { }
    }

    public static class InputSystem
    {
        public static List<InputDevice> devices = new List<InputDevice>();
        /// <summary>Host API: the control (a path such as "&lt;Keyboard&gt;/tab") is held for the next frames.</summary>
        public static void Hold(string controlPath, int frames) { }
        /// <summary>Host API: a 2D control (such as "&lt;Mouse&gt;/delta") reads this value for the next frame.</summary>
        public static void Move(string controlPath, Vector2 value) { }
        internal static void OnFrameStart() { }
        internal static void Reset() { }
    }
}
